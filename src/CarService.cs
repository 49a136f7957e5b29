using UnityEngine;

/// <summary>
/// Lets the player on foot tap the TV at the service point to request a rewarded video.
/// </summary>
public class CarService : MonoBehaviour
{

	public LayerMask myLayerMask;    // индекс слоя для фильтрации colliders
	
	public GameObject marketPlace;
	private bool carInPlace;
	private GameController gameCtrl;
	private GUIController guiCtrl;

	public Animator anim;


	
	// Use this for initialization
	void Start () 
	{
		// дает доступ к GameController объекта MAIN
		GameObject mainGO = GameObject.FindGameObjectWithTag("MAIN");
		gameCtrl = mainGO.GetComponent<GameController>();
		guiCtrl = mainGO.GetComponent<GUIController>();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// проверяем только если машина в MarketPlace и если мы в фпс
		if(carInPlace)
		{
			// проверяем все тачи на экране
			if(Input.touchCount > 0)
			{
				// проверяем только первый тач
				if(Input.GetTouch(0).phase == TouchPhase.Began && gameCtrl.playerInCar != true)
				{	
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit;
					// Range is limited to 2 units and to the masked layers, and the collider must
					// be named exactly "TV".
					if(Physics.Raycast(ray,  out hit, 2f, myLayerMask) && hit.collider.name == "TV")
					{			
						gameCtrl.ShowRewardedVideo();
					}
				}
			}
		}
	}

	/// <summary>
	/// Received by message; also shows or hides the market place.
	/// </summary>
	void InPlace(bool inPlace)
	{
		carInPlace = inPlace;
		marketPlace.SetActive(inPlace);
	}
	/// <summary>
	/// Received by message; toggles the service GUI and the serviceman's StartAngry animation flag.
	/// </summary>
	void PlayerFpsInPlace(bool inPlace)
	{
		guiCtrl.carServiceGui.SetActive(inPlace);
        if (inPlace)
        {
            anim.SetBool("StartAngry", true);
        }
        else
        {
            anim.SetBool("StartAngry", false);
        }
	}
}
