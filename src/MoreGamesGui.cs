/*
 * Bounces a slider horizontally between two limits while moveSlider is set, and opens a store page
 * for the app bundle matching a button index.
 */
using UnityEngine;

public class MoreGamesGui : MonoBehaviour
{
	public bool moveSlider = false;
	public Transform slider;
	public float leftSliderLimit;
	public float rightSliderLimit;
	public float sliderSpeed = 1f;
	bool moveToRight = false;
	public GameObject[] buttons;
	public string[] appBundleIdentifier;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(moveSlider)
		{
			Vector3 dir = Vector3.zero;
			if(!moveToRight)
			{
				dir = Vector3.left;
				// Moving left continues until x reaches rightSliderLimit, and moving right until
				// it reaches leftSliderLimit, so rightSliderLimit must be the smaller value.
				if(slider.localPosition.x <= rightSliderLimit)
				{
					moveToRight = true;
				}
			}
			else
			{
				dir = Vector3.right;
				if(slider.localPosition.x >= leftSliderLimit)
				{
					moveToRight = false;
				}
			}
			
			slider.Translate(dir * Time.deltaTime * sliderSpeed);
		}
	}
	
	public void OnBtnApp(int index)
	{
		// The index must be below the array length; empty entries only log.
		if(index < appBundleIdentifier.Length)
		{
			if(appBundleIdentifier[index] != string.Empty && !appBundleIdentifier[index].Equals(string.Empty))
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id="+appBundleIdentifier[index]);
			}
			else
			{
				Debug.Log("Google Play Game Link not defined");
			}
		}
		else
		{
			Debug.Log("Something Wrong");
		}
	}
}
