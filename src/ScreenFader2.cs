/*
 * Runs a timed sequence on the attached Image: sets its color, waits 0.5 s, tweens alpha to 1 over
 * delay seconds, tweens it to 0 over half that, then loads nextLevelName if it is set.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class ScreenFader2 : MonoBehaviour {
	public Color color = Color.white;
	public float delay;
	public string nextLevelName;
	private Image image;
	
	IEnumerator Start() {
		image = GetComponent<Image>();
		image.color = color;
		yield return new WaitForSeconds(0.5f);
		FadeIn();
		yield return new WaitForSeconds(delay);
		FadeOut();
		yield return new WaitForSeconds(delay * 0.5f);
		LoadLevel();
		
	}
	
	private void FadeIn() {
		image.DOFade(1, delay);
	}
	
	private void FadeOut() {
		image.DOFade(0, delay * 0.5f);
	}
	
	private void LoadLevel() {
		if (nextLevelName != null && !nextLevelName.Equals(string.Empty)) {
			Application.LoadLevel(nextLevelName);
		}
	}
}
