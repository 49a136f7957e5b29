/*
 * Caches the Animator at start. StartAngry, which can be reached by message, sets its StartAngry
 * bool to true.
 */
using UnityEngine;

public class CarServiceman : MonoBehaviour {
    Animator anim;
    int startAngryHash = Animator.StringToHash("StartAngry");

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();

    }

    void StartAngry()
    {
        anim.SetBool("StartAngry", true);
    }
}
