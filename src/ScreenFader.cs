using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Fades the Image in until showLogoDelay has passed, then fades it out and loads
/// nextLevelName once alpha drops to 0.01 or below.
/// </summary>
public class ScreenFader : MonoBehaviour {

	public string nextLevelName;
	private Image image;	
	public float fadeSpeed = 1.5f;
	private Color32 colorClear = new Color32(255, 255, 255, 0);
	private Color32 colorWhite = new Color32(255, 255, 255, 255);
	private bool up = true;
	public float showLogoDelay = 5.0f;
	
	void Awake () {
		image = GetComponent<Image>();
		// Starts with alpha 0; the first Update frames pull it towards 255 while up is true.
		image.color = colorClear;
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
			if(image.color.a <= 0.01f) {
				//look it risks being inaccurate so just a quick sanity check to make sure our fade is finished 
				if (nextLevelName != null && !nextLevelName.Equals(string.Empty)) {
					Application.LoadLevel(nextLevelName);
				}
			}
		}
	}
}
