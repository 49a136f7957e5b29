/*
 * Hides controlledGO at start and shows it while a Player- or PlayerFPS-tagged collider is inside;
 * any such exit hides it again.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {
	
	public GameObject controlledGO;
	
	void Start () {
		controlledGO.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other) {
		if ((other.gameObject.tag == "PlayerFPS") || (other.gameObject.tag == "Player")) {
			controlledGO.SetActive(true);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if ((other.gameObject.tag == "PlayerFPS") || (other.gameObject.tag == "Player")) {
			controlledGO.SetActive(false);
		}
	}
}
