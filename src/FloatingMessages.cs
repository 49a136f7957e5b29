/*
 * Floats a UI Text upward from its parent's origin at speed units per second. Its alpha falls by
 * one per second. The Start coroutine destroys the object after lifeTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FloatingMessages : MonoBehaviour {

	RectTransform myRectTransform;
	Text myText;

	public float speed = 100f;
	public float lifeTime = 2f;
	float alpha = 1f;

	// Use this for initialization
	IEnumerator Start () 
	{
		myRectTransform = GetComponent<RectTransform>();
		myText = GetComponent<Text>();

		myRectTransform.localPosition = Vector3.zero;
		yield return new WaitForSeconds(lifeTime);

		Destroy(gameObject);

	}
	
	// Update is called once per frame
	void Update () 
	{

		myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, 
		                                            myRectTransform.localPosition.y + Time.deltaTime*speed,
		                                            myRectTransform.localPosition.z);

		alpha -= Time.deltaTime;
		// Colour is forced to white. With the default 2-second lifetime, alpha reaches zero after
		// 1 second, so the text stays invisible for its last second.
		myText.color = new Color(1, 1,1, alpha);
	}
}
