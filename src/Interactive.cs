/*
 * Handles taps on car parts. Each new touch is raycast into the scene, and the name of the hit
 * collider picks an action: tween a door, window, trunk, bonnet or fuel flap with DOTween, toggle
 * the music, horn or hazard lights, or hand the fuel pistol back to the gas station. Open or
 * closed state is kept partly in bool fields and partly read back from the current transform pose.
 * Other code that moves these transforms therefore changes what the next tap does. A help mode
 * swaps the material of interactive objects for a pulsing highlight material.
 */
using UnityEngine;
using DG.Tweening;

public class Interactive : MonoBehaviour {
	
	//integer which will serve as  the bit -field (1 ë 1 Single Layer, 2 ë 2- Layer, etc.)
    public LayerMask myLayerMask;
	
	//transforms which will serve as  the ROOT of the corresponding Object 
	public Transform Door_LF;
	public Transform Door_RF;
	public Transform Door_LR;
	public Transform Door_RR;
	[HideInInspector]
	public bool door_LF_opened = false;
	
	public GameObject doorSpawnPoint;
	
	//window fields
	public Transform Window_LF;
	public Transform Window_RF;
	public Transform Window_LR;
	public Transform Window_RR;
	public Transform WindowBtn_LF;
	public Transform WindowBtn_RF;
	public Transform WindowBtn_LR;
	public Transform WindowBtn_RR;
	
	//trunk field
	public Transform trunk;
	private bool trunkOpened = false;
	
	//bonnet field
	public Transform bonnet;
	private bool bonnetOpened = false;
	
	//gasoline field
	public Transform gasolineDoor;
	[HideInInspector]
	public bool gasolineOpened = false;
	public Transform gasolinePoint;
	
	//horn fields
	public GameObject emergencyBlinkBtn;
	private bool emergencyLightOn = false;
	private AudioSource hornSound;
	[HideInInspector]
	public bool horned = false;
	
	private GUIController guiCtrl;
	
	private GameController gameCtrl;
	
	//highligth interactive ojbects fields
	private bool interactiveHelperHighlight = false;
	
	public Material highlightInteractiveMat;
	
	//highligth inactive interactive ojbects fields
	public GameObject[] inactiveInteractiveObjects;
	
	public Color32 originColor;
	public Color32 targetColor;
	public float delayDoorOpening = 1f;
	public float delayWindowOpening = 2f;
	
	void Start(){
        //search  MAIN gameObject with tag
        GameObject main = GameObject.FindGameObjectWithTag("MAIN");
		
        //get  components from gameObject
        gameCtrl = main.GetComponent<GameController>();
		guiCtrl = main.GetComponent<GUIController>();
		
		// Snaps all four doors into the closed pose. Open_Door treats exactly this local rotation
		// as closed, so a door left at any other rotation would close on its first tap.
		Door_LF.DOLocalRotate(new Vector3(270, 0, 0), 0.1f);
		Door_RF.DOLocalRotate(new Vector3(270, 0, 0), 0.1f);
		Door_RR.DOLocalRotate(new Vector3(270, 0, 0), 0.1f);
		Door_LR.DOLocalRotate(new Vector3(270, 0, 0), 0.1f);
		
		// The highlight material is shared, so this colour and the alpha pulse in Update reach
		// every object that currently uses it.
		highlightInteractiveMat.color  = targetColor;
	}
	
	//check for input
    void Update()
	{
        //if any finger on the screen
        if (Input.touchCount > 0) 
		{
            //if the first finger began touching
            if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// While the player is in the car, touches in the bottom 30% of the screen are
				// ignored; on a 1000-pixel-high screen, y must exceed 300. Outside the car, the
				// whole screen counts.
				if(((Input.GetTouch(0).position).y > Screen.height*0.3f && gameCtrl.playerInCar) || !gameCtrl.playerInCar)
				{
	                //convert position on the screen to a ray
	                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
	                RaycastHit hit;
		
					//throw this ray and if anything found (Ray,Hit Info,Length,LayerMask)
					if (Physics.Raycast(ray, out hit, 1.5f, myLayerMask))
					{
						//check name of the object
						switch(hit.collider.name)
						{
							case "Horn":
								Horn(hit.collider.gameObject);
								break;
							
							case "MP3Player":
								MusicPlay(hit.collider.gameObject);
								break;
							
							case "HandleDoor_LF_Inside":
							case "HandleDoor_LF_Outside":
								Open_Door(Door_LF, Side.Left);
								// Only the left front door schedules DoorFullyOpened, once the
								// door tween time has passed. It is scheduled on every tap,
								// whether the door is opening or closing.
								Invoke("DoorFullyOpened", delayDoorOpening);
								break;
							
							case "HandleDoor_RF_Inside":
							case "HandleDoor_RF_Outside":
								Open_Door(Door_RF, Side.Right);
								break;
							
							case "HandleDoor_RR_Outside":
								Open_Door(Door_RR, Side.Right);
								break;
							
							case "HandleDoor_LR_Outside":
								Open_Door(Door_LR, Side.Left);
								break;
							
							case "HandleTrunk":
								Open_Trunk();
								break;
							
							case "HandleBonnet":
								Open_Bonnet();
								break;
						
							case "HandleWindows_LF":
								Open_Windows(Window_LF, Side.Left, WindowBtn_LF);
								break;
							
							case "HandleWindows_RF":
								Open_Windows(Window_RF, Side.Right, WindowBtn_RF);
								break;
							
							case "HandleWindows_LR":
								Open_Windows(Window_LR, Side.Left, WindowBtn_LR);
								break;
							
							case "HandleWindows_RR":
								Open_Windows(Window_RR, Side.Right, WindowBtn_RR);
								break;
							
							case "EmergencyLightBtn":
								EmergencLightOn();
								break;
							
							case "GasolineDoor":
								Open_GasolineDoor();
								break;
							
							case "pistolTearOff":
								gameCtrl.gasStation.ThrowOutPistol();
								break;
						}
					}
				}
            }
        }
		
		// Horned stays true for as long as the last horn clip keeps playing, which gives other
		// scripts a window in which a honk counts.
		if(horned)
		{
			if(!hornSound.isPlaying)
			{
				horned = false;
			}
		}
		
		if(interactiveHelperHighlight)
		{
			Color c = highlightInteractiveMat.color;
			// PingPong of half the time over 0.5 gives an alpha from 0 to 0.5. Adding 0.25 makes
			// it swing between 0.25 and 0.75, with one full cycle every 2 seconds.
			c.a = Mathf.PingPong(Time.time * 0.5f, 0.5f); 
			c.a += 0.25f;
			highlightInteractiveMat.color = c;
		}
    }
	
	/// <summary>
	/// Flips the hazard state, shows it on the button material, and passes it to the first
	/// CarLights2 found in the scene.
	/// </summary>
	public void EmergencLightOn()
	{
		emergencyLightOn = !emergencyLightOn;
		emergencyBlinkBtn.GetComponent<InteractiveProp>().Activate(emergencyLightOn);
		
		FindObjectOfType<CarLights2>().EmergencLightOn(emergencyLightOn);
	}
	
	void DoorFullyOpened()
	{
		// Toggles rather than reads the door pose, so this flag stays in step with the door only
		// if each scheduled call pairs with one open or close.
		door_LF_opened = !door_LF_opened;
		
		guiCtrl.enterExitCarBtn.SetActive(door_LF_opened);
	}
	
	void Open_Trunk () 
	{
		if(!trunkOpened)
		{
			// The trunk turns relative to its current angle: -60 degrees on X to open over the
			// full door delay, and +60 to close in half that time. The trunkOpened flag and the
			// pose must therefore stay in step.
			trunk.DOLocalRotate(new Vector3(-60, 0, 0), delayDoorOpening, RotateMode.LocalAxisAdd);
		}
		else
		{
			trunk.DOLocalRotate(new Vector3(60, 0, 0), delayDoorOpening * 0.5f, RotateMode.LocalAxisAdd);
		}
		
		trunkOpened = !trunkOpened;
	}
	
	void Open_Bonnet()
	{
		if(!bonnetOpened)
		{
			// The bonnet uses absolute angles: 310 on X opens it and 270 closes it, each in half
			// the door delay.
			bonnet.DOLocalRotate(new Vector3(310, 0, 0), delayDoorOpening * 0.5f);
		}
		else
		{
			bonnet.DOLocalRotate(new Vector3(270, 0, 0), delayDoorOpening * 0.5f);
		}
		
		bonnetOpened = !bonnetOpened;
	}
	
	void Open_Door(Transform door, Side side)
	{
		float _y = 0;
		// Left doors swing to +45 degrees of local Y and right doors to -45.
		if(side == Side.Left)
		{
			_y = 45;
		}
		else
		{
			_y = -45;
		}
		
		// A tap during the opening tween finds the door away from the closed pose and starts
		// closing it. Only closing plays the door sound, at double pitch.
		if(door.localRotation == Quaternion.Euler(270, 0, 0))
		{
			door.DOLocalRotate(new Vector3(270, _y, 0), delayDoorOpening);
		}
		else
		{
			door.DOLocalRotate(new Vector3(270, 0, 0), delayDoorOpening);
			
			doorSpawnPoint.GetComponent<AudioSource>().pitch = 2;
			doorSpawnPoint.GetComponent<AudioSource>().Play();
		}
	}
	
	void Open_Windows(Transform window, Side side, Transform windowBtn)
	{
		float _x = 0;
		if(side == Side.Left)
		{
			_x = 0.1f;
		}
		else
		{
			_x = -0.1f;
		}
		
		// A window counts as closed only at its local origin. Opening moves it to -0.31 on Z over
		// delayWindowOpening and slides X 0.1 toward its side over three quarters of that time.
		// Closing returns X over 1.25 times that time. With the default of 2, X takes 1.5 s to
		// open and 2.5 s to close.
		if(window.localPosition == Vector3.zero)
		{
			window.DOLocalMoveZ(-0.31f, delayWindowOpening);
			window.DOLocalMoveX(_x, delayWindowOpening * 0.75f);
			windowBtn.GetComponent<InteractiveProp>().Activate(true);
		}
		else
		{
			window.DOLocalMoveZ(0f, delayWindowOpening);
			window.DOLocalMoveX(0f, delayWindowOpening * 1.25f);
			windowBtn.GetComponent<InteractiveProp>().Activate(false);
		}
	}
	
	void MusicPlay(GameObject mp3Player)
	{
		AudioSource music = mp3Player.GetComponent<AudioSource>();
		if(music.isPlaying)
			music.Pause();
		else
			music.Play();
	}
	
	void Horn(GameObject horn)
	{
		// The horn's AudioSource is kept so that Update can tell when it stops.
		hornSound = horn.GetComponent<AudioSource>();
		hornSound.Play();
		
		horned = true;
	}
	
	void Open_GasolineDoor()
	{
		// Opening swings the flap to -90 on Y. Closing is refused while the gas station reports
		// the pistol in the car, and in that case gasolineOpened is left unchanged.
		if(!gasolineOpened)
			gasolineDoor.DOLocalRotate(new Vector3(270, -90, 0), delayDoorOpening * 0.5f);
		else
		{
			//pistol not in fill tank
			if(!gameCtrl.gasStation.pistolInCar)
			{
				gasolineDoor.DOLocalRotate(new Vector3(270, 0, 0), delayDoorOpening * 0.5f);
			}
			else return;
		}
		
		gasolineOpened = !gasolineOpened;
	}
	
	/// <summary>
	/// Toggles help mode for all active objects tagged Interactive plus the inspector list
	/// inactiveInteractiveObjects, since tag lookup finds only active objects. Objects without a
	/// MeshRenderer are skipped; the rest must carry an InteractiveProp.
	/// </summary>
	public void OnBtnInteractiveHelperHighlight()
	{
		interactiveHelperHighlight = !interactiveHelperHighlight;
		
		//find object with tag
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Interactive");
		if(interactiveHelperHighlight)
		{
			//set new material to all interactive objects to highlight them
			foreach(GameObject obj in objects)
			{
				if(obj.GetComponent<MeshRenderer>())
				{
					// Renderers are enabled even on normally hidden objects. RecoveryToDefault
					// hides them again when help mode ends.
					obj.GetComponent<MeshRenderer>().enabled = true;
					obj.GetComponent<MeshRenderer>().material = highlightInteractiveMat;
					obj.GetComponent<InteractiveProp>().helpMode = true;
				}
			}
			
			//set new material to all inactive interactive objects to highlight them
			foreach(GameObject obj in inactiveInteractiveObjects)
			{
				if(obj.GetComponent<MeshRenderer>())
				{
					obj.GetComponent<MeshRenderer>().enabled = true;
					obj.GetComponent<MeshRenderer>().material = highlightInteractiveMat;
					obj.GetComponent<InteractiveProp>().helpMode = true;
				}
			}
		}
		else
		{
			//reset to default material
			foreach(GameObject obj in objects)
			{
				if(obj.GetComponent<MeshRenderer>())
				{
					obj.GetComponent<InteractiveProp>().RecoveryToDefault();
				}
			}
			
			//reset to default material disabled objects
			foreach(GameObject obj in inactiveInteractiveObjects)
			{
				if(obj.GetComponent<MeshRenderer>())
				{
					obj.GetComponent<InteractiveProp>().RecoveryToDefault();
				}
			}
		}
	}
}
