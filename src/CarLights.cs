/*
 * Drives a car's lights and their UI buttons: each toggle swaps renderer materials and sets the
 * matching button's tint and alpha. Turn signals and the emergency light share one countdown in
 * Update, which blinks whichever signal flags are set, so the emergency light is just both flags
 * at once. Callers set the reverse and brake lights directly through RearMove and StopMove.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarLights : MonoBehaviour {

	bool leftLightOn = false;
	bool rightLightOn = false;
	bool stopLightOn = false;
	bool rearLightOn = false;
	bool frontLightOn = false;
	bool emergencyLightOn = false;
	/// <summary>
	/// Countdown shared by both signals; every signal toggle restarts it at delay, so the two blink
	/// in step.
	/// </summary>
	float time = 0;

	public float delay;
	public Material lightOnMaterial;
	public Material lightOnMaterialPovorot;
	public Material lightOffMaterial;
	public GameObject backLeftLight;
	public GameObject backRightLight;
	public GameObject frontLeftLight;
	public GameObject frontRightLight;
	public GameObject rearLight;
	public GameObject stopLight;
	public GameObject frontLight;
	public GameObject spotlight1;
	public GameObject spotlight2;
	public AudioClip horn;
	public Image btnLeftLight;
	public Image btnRightLight;
	public Image btnEmergencyLight;
	public Image btnFrontLight;
	public Color leftLightColor;
	public Color rightLightColor;
	public Color emergencyLightColor;
	public Color frontLightColor;
	public float alphaBtnOff;
	public float alphaBtnOn;

	Material lightOnMaterialInst;
	Material lightOnMaterialPovorotInst;
	Material lightOffMaterialInst;
	AudioSource audioS;

	/// <summary>
	/// Buttons start white at the off alpha, and the added AudioSource holds the horn clip.
	/// </summary>
	void Start () {
		lightOnMaterialInst = lightOnMaterial;
		lightOffMaterialInst = lightOffMaterial;
		lightOnMaterialPovorotInst = lightOnMaterialPovorot;
		audioS = gameObject.AddComponent<AudioSource>();
		audioS.clip = horn;

		btnLeftLight.color = Color.white;
		SetBtnAlpha (btnLeftLight, alphaBtnOff);
		btnRightLight.color = Color.white;
		SetBtnAlpha (btnRightLight, alphaBtnOff);
		btnEmergencyLight.color = Color.white;
		SetBtnAlpha (btnEmergencyLight, alphaBtnOff);
		btnFrontLight.color = Color.white;
		SetBtnAlpha (btnFrontLight, alphaBtnOff);
	}

	/// <summary>
	/// One blink period lasts delay seconds. With delay 1, a toggle sets time to 1; the light is
	/// off while time falls from 1 to 0.5 and on from 0.5 to 0, and time restarts at 1 once it
	/// drops below zero.
	/// </summary>
	void Update () {
		time -= Time.deltaTime;
		
		if (leftLightOn) {
			if (time < 0) {
				time = delay;
			}
			else if (time < delay * 0.5f) {
				backLeftLight.renderer.material = lightOnMaterialPovorotInst;
				frontLeftLight.renderer.material = lightOnMaterialPovorotInst;
				btnLeftLight.color = leftLightColor;
				SetBtnAlpha (btnLeftLight, alphaBtnOn);
			}
			else {
				backLeftLight.renderer.material = lightOffMaterialInst;
				frontLeftLight.renderer.material = lightOffMaterialInst;
				btnLeftLight.color = Color.white;
				SetBtnAlpha (btnLeftLight, alphaBtnOff);
			}
		}

		if (rightLightOn) {
			if (time < 0) {
				time = delay;
			}
			else if (time < delay * 0.5f) {
				backRightLight.renderer.material = lightOnMaterialPovorotInst;
				frontRightLight.renderer.material = lightOnMaterialPovorotInst;
				btnRightLight.color = rightLightColor;
				SetBtnAlpha (btnRightLight, alphaBtnOn);
			}
			else {
				backRightLight.renderer.material = lightOffMaterialInst;
				frontRightLight.renderer.material = lightOffMaterialInst;
				btnRightLight.color = Color.white;
				SetBtnAlpha (btnRightLight, alphaBtnOff);
			}
		}
	}

	/// <summary>
	/// Pressing left during the emergency light clears it and sets leftLightOn false first, so the
	/// toggle below turns the left signal on rather than off; the right signal is always cleared.
	/// </summary>
	public void OnLeftLight () {
		OffLeftRightLight ();

		if (emergencyLightOn) {
			emergencyLightOn = false;
			leftLightOn = false;
			btnEmergencyLight.color = Color.white;
			SetBtnAlpha (btnEmergencyLight, alphaBtnOff);
		}

		rightLightOn = false;
		leftLightOn = !leftLightOn;
		
		// Restarting the countdown begins the new blink in its off half.
		time = delay;
	}
	
	public void OnRightLight () {
		OffLeftRightLight ();

		if (emergencyLightOn) {
			emergencyLightOn = false;
			rightLightOn = false;
			btnEmergencyLight.color = Color.white;
			SetBtnAlpha (btnEmergencyLight, alphaBtnOff);
		}

		leftLightOn = false;
		rightLightOn = !rightLightOn;

		time = delay;
	}

	/// <summary>
	/// Only resets materials and buttons; the signal flags are left for the caller to set.
	/// </summary>
	public void OffLeftRightLight () {
		backLeftLight.renderer.material = lightOffMaterialInst;
		frontLeftLight.renderer.material = lightOffMaterialInst;
		backRightLight.renderer.material = lightOffMaterialInst;
		frontRightLight.renderer.material = lightOffMaterialInst;

		btnLeftLight.color = Color.white;
		SetBtnAlpha (btnLeftLight, alphaBtnOff);
		btnRightLight.color = Color.white;
		SetBtnAlpha (btnRightLight, alphaBtnOff);
	}

	/// <summary>
	/// Turning the emergency light on sets both signal flags, so Update blinks all four corner
	/// lights from the same countdown.
	/// </summary>
	public void EmergencyLight () {
		emergencyLightOn = !emergencyLightOn;

		OffLeftRightLight ();
		time = delay;

		if (emergencyLightOn) {
			rightLightOn = true;
			leftLightOn = true;
			btnEmergencyLight.color = emergencyLightColor;
			SetBtnAlpha (btnEmergencyLight, alphaBtnOn);
		}
		else {
			rightLightOn = false;
			leftLightOn = false;
			btnEmergencyLight.color = Color.white;
			SetBtnAlpha (btnEmergencyLight, alphaBtnOff);
		}
	}

	public void RearMove (bool on) {
		rearLight.renderer.material = on ? lightOnMaterialInst : lightOffMaterialInst;
	}

	public void StopMove (bool on) {
		stopLight.renderer.material = on ? lightOnMaterialInst : lightOffMaterialInst;
	}

	public void FrontLight () {
		frontLightOn = !frontLightOn;
		if (frontLightOn) {
			frontLight.renderer.material = lightOnMaterialInst;
			spotlight1.SetActive(true);
			spotlight2.SetActive(true);

			btnFrontLight.color = frontLightColor;
			SetBtnAlpha (btnFrontLight, alphaBtnOn);
		}
		else {
			frontLight.renderer.material = lightOffMaterialInst;
			spotlight1.SetActive(false);
			spotlight2.SetActive(false);

			btnFrontLight.color = Color.white;
			SetBtnAlpha (btnFrontLight, alphaBtnOff);
		}
	}

	public void Horn () {
		audio.Play ();
	}

	/// <summary>
	/// Color is a struct, so it is copied, changed and assigned back; the tint set just before
	/// keeps its RGB.
	/// </summary>
	void SetBtnAlpha(Image img, float alphaBtn) {
		Color c = img.color;
		c.a = alphaBtn;
		img.color = c;
	}
}
