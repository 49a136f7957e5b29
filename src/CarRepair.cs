/*
 * Charges price through GameController and sends DoBounce to car only if AddMoney succeeds.
 */
using UnityEngine;

public class CarRepair : MonoBehaviour 
{
	public int price;
	public GameObject car;

	public void Repair()
	{
		if(GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>().AddMoney(-price))
			car.SendMessage("DoBounce");
	}
}
