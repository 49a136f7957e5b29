using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Toggles garage buttons, labels and dialogs and shows the coin balance.
/// </summary>
public class GarageGUIController : MonoBehaviour
{
	public GameObject selectBtn;
	public GameObject selectLbl;
	public GameObject priceLbl;
	public GameObject buyBtn;
	public GameObject lockIcon;
	public GameObject dialogBuying;
	public GameObject dialogNoMoney;
	public GameObject dialogNoVideo;
	public GameObject dialogFreeCoins;

	public Text moneyTxt;
	private Color moneyColor;		// the money text's own colour, restored after a flash

	string prefacePrice = "price : ";

	void Awake()
	{
		moneyColor = moneyTxt.color;
	}

	// машина заблокирована
	public void CarLocked(bool locked)
	{
		// The select label is always hidden here; CarSelected sets it afterwards for unlocked
		// cars.
		selectBtn.SetActive(!locked);
		selectLbl.SetActive(false);
		priceLbl.SetActive(locked);
		buyBtn.SetActive(locked);
		lockIcon.SetActive(locked);
	}

	public void SetPrice(int price)
	{
		priceLbl.GetComponent<Text>().text = prefacePrice + price;
	}

	// машина выбрана
	public void CarSelected(bool selected)
	{
		selectBtn.SetActive(!selected);
		selectLbl.SetActive(selected);
	}

	// показать дигалог "Хотите купить машину оп указанной цене?"
	public void ShowDialogBuying()
	{
		dialogBuying.SetActive(true);
	}

	// показать дигалог "У вас недостаточно денег"
	public void ShowDialogNoMoney()
	{
		dialogNoMoney.SetActive(true);
	}

	// показать дигалог "А video нет"
	public void ShowDialogNoVideo()
	{
		dialogNoVideo.SetActive(true);
	}

	// показать дигалог бесплатных монет
	public void ShowDialogFreeCoins()
	{
		dialogFreeCoins.SetActive(true);
	}

	// показать общее количество денег
	public void ShowMoney(string message)
	{
		moneyTxt.text = message;
	}

	/// <summary>
	/// Shows the balance and flashes it in the given colour for one second.
	/// </summary>
	public void ShowMoney(string message, Color clr)
	{
		moneyTxt.text = message;
		// Started by name, so the coroutine can also be stopped by name.
		StartCoroutine("ChangeColor", clr);
	}

	// изменить цвет
	IEnumerator ChangeColor(Color clr)
	{
		// The text's own colour is restored after the delay, also when flashes overlap.
		moneyTxt.color = clr;
		yield return new WaitForSeconds(1);
		moneyTxt.color = moneyColor;
	}
}
