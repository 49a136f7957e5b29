/*
 * Switches the car's window materials between tinted and untinted and stores the choice in the
 * PlayerPrefs key tinting. Start restores it and defaults to tinted when no key exists.
 */
using UnityEngine;

public class Tinting : MonoBehaviour {

	public int price;
	public MeshRenderer[] insideWindowsRend;
	public MeshRenderer[] outsideWindowsRend;
	public Material insideWindowsMatTintOn;
	public Material outsideWindowsMatTintOn;
	public Material insideWindowsMatTintOff;
	public Material outsideWindowsMatTintOff;
	[HideInInspector]
	public bool tinting;
	
	void Start () {
		int t = PlayerPrefs.GetInt("tinting", 1);
		
		tinting = (t == 1 ? true : false);
	
		TintingApply();
	}

	public void TintingOff() {
		// Each switch, on or off, costs price; the state flips and is saved only when AddMoney on
		// the MAIN object's GameController returns true.
		if (GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>().AddMoney(-price)) {
			
			tinting = !tinting;
			if (tinting) {
				PlayerPrefs.SetInt("tinting", 1);
			} else {
				PlayerPrefs.SetInt("tinting", 0);
			}
			
			TintingApply();
		}
	}
	
	/// <summary>
	/// Gives every inside and every outside renderer the material that matches the current tinting
	/// state.
	/// </summary>
	public void TintingApply() {
		if (tinting) {
			foreach (MeshRenderer r in insideWindowsRend) {
				r.material = insideWindowsMatTintOn;
			}
			
			foreach (MeshRenderer r in outsideWindowsRend) {
				r.material = outsideWindowsMatTintOn;
			}
		} else {
			foreach (MeshRenderer r in insideWindowsRend) {
				r.material = insideWindowsMatTintOff;
			}
			
			foreach (MeshRenderer r in outsideWindowsRend) {
				r.material = outsideWindowsMatTintOff;
			}
		}
	}
}
