/*
 * Shows only the chosen level and remembers its Checkpoints child. Checkpoint messages arriving
 * here are forwarded to that child, so SetLevel must run first or checkpoints is still null.
 */
using UnityEngine;

public class CpController : MonoBehaviour
{
	public GameObject[] levels;


	GameObject checkpoints;
	
    public int indexCurrentLevel;

    public void SetLevel(int _indexCurrentLevel)
    {
        indexCurrentLevel = _indexCurrentLevel;
        foreach (GameObject level in levels)
            level.SetActive(false);

        levels[indexCurrentLevel].SetActive(true);

        // Hides every direct child of this object.
        foreach (Transform cp in transform)
            cp.gameObject.SetActive(false);

		checkpoints = levels[indexCurrentLevel].transform.FindChild("Checkpoints").gameObject;

    }

    void CheckpointTriggered()
    {
		checkpoints.SendMessage("CheckpointTriggered");
    }
}
