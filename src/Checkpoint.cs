using UnityEngine;

/// <summary>
/// Marks itself passed once the player enters, then hides itself.
/// </summary>
public class Checkpoint : MonoBehaviour
{
	public bool isTriggered;

	void OnTriggerEnter(Collider other)
	{
		// если это игрок
		if(other.gameObject.tag == "Player")
		{
			// устанавливаем isTriggered = true
			isTriggered = true;
			// отключаем сам checkpoints
			gameObject.SetActive(false);
			// вызываем CheckpointTriggered в CpController
			transform.parent.SendMessage("CheckpointTriggered");
			// установит новый чекпоинт для для игрока
			GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>().SetResetPoint(transform);
		}
	}
}
