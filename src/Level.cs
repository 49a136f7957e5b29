/*
 * Unlocks a locked level button once PlayerPrefs stores 1 under its opening level's name plus
 * "Complete", shows the child named Lock only while locked, and passes clicks to the MAIN-tagged
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {
	public string levelName;
	public bool isLocked;
	public string openingLevelName;

	// Use this for initialization
	void Start () {
		if (isLocked)
		{
			// A missing key leaves 0, so the level stays locked; any value other than 1 also keeps
			// it locked.
			int openLevel = 0;
			if (PlayerPrefs.HasKey(openingLevelName + "Complete"))
			{
				openLevel = PlayerPrefs.GetInt(openingLevelName + "Complete");
			}
			if (openLevel == 1)
			{
				isLocked = false;
			}else{
				isLocked = true;
			}
		}

		foreach(Transform child in transform)
		{
			if (child.gameObject.name == "Lock")
			{
				child.gameObject.SetActive(isLocked);
			}
		}

		this.GetComponent<Button>().interactable = !isLocked;
	}

	public void OnBtnLevel()
	{
		// Sends this button's own GameObject as the message argument.
		GameObject.FindGameObjectWithTag("MAIN").SendMessage("OnBtnLevelPressed", this.gameObject);
	}

}
