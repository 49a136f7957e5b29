using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Starts on opaque black, blends to white, then after showLogoDelay fades to transparent and
/// loads nextLevelName.
/// </summary>
public class ScreenFader1 : MonoBehaviour {

	public string nextLevelName;
	private Image image;	
	public float fadeSpeed = 1.5f;
	private Color32 colorBlack = new Color32(0, 0, 0, 255);
	private Color32 colorClear = new Color32(255, 255, 255, 0);
	private Color32 colorWhite = new Color32(255, 255, 255, 255);
	private bool up = true;
	public float showLogoDelay = 5.0f;

	void Awake () {
		image = GetComponent<Image>();
		image.color = colorBlack;
		Invoke("ShowLogo", showLogoDelay);
	}
	
	private void ShowLogo() {
		up = false;
	}

	void Update () {
		if(up) {
			image.color = Color32.Lerp(image.color, colorWhite, fadeSpeed * Time.deltaTime);
		} else {
			image.color = Color32.Lerp(image.color, colorClear, fadeSpeed * Time.deltaTime);
			// The load repeats every frame while alpha stays low, until the scene actually
			// changes.
			if(image.color.a <= 0.01f) {
				//look it risks being inaccurate so just a quick sanity check to make sure our fade is finished 
				if (nextLevelName != null && !nextLevelName.Equals(string.Empty)) {
					Application.LoadLevel(nextLevelName);
				}
			}
		}
	}
}
