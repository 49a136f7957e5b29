/*
 * Drives a car's headlights and turn indicators from UI buttons. It switches GameObjects on or off
 * and tints the matching button Images. FrontLight toggles the headlights, and Start calls it once
 * so they begin switched on. EmergencLightOn, OnLeftLight and OnRightLight only set the left and
 * right flags and restart the shared timer. Update then blinks each active side from that one
 * timer, so in hazard mode both sides flash in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarLights2 : MonoBehaviour
{
	public GameObject[] lights;
	public Image btnFrontLight;
	public Color btnColorFrontLightOn;
	public Color btnColorFrontLightOff;
	public float blinkDelay;
	public GameObject[] leftLights;
	public GameObject[] rightLights;
	public Image btnLeftBlink;
	public Image btnRightBlink;
	public Color btnColorLeftBlinkOn;
	public Color btnColorLeftBlinkOff;
	bool frontLightOn;
	bool emergencyLightOn;
	bool leftLightOn;
	bool rightLightOn;
	/// <summary>
	/// Countdown shared by both indicators. Each press of an indicator or the hazard switch resets
	/// it to blinkDelay.
	/// </summary>
	float time;

	void Start()
	{
		FrontLight();

	}


	public void FrontLight()
	{
		frontLightOn = !frontLightOn;
		if (frontLightOn)
		{
			foreach (GameObject light in lights)
				light.SetActive(true);
			btnFrontLight.color = btnColorFrontLightOn;
		}
		else
		{ 
			foreach (GameObject light in lights)
				light.SetActive(false);
			btnFrontLight.color = btnColorFrontLightOff;
		}
	}

	void Update ()
	{
		// With blinkDelay 1, the timer runs from 1 to 0.5 with the lights on and from 0.5 to 0
		// with them off. Below 0 it is reloaded to 1. On the reload frame the left branch returns,
		// so the right branch is skipped for that frame.
		time -= Time.deltaTime;

		if(leftLightOn)
		{
			if(time < 0)
			{
				time = blinkDelay;
				return;
			}
			else if (time < blinkDelay*0.5f)
			{
				foreach (GameObject leftLight in leftLights)
					leftLight.SetActive(false);
				btnLeftBlink.color = btnColorLeftBlinkOff;
			}
			else
			{
				foreach (GameObject leftLight in leftLights)
					leftLight.SetActive(true);
				btnLeftBlink.color = btnColorLeftBlinkOn;
			}
			
		}
		
		if(rightLightOn)
		{
			if(time < 0)
			{
				time = blinkDelay;
			}
			else if (time < blinkDelay*0.5f)
			{
				foreach (GameObject rightLight in rightLights)
					rightLight.SetActive(false);
				// The right button reuses the left-blink colours.
				btnRightBlink.color = btnColorLeftBlinkOff;
			}
			else
			{
				foreach (GameObject rightLight in rightLights)
					rightLight.SetActive(true);
				btnRightBlink.color = btnColorLeftBlinkOn;
			}
		}
	}

	public void EmergencLightOn(bool _emergencyLightOn)
	{
		emergencyLightOn = _emergencyLightOn;
		OffLeftRightLight();
		if(emergencyLightOn)
		{
			leftLightOn = true;
			rightLightOn = true;
			time = blinkDelay;
		}
	}

	/// <summary>
	/// Deactivates every indicator object and clears both flags. Button tints are reset only when
	/// hazards are off, so hazard mode leaves the buttons as they are.
	/// </summary>
	void OffLeftRightLight()
	{
		foreach (GameObject leftLight in leftLights)
			leftLight.SetActive(false);
		foreach (GameObject rightLight in rightLights)
			rightLight.SetActive(false);

		if(!emergencyLightOn)
		{
			btnLeftBlink.color = btnColorLeftBlinkOff;
			btnRightBlink.color = btnColorLeftBlinkOff;
		}

		leftLightOn = false;
		rightLightOn = false;
	}
	public void OnLeftLight()
	{
		// Saves this side's state before OffLeftRightLight clears it, so that a second press turns
		// the indicator off. Under hazards the state is forced to false instead, so the toggle
		// below always ends with the left side on.
		bool on = leftLightOn;
		OffLeftRightLight();
		leftLightOn = on;
		if(emergencyLightOn)
		{
			FindObjectOfType<Interactive>().EmergencLightOn();
			leftLightOn = false;
		}
		rightLightOn = false;
		// Without hazards, pressing the same side again turns it off.
		leftLightOn = !leftLightOn;
		time = blinkDelay;
	}
	
	public void OnRightLight()
	{
		bool on = rightLightOn;
		OffLeftRightLight();
		rightLightOn = on;
		if(emergencyLightOn)
		{
			FindObjectOfType<Interactive>().EmergencLightOn();
			rightLightOn = false;
		}
		leftLightOn = false;
		rightLightOn = !rightLightOn;
		time = blinkDelay;
	}
}
