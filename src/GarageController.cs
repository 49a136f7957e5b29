using UnityEngine;

public class GarageController : MonoBehaviour
{
	public GameObject[] cars;
	public TuningController2 tuningCtrl2;
	public TuningController tuningCtrl;
	private int curCarIndex;							// индекс текущей выбранной машины 
	private int selCarIndex;							// индекс выбранной машины

	private GarageGUIController guiController;			// для доступа к методам интерфейса
	private PlayerMoney money;
	public int freeCoinsReward = 1000;					// количество денег, получаемое по нажатии кнопки "Бесплатный бонус"

	private string menuSceneName = "menu2";

	// инициализация
	void Start()
	{
		guiController = GetComponent<GarageGUIController>();
		money = GetComponent<PlayerMoney>();

		// Without a saved key selCarIndex keeps its default 0, so the first car starts selected.
		if (PlayerPrefs.HasKey("SelectedCarIndex"))
		{
			selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
		}

		// The browsing index starts at the selected car, so the garage opens showing the car the
		// player last chose.
		curCarIndex = selCarIndex;
		ShowCar(curCarIndex);
	}

	// для возврата в menu по нажатию ESCAPE
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
			OnBtnExit();
	}

	// кнопка menu
	public void OnBtnExit()
	{
		tuningCtrl2.SaveConfig();
		Application.LoadLevel(menuSceneName);
	}

	// кнопка вперед
	public void OnBtnNext()
	{
		curCarIndex++;
		// Wraps past the last car back to index 0; with 3 cars, index 2 then Next gives 0.
		if (curCarIndex == cars.Length)
			curCarIndex = 0;
		ShowCar(curCarIndex);
	}

	// кнопка назад
	public void OnBtnPrev()
	{
		curCarIndex--;
		// Wraps below zero to the last car; with 3 cars, index 0 then Prev gives 2.
		if (curCarIndex == -1)
			curCarIndex = cars.Length-1;
		ShowCar(curCarIndex);
	}

	// кнопка "Купить"
	public void OnBtnBuy()
	{
		// Only opens the confirmation dialog; money is deducted later in PlayerBuyCar, so the
		// balance is not rechecked there.
		int money = this.money.GetMoney();
		int price = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
		if (money >= price) 
		{
			guiController.ShowDialogBuying();
		}
		else 
		{
			guiController.ShowDialogNoMoney();
		}
	}

	public void FreeCoinsReward()
	{
		money.AddMoney(freeCoinsReward, false);
	}

	// кнопка бесплатных монет
	public void OnBtnFreeCoins()
	{
		guiController.ShowDialogFreeCoins();

	}

	// кнопка просмотра рекламы с вознаграждением
	public void OnBtnShowRewardedVideo()
	{
		// игрок хочет посмотреть рекламу и получить монеты за это
		if (AdsManager.Instance && !AdsManager.Instance.ShowAdsRewardMoney())
			guiController.ShowDialogNoVideo();
	}

	// кнопка "Выбрать"
	public void OnBtnSelect()
	{
		// Selection is persisted at once, so it survives leaving the scene without OnBtnExit.
		selCarIndex = curCarIndex;
		PlayerPrefs.SetInt("SelectedCarIndex", selCarIndex);
		ShowCar(curCarIndex);
	}

	// Скрывает все машины кроме указанной
	void ShowCar(int index)
	{
		// Every car is hidden first so exactly one is active at a time.
		foreach(GameObject go in cars)
			go.SetActive(false);
		cars[index].SetActive(true);

		// CheckCarLock reads curCarIndex rather than index, so callers must pass curCarIndex.
		CheckCarLock();
		tuningCtrl2.SetCurrentCar(cars[index].transform);
		tuningCtrl.SetCurCarIndex(index);
	}

	// если машина заблокирована - показать GUI 
	void CheckCarLock()
	{
		CarLocked carLocked = cars[curCarIndex].GetComponent<CarLocked>();
		// Only a car flagged locked consults the saved "CarNOpen" key; a value of 1 unlocks it,
		// and a missing key or 0 keeps it locked.
		if (carLocked.carLocked)
		{
			int openCar = 0;
			if (PlayerPrefs.HasKey("Car" + curCarIndex + "Open"))
				openCar = PlayerPrefs.GetInt("Car" + curCarIndex + "Open");
			if (openCar == 0)
				carLocked.carLocked = true;
			else if (openCar == 1)
				carLocked.carLocked = false;
		}
	
		if (carLocked.carLocked)
		{
			guiController.CarLocked(true);
			guiController.SetPrice(carLocked.carPrice);
		}
		else
		{
			guiController.CarLocked(false);
			// The selected/select state applies only to unlocked cars; locked ones show price and
			// buy button instead.
			CheckCarSelect();
		}
	}

	// проверка выбрана ли выбранная машина
	void CheckCarSelect()
	{
		if (curCarIndex == selCarIndex)
		{
			guiController.CarSelected(true);
		}
		else
		{
			guiController.CarSelected(false);
		}
	}

	// функция покупки машины
	public void PlayerBuyCar()
	{
		int carPrice = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
		// Deducts with a negative amount.
		money.AddMoney(-carPrice, false);

		// сохранить что машина куплена
		PlayerPrefs.SetInt("Car" + curCarIndex + "Open", 1);

		// убрать признак блокировки с машины
		cars[curCarIndex].GetComponent<CarLocked>().carLocked = false;

		ShowCar(curCarIndex);
	}

	public Transform GetCarTransform()
	{
		return cars[curCarIndex].transform;
	}
}
