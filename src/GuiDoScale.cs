/*
 * Pulses the attached Image without end by growing its scale and shrinking it back, until paused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuiDoScale : MonoBehaviour 
{
	private RectTransform rectTransform;
	public Vector3 scale;

	void Start()
	{
		rectTransform = GetComponent<Image>().rectTransform;

		// The scale is added to the current size, so (0.2,0.2,0) swings from 1 to 1.2 and back,
		// one second each way.
		rectTransform
			.DOScale(scale, 1)
			.SetRelative()
			.SetLoops(-1, LoopType.Yoyo);
	}

	public void Pause()
	{
		rectTransform.DOPause();
	}
}
