/*
 * Lets the player pick control scheme 0, 1 or 2 with three toggles and stores it in the
 * PlayerPrefs key ControlType. Confirming sends it to the MAIN object as SetControlType.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleControls : MonoBehaviour {
	
	public GameObject toggleGSensor;
	public GameObject toggleArrows;
	public GameObject toggleWheel;
	
	private int controlType;
	
	private bool isInit;

	void Awake () {
		if (PlayerPrefs.HasKey("ControlType")) {
			controlType = PlayerPrefs.GetInt("ControlType");
		}
		
		// Out-of-range saved values, like a missing key, become 0 and switch on toggleGSensor.
		if (controlType > 2 || controlType < 0) {
			controlType = 0;
		}

		switch (controlType) {
			case 0: 
				toggleGSensor.GetComponent<Toggle>().isOn = true;
				break;
			case 1: 
				toggleArrows.GetComponent<Toggle>().isOn = true;
				break;
			case 2: 
				toggleWheel.GetComponent<Toggle>().isOn = true;
				break;
		}
		
		// Until this is set, OnSelectControls ignores calls, including any raised while the
		// toggles above are switched on.
		isInit = true;
	}

	public void OnSelectControls(int type) {
		if (isInit) {
			if (type > 2 || type < 0) {
				type = 0;
			}
			PlayerPrefs.SetInt("ControlType", type);
			controlType = type;			
		}
	}
	
	public void OnBtnOkSelectedControls() {
		GameObject mainCtrl = GameObject.FindGameObjectWithTag("MAIN");
		mainCtrl.SendMessage("SetControlType", controlType, SendMessageOptions.DontRequireReceiver);
	}
}
