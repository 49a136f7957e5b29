using UnityEngine;
using UnityEngine.UI;

// Runs the game scenes from MAIN: the player's car, money, markets, police, fuel, getting in and
// out, and the race where the scene has one.
public class GameController : MonoBehaviour
{
	public Interactive interactive;
	public GasStation gasStation;
	public bool playerInCar;
	public int moneyReward = 1000;			// coins for a watched rewarded video
	public float timeToWin;

	private GUIController gui;
	private PlayerMoney money;
	private Timer timer;
	private MarketPlace market;				// the market the player stands at
	private Transform resetPoint;			// the last checkpoint passed
	private GameObject playerFPS;

	void Awake()
	{
		gui = GetComponent<GUIController>();
		money = GetComponent<PlayerMoney>();
		timer = GetComponent<Timer>();
	}

	void Start()
	{
		// Found now, while the walking player is still shown.
		playerFPS = GameObject.FindGameObjectWithTag("PlayerFPS");

		CpController cp = FindObjectOfType<CpController>();
		if (cp)
		{
			cp.SetLevel(cp.indexCurrentLevel);
			timer.SetTime(timeToWin);
			timer.StartTimer();
			gui.ShowMessage(Strings.go);
		}
	}

	public Transform GetPlayerCar()
	{
		return GameObject.FindGameObjectWithTag("Player").transform;
	}

	// Refuses, changing nothing, when the balance would drop below zero.
	public bool AddMoney(int amount)
	{
		if (money.GetMoney() + amount < 0)
			return false;
		money.AddMoney(amount, true);
		return true;
	}

	public void MoneyReward()
	{
		AddMoney(moneyReward);
	}

	public void ShowRewardedVideo()
	{
		if (AdsManager.Instance && !AdsManager.Instance.ShowAdsRewardMoney())
			CheckInternetConnection();
	}

	public void CheckInternetConnection()
	{
		gui.ShowMessage("No video now, check the internet connection");
	}

	// null hides the buy button.
	public void SetMarket(MarketPlace m)
	{
		market = m;
		gui.buyBtn.SetActive(m != null);
		if (m != null)
			gui.buyBtn.GetComponent<Image>().sprite = m.curBuyBtnImage;
	}

	public void OnBtnBuy()
	{
		market.Buying();
	}

	public void SetResetPoint(Transform point)
	{
		resetPoint = point;
	}

	// Puts the car, stopped, at the last checkpoint.
	public void OnBtnResetCar()
	{
		if (!resetPoint)
			return;
		Transform car = GetPlayerCar();
		car.position = resetPoint.position;
		car.rotation = resetPoint.rotation;
		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}

	public void PoliceStopedCar()
	{
		GetPlayerCar().GetComponent<Rigidbody>().velocity = Vector3.zero;
	}

	public void PoliceTakedMoney(int cost)
	{
		money.AddMoney(-cost, true);
		gui.penaltyDialog.SetActive(false);
		gui.bribeDialog.SetActive(false);
	}

	// From Gasoline: an empty tank holds the car still until it is refuelled.
	public void FuelEnded(bool ended)
	{
		Rigidbody rb = GetPlayerCar().GetComponent<Rigidbody>();
		if (ended)
			rb.velocity = Vector3.zero;
		rb.isKinematic = ended;
	}

	// From Checkpoints: the key Level reads to open the next level; too late once the time is out.
	public void LevelComplete()
	{
		if (timer.GetTime() <= 0)
			return;
		timer.SaveTime();
		PlayerPrefs.SetInt(Application.loadedLevelName + "Complete", 1);
		gui.ShowMessage(Strings.playerWin);
	}

	// From Timer.
	public void TimeIsOut()
	{
		gui.ShowMessage(Strings.playerLose);
	}

	// Getting out puts the walking player at the driver's door.
	public void OnBtnEnterExitCar()
	{
		playerInCar = !playerInCar;
		if (!playerInCar)
			playerFPS.transform.position = interactive.doorSpawnPoint.transform.position;
		playerFPS.SetActive(!playerInCar);
	}
}
