/*
 * Pulses the sprite's alpha between 0 and 1 and keeps its RGB. At a speed of 1.5, each fade in or
 * out takes about 0.67 seconds.
 */
using UnityEngine;

public class FadeDisplay : MonoBehaviour
{
    SpriteRenderer sr;

	public float glowingSpeed = 1.5f;
	
	void Start () {
        sr = GetComponent<SpriteRenderer>();

    }
	
	void Update ()
	{
		float alpha = Mathf.PingPong(Time.time * glowingSpeed, 1);
		Color32 c = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
		sr.color = c;
	}
}
