using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Tracks fuel from 0 to 100, drains it while driving, saves it and drives the low-fuel indicator.
/// </summary>
public class Gasoline : MonoBehaviour 
{
	public int price; 							// цена за бензин
	[Range(0.00f, 100.00f)]
	public float gasoline; 						// сколько осталось бензина
	[Range(0.00f, 50.00f)]
	public float threshold; 					// порог запаса топлива - при котором уже нужно думать о заправке
	public Transform indicator; 				// полоска для отображения уровня бензина
	public Image level; 						// комната где отображается количество бензина
	public Color normalLevelColor; 				// нормальный цвет комнаты с указанием бензина
	public Color lowLevelColor;					// цвет комнаты с указанием бензина когда запас низкий
	public GameObject refuelWithCansDialog;		// диалог "Хотите заправится овоими канистрами?"
	public GameObject helpWhenFuelEnded;		// подсказка о том, как заправится бензином, когда все топливо вышло
	private float time;
	private float timeToSaveGasoline = 30; 		// раз в сколько секунд сохранять факт остатка бензина в данный момент
	private bool lowerThanThreshold; 			// топливо ниже порога
	private bool spend = true; 					// тратится ли бензин в данный момент

	private GameController gameCtrl;

	// инициализация
	void Awake()
	{
		// восстановить запас бензина
		gasoline = PlayerPrefs.GetFloat("gasoline", 100);

		gameCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>();
	}

	// форсированная инициализация - один раз
	IEnumerator Start()
	{
		time = timeToSaveGasoline;	
		// Waits one frame before the threshold check, so FuelEnded's messages and the tweens run
		// after other objects have started.
		yield return null;

		if (gasoline < threshold)
		{
			if (gasoline <= 0)
			{
				FuelEnded();
			}
			lowerThanThreshold = true;
			level.color = lowLevelColor;
			if (gasoline > 0)
				level.rectTransform.DOPlay();
		}
		else
		{
			lowerThanThreshold = false;
			level.color = normalLevelColor;
			level.rectTransform.DOPause();
		}
	}

	// трата бензина
	void Update()
	{
		if (spend)
		{
			// бензин тратится
			gasoline -= Time.deltaTime * 0.05f;

			// обновить состояние индикатора бензина
			time -= Time.deltaTime;
			// Saves every 30 seconds, so up to 30 seconds of drain can be lost on quitting.
			if (time < 0)
			{
				time = timeToSaveGasoline;

				// сохранить запас бензина
				PlayerPrefs.SetFloat("gasoline", gasoline);
			}

			// отобразить количество оставшегося топлива в виде полоски-индикатора
			Vector3 scale = indicator.localScale;
			// Fuel 0–100 maps to a bar width of 0–1; 40 fuel gives 0.4.
			scale.x = gasoline/100;
			indicator.localScale = scale;

			// запас бензина меньше порога
			if (gasoline < threshold)
			{
				if (gasoline <= 0)
				{
					// FuelEnded clamps fuel to 0 and stops spending, so it fires only once per
					// empty tank.
					FuelEnded();
				}
				// Colour and blinking change only when the threshold is crossed, not every frame.
				if (!lowerThanThreshold)
				{
					// запасов топлива для безопасного движения нет - показать уровень бензина красным цветом
					lowerThanThreshold = true;
					level.color = lowLevelColor;

					// зажечь индикатор бензина
					level.rectTransform.DOPlay();
				}
			}
			// запас выше порога
			else 
			{
				if (lowerThanThreshold)
				{
					// уровень бензина нормальный - показать соответствующий цвет
					lowerThanThreshold = false;
					level.color = normalLevelColor;

					// выключить индикатор бензина
					level.rectTransform.DOPause();
				}
			}
		}
	}

	// игрок купил 100% бензина
	public void BuyGasoline()
	{
		// A purchase always fills to 100, whatever is left.
		gasoline = 100;

		Refuel();
	}

	// игрок хочет заправится канистрами
	public void RefuelWithCans()
	{
		// если бензин не ниже порогового - заправка не требуется
		if (!lowerThanThreshold)
			return;
		// бензин ниже порогового 
		refuelWithCansDialog.SetActive(true);
		// The empty-tank hint is hidden while the can dialog is open.
		helpWhenFuelEnded.SetActive(false);
	}

	// нажата кнопка - показать рекламу с вознаграждением
	public void OnBtnRefuel()
	{
		if (AdsManager.Instance)
		{
			if (!AdsManager.Instance.ShowAdsRewardGas())
			{
				// реклама не показана - проверить подключение к интернету
				gameCtrl.SendMessage("CheckInternetConnection");
			}
		}
	}

	public void FuelReward()
	{
		// An ad grants 20 fuel, capped at 100; 90 becomes 100.
		gasoline += 20;
		gasoline = Mathf.Clamp(gasoline, 0, 100);
		Refuel();
	}

	// запустить трату бензина
	public void SpendGasoline(bool _spend)
	{
		spend = _spend;
	}

	// осталось 0 топлива
	void FuelEnded()
	{
		// остановить трату бензина
		SpendGasoline(false);

		// Clamped to 0 so the bar and saved value never go negative.
		gasoline =	0;
		gameCtrl.SendMessage("FuelEnded", true);

		// показать подсказку о том как заправиться
		helpWhenFuelEnded.SetActive(true);

		// погасить лампу бензина
		level.rectTransform.DOPause();
	}

	// заправиться
	void Refuel()
	{
		// запустить трату бензина
		SpendGasoline(true);
		// Saved immediately so a refill is not lost before the 30-second save.
		PlayerPrefs.SetFloat("gasoline", gasoline);
		gameCtrl.SendMessage("FuelEnded", false);

		// скрыть подсказку о том как заправиться
		helpWhenFuelEnded.SetActive(false);
	}
}
