using UnityEngine;

/// <summary>
/// Drives the refuelling sequence: the car stands in place, the tank door is opened, the nozzle
/// goes in, fuel is bought, then the nozzle returns.
/// </summary>
public class GasStation : MonoBehaviour
{
	public LayerMask myLayerMask;
	public Transform pistol;					// пистолет на заправочной колонке
	public Transform softHose;					// шланг, когда пистолет на заправочной колонке
	public Transform hardHose;					// шланг, когда пистолет в бензобаке
	public Transform tearOffPistol;				// пистолет, когда игрок его оторвет с заправочной колонке
	public Transform stopPlace;					// место остановки машины для заправки
	public Transform marketPlace;				// объект на заправочной колонке, отрисовывает кнопки "Buy/Reject" для покупки бензина
	public Sprite imgBuyGasoline;				// подсказка, что надо зайти в машину и заправится
	public Sprite imgOpenGasolineDoor;			// подсказка, что надо открыть крышку топливного бака
	private bool carInPlace; 					// машина находится на своем месте для заправки
	private bool gasolineDoorOpened; 			// топливная дверь машины открыта
	[HideInInspector]
	public bool pistolInCar; 					// пистолет на заправочной колонке в бензобаке машины
	private bool gasolineBuyed; 				// бензин куплен 
	private bool tearOffGasStationPistol; 		// игрок оторвал пистолет бензоколонки из автозаправки

	private Vector3 pistolInitPos;				// изначальное положение пистолета бензоколонки
	private Quaternion pistolInitRot;			// изначальное вращение пистолета бензоколонки
	private Vector3 tearOffPistolInitPos;		// изначальное положение оторванного пистолета бензоколонки
	private Quaternion tearOffPistolInitRot;	// изначальное вращение оторванного пистолета бензоколонки

	private GameController gameCtrl;			// ссылка на Game controller (для того чтобы узнать, находится ли игрок в машине)
	private GUIController guiCtrl;				// для выводв подсказки

	void Awake()
	{
		gameCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>();
		guiCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GUIController>();
	}

	void Start()
	{
		marketPlace.gameObject.SetActive(false);
		// Starting poses are stored so both nozzles can be returned after being moved and
		// re-parented.
		pistolInitPos = pistol.position;
		pistolInitRot = pistol.rotation;

		tearOffPistolInitPos = tearOffPistol.position;
		tearOffPistolInitRot = tearOffPistol.rotation;
	}

	// отметить, что машина на своем месте и можно производить заправку
	void InPlace(bool inPlace)
	{
		carInPlace = inPlace;
		if (!inPlace && pistolInCar)
			TearOffGasStationPistol();
	}
	// Update is called once per frame
	void Update () 
	{
		if (!carInPlace)
			return;
		// Only the first touch, and only on the frame it begins, is handled.
		if (Input.touchCount > 0) 
		{
			if (Input.GetTouch (0).phase == TouchPhase.Began) 
			{
				// можно нажимать на пистолет только когда игрок снаружи
				if (!gameCtrl.playerInCar)
				{
					Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
					RaycastHit hit;
					// The ray reaches only 2 units, so the player must stand close to the nozzle.
					if (Physics.Raycast (ray, out hit, 2, myLayerMask)) 
					{
						// нажали на пистолет
						if (hit.collider.name == "pistol") 
						{
							// проверить, открыта ли дверь бензобака
							gasolineDoorOpened = gameCtrl.interactive.gasolineOpened;
							if (gasolineDoorOpened) 
							{
								// The same tap places the nozzle before payment and returns it
								// after payment.
								if (!gasolineBuyed)
								{
									if (!pistolInCar)
									{
										// расположить пистолет в бензобаке указанного объекта
										Transform gasolinePoint = gameCtrl.interactive.gasolinePoint;
										pistol.position = gasolinePoint.position;
										pistol.rotation = gasolinePoint.rotation;
										// Parenting to the car's filler point makes the nozzle
										// follow the car.
										pistol.parent = gasolinePoint;

										// отобразить жесткий шланг
										hardHose.gameObject.SetActive(true);
										// скрыть мягкий шланг
										softHose.gameObject.SetActive(false);

										// отметить, что пистолет в машине
										pistolInCar = true;

										// расположить машину в нужном месте и повернуть в нужном направлении 
										Transform car = gameCtrl.GetPlayerCar();
										// Only X and Z are snapped to the stop place, so the car
										// keeps its own height above the ground.
										Vector3 pos = car.position;
										pos.x = stopPlace.position.x;
										pos.z = stopPlace.position.z;
										car.position = pos;
										car.rotation = stopPlace.rotation;

										// The stop marker is hidden and the buy/reject panel shown
										// only after the nozzle is inserted.
										stopPlace.gameObject.SetActive(false);
										marketPlace.gameObject.SetActive(true);
									}
									else
									{
										// показать подсказку, что надо купить бензин
										guiCtrl.SendMessage("ShowHelpImage", imgBuyGasoline);
									}
								}
								else
								{
									// вернуть пистолет туда, откуда он был взят
									pistol.position = pistolInitPos;
									pistol.rotation = pistolInitRot;
									pistol.parent = transform;

									// скрыть жесткий шланг
									hardHose.gameObject.SetActive(false);
									// отобразить мягкий шланг
									softHose.gameObject.SetActive(true);

									// отметить, что пистолет не в машине
									pistolInCar = false;
									// Clearing the purchase flag lets the next tap start a new
									// refuelling.
									gasolineBuyed = false;
								}
							}
							else
							{
								// показать подсказку, что надо открыть бензобак машины
								guiCtrl.SendMessage("ShowHelpImage", imgOpenGasolineDoor);
							}
						}
					}
				}
			}
		}
	}

	// игрок купил бензин
	void IsBuyed()
	{
		// Received by name rather than called directly; the flag is set before refuelling so the
		// next tap returns the nozzle.
		gasolineBuyed = true;

		Gasoline gasoline = FindObjectOfType<Gasoline>();
		gasoline.BuyGasoline();
	}

	// игрок оторвал пистолет бензоколонки из автозаправки
	public void TearOffGasStationPistol()
	{
		// Runs only once until ThrowOutPistol resets the flag.
		if (!tearOffGasStationPistol)
		{
			tearOffGasStationPistol = true;
			pistol.position = pistolInitPos;
			pistol.rotation = pistolInitRot;
			pistol.parent = transform;
			// The station nozzle and both hoses are hidden; a separate loose nozzle rides on the
			// car instead.
			pistol.gameObject.SetActive(false);
			hardHose.gameObject.SetActive(false);
			softHose.gameObject.SetActive(false);

			Transform gasolinePoint = gameCtrl.interactive.gasolinePoint;
			tearOffPistol.position = gasolinePoint.position;
			tearOffPistol.rotation = gasolinePoint.rotation;
			tearOffPistol.parent = gasolinePoint;
			tearOffPistol.gameObject.SetActive(true);

			marketPlace.gameObject.SetActive(false);
		}
	}

	public void ThrowOutPistol()
	{
		// Resets every refuelling flag and restores the station nozzle and soft hose.
		pistolInCar = false;
		tearOffGasStationPistol = false;
		tearOffPistol.position = tearOffPistolInitPos;
		tearOffPistol.rotation = tearOffPistolInitRot;
		tearOffPistol.parent = transform;
		tearOffPistol.gameObject.SetActive(false);
		pistol.gameObject.SetActive(true);
		hardHose.gameObject.SetActive(false);
		softHose.gameObject.SetActive(true);
		gasolineBuyed = false;
	}
}
