/*
 * When a collider whose tag matches the tag field enters or leaves this trigger, sends method to
 * the parent with inPlace true or false; a missing receiver is ignored.
 */
using UnityEngine;

public class StopCollider : MonoBehaviour {

	public string tag = "Player";
	public string method = "InPlace";
	[HideInInspector]
	public bool inPlace;
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == tag) {
			inPlace = true;
			transform.parent.SendMessage(method, inPlace, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == tag) {
			inPlace = false;
			transform.parent.SendMessage(method, inPlace, SendMessageOptions.DontRequireReceiver);
		}
	}
}
