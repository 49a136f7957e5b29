/*
 * Drives the countdown shown through the GUIController on the same object. SetTime stores the
 * duration, and StartTimer copies it into timeLeft and starts counting. Before the start the full
 * duration is shown, and testMode shows time since level load instead.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public string preface = "Time: ";
	public bool testMode = false;
	public string timeFormat = "00.00";
	
	private float timeLeft = 0.0f;
	private float timeToWin;
	private bool isSaveTime;
	private bool startTimer = false;
	private bool msgSend = false;
	
	private GUIController guiCtrl;
	
	void Start() {
		guiCtrl = GetComponent<GUIController>();
	}
	
	void Update() {
		if (!testMode) {
			if (startTimer) {
				// After SaveTime the countdown stops and the frozen value stays on screen.
				if (!isSaveTime) {
					timeLeft -= Time.deltaTime;
				}
				if (timeLeft > 0) {
					guiCtrl.ShowTimer(preface + timeLeft.ToString(timeFormat));
				} else {
					guiCtrl.ShowTimer(Strings.timeIsOut);
					// The expired branch runs every frame, but TimeIsOut is sent only once.
					if (!msgSend ) {
						SendMessage("TimeIsOut");
						msgSend = true;
					}
				}
			} else {
				guiCtrl.ShowTimer(preface + timeToWin.ToString(timeFormat));
			}
		} else {
			guiCtrl.ShowTimer(preface + Time.timeSinceLevelLoad.ToString(timeFormat));
		}		
	}
	
	public void SetTime(float time) {
		timeToWin = time;
	}
	
	public float GetTime() {
		return timeLeft;
	}
	
	public void SaveTime() {
		isSaveTime = true;
	}
	
	public void StartTimer() {
		startTimer = true;
		timeLeft = timeToWin;
	}
	
	public void AddTimer(float _timeToWin) {
		timeLeft += _timeToWin;
	}
}
