using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// The game scenes' interface: buttons and dialogs other scripts show, money, timer, hints and
// floating messages.
public class GUIController : MonoBehaviour
{
	public GameObject enterExitCarBtn;
	public GameObject carServiceGui;
	public GameObject penaltyDialog;
	public GameObject bribeDialog;
	public GameObject buyBtn;
	public Text moneyTxt;
	public Text timerTxt;
	public Image helpImage;
	public float helpTime = 3;
	public GameObject floatingMessage;		// inactive template with Text and FloatingMessages
	private Color moneyColor;				// the money text's own colour, restored after a flash

	void Awake()
	{
		moneyColor = moneyTxt.color;
	}

	public void ShowMoney(string message)
	{
		moneyTxt.text = message;
	}

	// Shows the balance and flashes it in the given colour for one second.
	public void ShowMoney(string message, Color clr)
	{
		moneyTxt.text = message;
		StartCoroutine("ChangeColor", clr);
	}

	IEnumerator ChangeColor(Color clr)
	{
		moneyTxt.color = clr;
		yield return new WaitForSeconds(1);
		moneyTxt.color = moneyColor;
	}

	public void ShowTimer(string message)
	{
		timerTxt.text = message;
	}

	// Shows the hint for helpTime seconds; a new hint starts the time again.
	public void ShowHelpImage(Sprite sprite)
	{
		helpImage.sprite = sprite;
		helpImage.gameObject.SetActive(true);
		CancelInvoke("HideHelpImage");
		Invoke("HideHelpImage", helpTime);
	}

	void HideHelpImage()
	{
		helpImage.gameObject.SetActive(false);
	}

	// A copy of the template beside it; the copy rises, fades and destroys itself.
	public void ShowMessage(string message)
	{
		Transform tmpl = floatingMessage.transform;
		GameObject msg = (GameObject)Instantiate(floatingMessage, tmpl.position, tmpl.rotation);
		msg.transform.SetParent(tmpl.parent);
		msg.GetComponent<Text>().text = message;
		msg.SetActive(true);
	}
}
