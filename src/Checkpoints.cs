using UnityEngine;

// One race level's checkpoints in driving order: shown one at a time; passing the last one
// completes the level.
public class Checkpoints : MonoBehaviour
{
	public Checkpoint[] checkpoints;

	void Start()
	{
		ShowNext();
	}

	// Forwarded by CpController when a checkpoint is passed.
	void CheckpointTriggered()
	{
		ShowNext();
	}

	void ShowNext()
	{
		foreach (Checkpoint cp in checkpoints)
		{
			if (!cp.isTriggered)
			{
				cp.gameObject.SetActive(true);
				return;
			}
		}
		GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>().LevelComplete();
	}
}
