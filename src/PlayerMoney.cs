/*
 * Keeps the player's money in PlayerPrefs with an Md5Sum of its text beside it. On load, a stored
 * amount whose hash does not match is reset to zero and saved. Every change is saved together with
 * a fresh hash and shown on whichever GUI controller is on the same object.
 */
using UnityEngine;

public class PlayerMoney : MonoBehaviour 
{
	public string preface;
	public bool withSound;
	private int money;
	private GUIController guiCtrl;
	private GarageGUIController garageGuiCtrl;
	
	private string clickSound = "coin_bay";
	
	void Awake () 
	{
		guiCtrl = GetComponent<GUIController>();
		garageGuiCtrl = GetComponent<GarageGUIController>();
	}
	
	// Use this for initialization
	void Start () 
	{
		if(withSound)
		{
			// The click sound source is created at runtime, so AddMoney plays sound only when
			// withSound was set before Start.
			gameObject.AddComponent<AudioSource>();
			GetComponent<AudioSource>().clip = Resources.Load(clickSound) as AudioClip;
			GetComponent<AudioSource>().playOnAwake = false;
		}
		
		//Read the amount of money the player has 
		LoadMoney();
	}
	
	private void LoadMoney () 
	{
		string money_md5 = null;
		string sample_md5 = null;
		
		string moneyVerifyField = Utilities.moneyVerifyField;
		
		if(PlayerPrefs.HasKey("money"))
		{
			money = PlayerPrefs.GetInt("money");
			sample_md5 = Utilities.Md5Sum(money + string.Empty);
		}

		if(PlayerPrefs.HasKey(moneyVerifyField))
		{
			money_md5 = PlayerPrefs.GetString(moneyVerifyField);
		}
		
		// With no saved money the hash is null and no check runs. A saved amount whose hash is
		// missing or different is reset to 0 and rewritten.
		if ((sample_md5 != null) && !sample_md5.Equals(money_md5)) 
		{
			money = 0;
			SaveMoney();
		}
		
		if(guiCtrl!=null)
		{
			guiCtrl.ShowMoney(preface + string.Empty + money);
		}
		else if(garageGuiCtrl!=null)
		{
			garageGuiCtrl.ShowMoney(preface + string.Empty + money);
		}
	}
	
	public int GetMoney()
	{
		return money;
	}
	
	//add money ( -money to reduce) (flags - for sound player)
	public void AddMoney(int _money, bool sound)
	{
		money += _money;
		SaveMoney();
		
		if(guiCtrl!=null)
		{
			guiCtrl.ShowMoney(preface + string.Empty + money, new Color(255/255F, 0/255F, 0/255F, 0.5f));
		}
		
		if(garageGuiCtrl!=null)
		{
			garageGuiCtrl.ShowMoney(preface + string.Empty + money, new Color(255/255F, 0/255F, 0/255F, 0.5f));
		}
		
		if(withSound && sound)
		{
			GetComponent<AudioSource>().Play();
		}
	}
	
	private void SaveMoney()
	{
		string moneyVerifyField = Utilities.moneyVerifyField;
		
		PlayerPrefs.SetInt ("money", money);
		PlayerPrefs.SetString (moneyVerifyField, Utilities.Md5Sum(money + string.Empty));
	}
}
