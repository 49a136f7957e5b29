/*
 * Moves a chosen level button to the local origin, then loads its level. OnBtnLevelPressed hides
 * the other LevelButton-tagged objects found in Start and starts the move. On arrival, Update
 * swaps the labels and loads the button's Level levelName.
 */
using UnityEngine;

public class SelectLevelController : MonoBehaviour {
	
	public GameObject loadingLbl;
	public GameObject selectLevelLbl;

	private GameObject[] buttons;
	public float speed = 100.0f;
	private Vector3 start;
	private Vector3 end = new Vector3(0, 0, 0);
	private bool isMoving;
	private float startTime;
	private float journeyLength;
	
	private GameObject pressedButton;

	void Start () {
		buttons = GameObject.FindGameObjectsWithTag("LevelButton");
	}
	
	void Update () {
		if (isMoving) {
			// Progress is elapsed time times speed over the start distance: at speed 100 and
			// distance 200 it reaches 1 after 2 s, and Lerp clamps it there so the equality check
			// below becomes true.
			float distCovered = (Time.time - startTime) * speed;
			float fracJourney = distCovered / journeyLength;
			pressedButton.transform.localPosition = 
				Vector3.Lerp (start, end, fracJourney);
			
			if (pressedButton.transform.localPosition == end) {
				isMoving = false;
				
				loadingLbl.SetActive(true);
				selectLevelLbl.SetActive(false);
				
				Application.LoadLevel(pressedButton.GetComponent<Level>().levelName);
			}
		}
	}
	
	private void OnBtnLevelPressed(GameObject _pressedButton) {
		pressedButton = _pressedButton;
		
		foreach (GameObject but in buttons) {
			if (pressedButton != but) {
				but.SetActive(false);
			}
		}
		
		start = pressedButton.transform.localPosition;
		startTime = Time.time;
		journeyLength = Vector3.Distance(start, end);
		isMoving = true;
	}
}
