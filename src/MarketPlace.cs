/*
 * A purchasable spot. While an object tagged PlayerFPS stands in its trigger and the item is
 * unbought, it registers itself with GameController as the current market, and Buying charges the
 * price.
 */
using UnityEngine;

public class MarketPlace : MonoBehaviour
{	
	public int price;
	private bool isBuyed = false;
	
    //another game objects our the scene
    private GameObject main;
	private GameController gameCtrl;
	private GUIController guiCtrl;
	private 	PlayerMoney playerMoney;
	
	public Sprite curBuyBtnImage;
	
	// Use this for initialization
	void Start () 
	{
		//search "MAIN" gameObject with tag
		main = GameObject.FindGameObjectWithTag("MAIN");
		
		//get components from gameObject
		gameCtrl = main.GetComponent<GameController>();
		guiCtrl = main.GetComponent<GUIController>();
		playerMoney = main.GetComponent<PlayerMoney>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "PlayerFPS")
		{
			if(!isBuyed)
				gameCtrl.SetMarket(this);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "PlayerFPS")
		{
			// Cleared on every exit, even after purchase.
			gameCtrl.SetMarket(null);
		}
	}
	
	public void Buying()
	{
		if(!isBuyed)
		{
			// AddMoney with a negative price returns false when the purchase fails; the item then
			// stays unbought and a message is shown.
			if(gameCtrl.AddMoney(-price))
			{
				isBuyed = true;
				// The parent receives IsBuyed via SendMessage.
				transform.parent.SendMessage("IsBuyed");
			}
			else
			{
				guiCtrl.SendMessage("ShowMessage","no money !!!");
			}
		}
	}
}
