/*
 * A police stop. When an object tagged Player enters the trigger while tinting is on, the penalty
 * dialog opens once and the car is stopped. Paying the penalty or bribe marks the stop paid, and
 * leaving the trigger then removes the policeman and market place.
 */
using UnityEngine;

public class Police : MonoBehaviour 
{
	public GameObject policeMan;
	public GameObject marketPlace;
	public int penaltyCost;
	public int bribeCost;
	private bool penalted = false;
	private bool paid = false;
	private GameController gameCtrl;
	private GUIController guiCtrl;
	
	void Start () 
	{
		GameObject main = GameObject.FindGameObjectWithTag("MAIN");
		gameCtrl = main.GetComponent<GameController>();
		guiCtrl = main.GetComponent<GUIController>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Penalted ensures the stop fires only once, and only for a car with tinting active.
		if(other.gameObject.tag == "Player" && !penalted && FindObjectOfType<Tinting>().tinting)
		{
			guiCtrl.penaltyDialog.SetActive(true);
			penalted = true;
			gameCtrl.PoliceStopedCar();
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Player" && paid)
		{
			policeMan.SetActive(false);
			marketPlace.SetActive(false);
		}
	}
	
	public void OnBtnPenaltyAccept()
	{
		gameCtrl.PoliceTakedMoney(penaltyCost);
		paid = true;
	}
	
	public void OnBtnBribeAccept()
	{
		gameCtrl.PoliceTakedMoney(bribeCost);
		paid = true;
	}
	
	void PlayerFpsInPlace(bool inPlace)
	{
		// Until payment, standing in place shows the bribe dialog and leaving shows the penalty
		// dialog again.
		if(penalted && !paid)
		{
			guiCtrl.penaltyDialog.SetActive(!inPlace);
			guiCtrl.bribeDialog.SetActive(inPlace);
		}
	}
}
