/*
 * Once the car is reported in place, a horn honk swaps the waiting passenger for the seated one,
 * plays the door sound and turns this mission object off.
 */
using UnityEngine;

public class Mission1 : MonoBehaviour 
{
	public GameObject passengerOut;
	public GameObject passengerIn;
	private bool carInPlace = false;
	private GameController gameCtrl;
	
	void Awake()
	{
		//take Game Controller
		gameCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>();
	}
	
	void Start () 
	{
		passengerOut.SetActive(true);
		passengerIn.SetActive(false);
	}
	
	/// <summary>
	/// Receives the car-in-place state; Update does nothing until it is true.
	/// </summary>
	void InPlace (bool inPlace) 
	{
		carInPlace = inPlace;
	}
	
	void Update () 
	{
		if(!carInPlace)
			return;
		
		if(gameCtrl.interactive.horned && passengerOut.activeSelf)
		{
			passengerOut.SetActive(false);
			passengerIn.SetActive(true);
			
			gameObject.SetActive(false);
			
			gameCtrl.interactive.doorSpawnPoint.GetComponent<AudioSource>().Play();
		}
	}
}
