/*
 * Registers the city scene and two race scenes. Common builds what all three share: MAIN with the
 * game scripts, the canvas GUI, and the player's car, split into a physics root (with the older
 * CarLights) and a body from Cars.Tunable carrying the handles, lights, tinting and fuel. It also
 * builds the walking player, the camera and the gas station. City adds the car service, the police
 * post, a mission and scenery effects, and Race adds checkpoint levels. Part, Handle, Lamp, Stop
 * and Dialog place meshes, colliders and triggers, and the layer constants feed the scripts'
 * masks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

// The game scenes: the city (free ride) and the two race levels, which share the city's MAIN,
// GUI, player's car, walking player, camera and gas station.
public static class CityScenes
{
	/// <summary>
	/// As masks, 1 &lt;&lt; Handles is 512 and 1 &lt;&lt; Station is 1024.
	/// </summary>
	const int Handles = 9, Station = 10;	// layers: the car's handles (Interactive), the station's and service's colliders

	public static void Register(Dictionary<string, System.Action> scenes)
	{
		scenes["city"] = City;
		// The lambdas fix the level index, so race1 selects level 0 and race2 level 1.
		scenes["race1"] = () => Race(0);
		scenes["race2"] = () => Race(1);
	}

	/// <summary>
	/// Returns the GameController on MAIN. body is the car's tuned body, which City uses for the
	/// tint button and the passenger.
	/// </summary>
	static GameController Common(bool race, out GameObject body)
	{
		GameObject main = MainObj();
		GameController game = main.AddComponent<GameController>();
		GUIController gui = main.AddComponent<GUIController>();
		PlayerMoney money = main.AddComponent<PlayerMoney>();
		money.withSound = true;
		money.preface = "$";
		// The timer runs in test mode in the city and not in races.
		main.AddComponent<Timer>().testMode = !race;
		AdsPeriodically ads = main.AddComponent<AdsPeriodically>();
		ads.loc = Location.InGame;
		ads.timeToShowAds = 60;

		// The GUI
		GameObject canvas = Canvas();
		gui.moneyTxt = Label("MoneyTxt", canvas);
		gui.timerTxt = Label("TimerTxt", canvas);
		// The enter/exit and buy buttons start hidden.
		gui.enterExitCarBtn = Btn("EnterExitBtn", canvas, "btn_enter_exit", main, "OnBtnEnterExitCar", active: false);
		gui.buyBtn = Btn("BuyBtn", canvas, "btn_buy", main, "OnBtnBuy", active: false);
		Btn("ResetBtn", canvas, "btn_reset", main, "OnBtnResetCar");
		gui.helpImage = Img("HelpImage", canvas, null, false);
		// These dialogs come from this file's Dialog, which sets no "Dialog" tag, so Game's click
		// does not confine presses to them.
		gui.penaltyDialog = Dialog("PenaltyDialog", canvas, "Tinted windows: pay the fine");
		gui.bribeDialog = Dialog("BribeDialog", canvas, "Pay the policeman less?");
		Text msg = Label("FloatingMessage", canvas, "", false);
		msg.gameObject.AddComponent<FloatingMessages>();
		gui.floatingMessage = msg.gameObject;
		gui.carServiceGui = Ui("CarServiceGui", canvas, false);
		// RepairBtn calls Repair on CarServiceGui, the object that holds the CarRepair added next.
		Btn("RepairBtn", gui.carServiceGui, "btn_repair", gui.carServiceGui, "Repair");
		CarRepair repair = gui.carServiceGui.AddComponent<CarRepair>();
		repair.price = 100;

		// The player's car: root with physics, body with the scripts
		GameObject car = Obj("PlayerCar");
		// The "Player" tag is the one the stop zones below react to. Rotation is frozen on this
		// root, and its box is 2 units.
		car.tag = "Player";
		car.layer = 8;
		car.AddComponent<Rigidbody>().freezeRotation = true;
		Box(car, 2);
		car.AddComponent<Vehicle>();
		repair.car = car;
		// The body is a child of the physics root; the scripts below sit on the body.
		body = Cars.Tunable("Car1", car);
		body.AddComponent<InitCar>().tuningCtrl2 = Obj("TuningController2").AddComponent<TuningController2>();
		Btn("HelpModeBtn", canvas, "btn_help", body, "OnBtnInteractiveHelperHighlight");

		Interactive ia = body.AddComponent<Interactive>();
		// 1 << 9 = 512, the handles' layer.
		ia.myLayerMask = 1 << Handles;
		ia.highlightInteractiveMat = Mat("highlight");
		ia.originColor = Color.white;
		ia.targetColor = Color.green;
		string[] sides = { "LF", "RF", "LR", "RR" };
		Transform[] doors = new Transform[4], wins = new Transform[4], btns = new Transform[4];
		MeshRenderer[] inside = new MeshRenderer[4], outside = new MeshRenderer[4];
		for (int i = 0; i < 4; i++) {
			// sides runs LF, RF, LR, RR: even i gets x -1 (left) and i < 2 gets z 0.5 (front), so
			// each name matches its place.
			float x = i % 2 == 0 ? -1 : 1, z = i < 2 ? 0.5f : -0.5f;
			GameObject door = Obj("Door_" + sides[i], body, 0.9f * x, 0.5f, z);
			door.transform.localRotation = Quaternion.Euler(270, 0, 0);
			Mesh(door, "paint");
			Handle("HandleDoor_" + sides[i] + "_Outside", door, 0, 0, 0);
			doors[i] = door.transform;
			// a window is closed at local zero, so it sits in a frame
			GameObject win = Obj("Window_" + sides[i], Obj("Frame_" + sides[i], body, 0.85f * x, 0.9f, z));
			outside[i] = Mesh(win, "glass");
			// The inner pane is a child of the window and moves with it; the inner and outer
			// renderers go to Tinting.
			inside[i] = Mesh(Obj("Inside", win), "glass");
			wins[i] = win.transform;
			GameObject btn = Handle("HandleWindows_" + sides[i], body, 0.5f * x, 0.2f, z);
			btn.GetComponent<InteractiveProp>().myMatActive = Mat("btn_on");
			btns[i] = btn.transform;
		}
		// Only the left front door has an inside handle.
		Handle("HandleDoor_LF_Inside", body, -0.5f, 0.5f, 0.5f);
		ia.Door_LF = doors[0]; ia.Door_RF = doors[1]; ia.Door_LR = doors[2]; ia.Door_RR = doors[3];
		ia.Window_LF = wins[0]; ia.Window_RF = wins[1]; ia.Window_LR = wins[2]; ia.Window_RR = wins[3];
		ia.WindowBtn_LF = btns[0]; ia.WindowBtn_RF = btns[1]; ia.WindowBtn_LR = btns[2]; ia.WindowBtn_RR = btns[3];
		ia.trunk = Mesh(Obj("Trunk", body, 0, 0.6f, -1.3f), "paint").transform;
		Handle("HandleTrunk", ia.trunk.gameObject, 0, 0, 0);
		ia.bonnet = Mesh(Obj("Bonnet", body, 0, 0.6f, 1.3f), "paint").transform;
		ia.bonnet.localRotation = Quaternion.Euler(270, 0, 0);
		Handle("HandleBonnet", ia.bonnet.gameObject, 0, 0, 0);
		// The gasoline door is itself a handle on the Handles layer.
		ia.gasolineDoor = Handle("GasolineDoor", body, 0.95f, 0.8f, -1).transform;
		ia.gasolineDoor.localRotation = Quaternion.Euler(270, 0, 0);
		ia.gasolinePoint = Obj("GasolinePoint", body, 1.3f, 0.8f, -1).transform;
		ia.emergencyBlinkBtn = Handle("EmergencyLightBtn", body, 0, 0.9f, 0.6f);
		ia.emergencyBlinkBtn.GetComponent<InteractiveProp>().myMatActive = Mat("btn_on");
		// Hidden hot spots, shown only in help mode
		GameObject horn = Handle("Horn", body, -0.4f, 0.8f, 0.8f, false);
		horn.AddComponent<AudioSource>().clip = Clip("horn");
		GameObject mp3 = Handle("MP3Player", body, 0.3f, 0.8f, 0.6f, false);
		mp3.AddComponent<AudioSource>().clip = Clip("music", 30);
		ia.inactiveInteractiveObjects = new[] { horn, mp3 };
		// The door spawn point and the entrance trigger share one spot on the root, beside the
		// left front door. The trigger's box is 1.2 units.
		ia.doorSpawnPoint = Obj("DoorSpawnPoint", car, -1.6f, 0, 0.5f);
		ia.doorSpawnPoint.AddComponent<AudioSource>().clip = Clip("door");
		GameObject entrance = Obj("DriverDoorTrigger", car, -1.6f, 0, 0.5f);
		Box(entrance, 1.2f, true);
		entrance.AddComponent<CarEntrance>();
		game.interactive = ia;
		// The passenger starts hidden inside the car; City's mission takes it by the name
		// "Passenger".
		Mesh(Obj("Passenger", body, 0.4f, 0.5f, -0.4f), "passenger").gameObject.SetActive(false);

		CarLights2 l2 = body.AddComponent<CarLights2>();
		body.AddComponent<CarButtons>();
		// Headlights are built active, while all four blinkers are built inactive.
		l2.lights = new[] { Lamp("HeadlightL", body, -0.6f, 1.4f, "headlight"), Lamp("HeadlightR", body, 0.6f, 1.4f, "headlight") };
		l2.leftLights = new[] { Lamp("BlinkerLF", body, -0.8f, 1.4f, "blinker", false), Lamp("BlinkerLR", body, -0.8f, -1.4f, "blinker", false) };
		l2.rightLights = new[] { Lamp("BlinkerRF", body, 0.8f, 1.4f, "blinker", false), Lamp("BlinkerRR", body, 0.8f, -1.4f, "blinker", false) };
		l2.btnFrontLight = Btn("FrontLightBtn", canvas, "btn_light", body, "OnBtnFrontLight").GetComponent<Image>();
		l2.btnLeftBlink = Btn("LeftBlinkBtn", canvas, "btn_left", body, "OnBtnOnLeftLight").GetComponent<Image>();
		l2.btnRightBlink = Btn("RightBlinkBtn", canvas, "btn_right", body, "OnBtnOnRightLight").GetComponent<Image>();
		l2.btnColorFrontLightOn = Color.yellow;
		l2.btnColorFrontLightOff = Color.white;
		l2.btnColorLeftBlinkOn = Color.green;
		l2.btnColorLeftBlinkOff = Color.white;
		l2.blinkDelay = 1;

		Tinting tint = body.AddComponent<Tinting>();
		tint.price = 50;
		tint.insideWindowsRend = inside;
		tint.outsideWindowsRend = outside;
		tint.insideWindowsMatTintOn = Mat("tint_inside");
		tint.outsideWindowsMatTintOn = Mat("tint_outside");
		tint.insideWindowsMatTintOff = Mat("glass_inside");
		tint.outsideWindowsMatTintOff = Mat("glass_outside");

		Gasoline gas = body.AddComponent<Gasoline>();
		gas.price = 50;
		gas.gasoline = 100;
		gas.threshold = 20;
		// The fuel indicator is an image inside the FuelBar image.
		gas.indicator = Img("Indicator", Img("FuelBar", canvas, "fuel_bar").gameObject, "fuel_fill").transform;
		gas.level = Img("FuelLevel", canvas, "fuel_lamp");
		gas.level.gameObject.AddComponent<GuiDoScale>().scale = new Vector3(0.2f, 0.2f, 0);
		gas.normalLevelColor = Color.white;
		gas.lowLevelColor = Color.red;
		// The OK button gets two persistent listeners: OnBtnRefuel on the body, then
		// SetActive(false) on the dialog. CloseBtn only closes the dialog.
		gas.refuelWithCansDialog = Dialog("RefuelDialog", canvas, "Refuel with your cans? Watch a video", body, "OnBtnRefuel");
		Wire(Kid(gas.refuelWithCansDialog, "OkBtn"), gas.refuelWithCansDialog, "SetActive", false);
		Btn("CloseBtn", gas.refuelWithCansDialog, "btn_close", gas.refuelWithCansDialog, "SetActive", false);
		gas.helpWhenFuelEnded = Img("FuelHelp", canvas, "help_fuel_ended", false).gameObject;
		Btn("CansBtn", canvas, "btn_cans", body, "RefuelWithCans");

		GameObject needle = Obj("Speedometr", body, 0, 0.8f, 0.7f);
		needle.AddComponent<SpriteRenderer>().sprite = Build.Sprite("needle");
		needle.AddComponent<Speedometr>();

		// The older lights script on the root, with its own lamps and buttons
		CarLights l = car.AddComponent<CarLights>();
		l.delay = 1;
		l.lightOnMaterial = Mat("lamp_on");
		l.lightOnMaterialPovorot = Mat("lamp_blink");
		l.lightOffMaterial = Mat("lamp_off");
		l.backLeftLight = Lamp("BackLeftLamp", car, -0.7f, -1.5f);
		l.backRightLight = Lamp("BackRightLamp", car, 0.7f, -1.5f);
		l.frontLeftLight = Lamp("FrontLeftLamp", car, -0.7f, 1.5f);
		l.frontRightLight = Lamp("FrontRightLamp", car, 0.7f, 1.5f);
		l.rearLight = Lamp("RearLamp", car, 0.3f, -1.5f);
		l.stopLight = Lamp("StopLamp", car, -0.3f, -1.5f);
		l.frontLight = Lamp("FrontLamp", car, 0, 1.5f);
		l.spotlight1 = Obj("Spotlight1", car, -0.6f, 0.5f, 2);
		l.spotlight2 = Obj("Spotlight2", car, 0.6f, 0.5f, 2);
		l.spotlight1.SetActive(false);
		l.spotlight2.SetActive(false);
		l.horn = Clip("horn");
		l.btnLeftLight = Btn("LampLeftBtn", canvas, "btn_left", car, "OnLeftLight").GetComponent<Image>();
		l.btnRightLight = Btn("LampRightBtn", canvas, "btn_right", car, "OnRightLight").GetComponent<Image>();
		l.btnEmergencyLight = Btn("LampHazardBtn", canvas, "btn_hazard", car, "EmergencyLight").GetComponent<Image>();
		l.btnFrontLight = Btn("LampFrontBtn", canvas, "btn_light", car, "FrontLight").GetComponent<Image>();
		Btn("HornBtn", canvas, "btn_horn", car, "Horn");
		l.leftLightColor = l.rightLightColor = Color.green;
		l.emergencyLightColor = Color.red;
		l.frontLightColor = Color.yellow;
		l.alphaBtnOff = 0.5f;
		l.alphaBtnOn = 1;

		// The walking player, tagged PlayerFPS, with a 1-unit box at (-10, 0, -10).
		GameObject fps = Obj("PlayerFPS", null, -10, 0, -10);
		fps.tag = "PlayerFPS";
		Box(fps);
		GameObject cam = Obj("Camera", null, 0, 3, -10);
		// The MainCamera tag is what makes this Camera.main, the camera Game's touch command
		// moves.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		// The gas station: the car stops in StopZone, the walking player buys at MarketPlace
		GameObject st = Obj("GasStation", null, 20, 0, 0);
		GasStation gs = game.gasStation = st.AddComponent<GasStation>();
		gs.myLayerMask = 1 << Station;
		gs.stopPlace = Mesh(Obj("StopPlace", st), "stop_marker").transform;
		// A 3-unit trigger at the station's origin that reports a "Player" object with InPlace.
		Stop(st, "StopZone", 0, 0, "Player", "InPlace", 3);
		gs.pistol = Part("pistol", st, 2.5f, 0.6f, -0.8f, Station).transform;
		gs.softHose = Mesh(Obj("SoftHose", st, 2.5f, 0.3f, -0.5f), "hose").transform;
		gs.hardHose = Mesh(Obj("HardHose", st, 2, 0.6f, -0.8f), "hose").transform;
		gs.hardHose.gameObject.SetActive(false);
		// The tear-off pistol sits where the pistol is, but on the Handles layer and hidden.
		gs.tearOffPistol = Part("pistolTearOff", st, 2.5f, 0.6f, -0.8f, Handles).transform;
		gs.tearOffPistol.gameObject.SetActive(false);
		GameObject mp = Obj("MarketPlace", st, 3.5f, 0, 0);
		Box(mp, 2, true);
		MarketPlace market = mp.AddComponent<MarketPlace>();
		market.price = 50;
		market.curBuyBtnImage = Build.Sprite("btn_buy_gasoline");
		gs.marketPlace = mp.transform;
		gs.imgBuyGasoline = Build.Sprite("help_buy_gasoline");
		gs.imgOpenGasolineDoor = Build.Sprite("help_open_gasoline_door");
		return game;
	}

	static void City()
	{
		GameObject body;
		// Common's GameController sits on MAIN, which also holds the GUIController.
		GUIController gui = Common(false, out body).GetComponent<GUIController>();

		// The car service: the car stops at CarStop, the walking player goes to the Counter
		GameObject cs = Obj("CarService", null, 40, 0, 0);
		CarService svc = cs.AddComponent<CarService>();
		svc.myLayerMask = 1 << Station;
		Stop(cs, "CarStop", 0, 0, "Player", "InPlace", 3);
		// The car service has two triggers: the car ("Player") at CarStop and the walking player
		// ("PlayerFPS") at the Counter, each reported by its own method.
		Stop(cs, "Counter", 4, 3, "PlayerFPS", "PlayerFpsInPlace", 1.5f);
		svc.marketPlace = Mesh(Obj("MarketPlace", cs, 3, 0, 0), "service_sign").gameObject;
		svc.marketPlace.SetActive(false);
		Part("TV", cs, 4, 1.5f, 4.5f, Station);
		GameObject man = Mesh(Obj("Serviceman", cs, 5, 0, 4), "serviceman").gameObject;
		svc.anim = man.AddComponent<Animator>();
		man.AddComponent<CarServiceman>();

		// The police post: stops a tinted car; the walking player may bribe the policeman
		GameObject po = Obj("Police", null, 60, 0, 0);
		// The post's 3-unit trigger box.
		Box(po, 3, true);
		Police police = po.AddComponent<Police>();
		police.penaltyCost = 100;
		police.bribeCost = 50;
		police.policeMan = Mesh(Obj("Policeman", po, 3, 0, 2), "policeman").gameObject;
		Stop(po, "PolicemanPlace", 3, 2, "PlayerFPS", "PlayerFpsInPlace", 1.5f);
		police.marketPlace = Obj("MarketPlace", po, 3, 0, -2);
		// TintBtn sends TintingOff to the body, which holds Tinting.
		Btn("TintBtn", police.marketPlace, "btn_tint_off", body, "TintingOff");
		// The OK buttons that Common built without listeners are wired here to the police post.
		Wire(Kid(gui.penaltyDialog, "OkBtn"), po, "OnBtnPenaltyAccept");
		Wire(Kid(gui.bribeDialog, "OkBtn"), po, "OnBtnBribeAccept");
		GameObject lights = Obj("PoliceLights", null, 62, 2, -1);
		Blinker blinker = lights.AddComponent<Blinker>();
		blinker.redBlink = Mesh(Obj("Red", lights), "red_light").gameObject;
		blinker.blueBlink = Mesh(Obj("Blue", lights), "blue_light").gameObject;
		// Red starts shown and blue hidden, at a 0.5 s interval.
		blinker.blueBlink.SetActive(false);
		blinker.interval = 0.5f;

		// The passenger mission: honk in the stop zone
		GameObject mi = Obj("Mission1", null, 80, 0, 0);
		Mission1 m1 = mi.AddComponent<Mission1>();
		Stop(mi, "StopZone", 0, 0, "Player", "InPlace", 3);
		m1.passengerOut = Mesh(Obj("Passenger", mi, 2.5f, 0, 2.5f), "passenger").gameObject;
		// passengerIn is the hidden passenger that Common put inside the car body.
		m1.passengerIn = body.transform.FindChild("Passenger").gameObject;

		// Effects
		GameObject arrow = Obj("Arrow", null, 20, 2, 5);
		Mesh(arrow, "arrow");
		Arrows arrows = arrow.AddComponent<Arrows>();
		arrows.texture1 = Tex("arrow1");
		arrows.texture2 = Tex("arrow2");
		arrows.delay = 0.5f;
		GameObject lamp = Obj("BrokenLamp", null, -5, 3, 5);
		Mesh(Obj("Bulb", lamp), "lamp_on");
		Mesh(Obj("Glow", lamp), "glow");
		lamp.AddComponent<BrokenLamp>();
		GameObject mill = Obj("Windmill", null, 0, 5, 10);
		Mesh(mill, "windmill");
		Rotate rot = mill.AddComponent<Rotate>();
		rot.speed = 90;
		rot.direction = Vector3.forward;
		Mesh(Obj("Billboard", null, 5, 3, 10), "billboard").gameObject.AddComponent<EnablerDisabler1>();
		GameObject tunnel = Obj("Tunnel", null, 0, 0, -25);
		Box(tunnel, 3, true);
		// The tunnel trigger gets its roof and lamps as the objects to disable.
		tunnel.AddComponent<EnablerDisabler>().disableGO = new[] { Mesh(Obj("Roof", tunnel, 0, 3, 0), "roof").gameObject, Mesh(Obj("Lamps", tunnel, 0, 2.5f, 0), "lamp_on").gameObject };
		GameObject zone = Obj("SignZone", null, 0, 0, -35);
		Box(zone, 3, true);
		zone.AddComponent<Trigger>().controlledGO = Mesh(Obj("Sign", zone, 0, 2, 0), "sign").gameObject;
	}

	// A race level: the city's pieces plus the checkpoints of two levels, the chosen one shown.
	static void Race(int level)
	{
		GameObject body;
		// Races give 60 as the time to win.
		Common(true, out body).timeToWin = 60;
		GameObject cpc = Obj("CpController");
		CpController cp = cpc.AddComponent<CpController>();
		cp.indexCurrentLevel = level;
		cp.levels = new GameObject[2];
		for (int l = 0; l < 2; l++) {
			GameObject lv = Obj("Level" + (l + 1));
			Checkpoints cps = Obj("Checkpoints", lv).AddComponent<Checkpoints>();
			cps.checkpoints = new Checkpoint[3];
			for (int i = 1; i <= 3; i++) {
				// level 1 runs north from the start, level 2 west
				GameObject c = Obj("CP" + (l + 1) + "_" + i, cpc, l * -15 * i, 0, l == 0 ? 15 * i : 10);
				Box(c, 3, true);
				Mesh(c, "checkpoint");
				cps.checkpoints[i - 1] = c.AddComponent<Checkpoint>();
			}
			// Both level objects start hidden; indexCurrentLevel chooses which one the controller
			// uses.
			lv.SetActive(false);
			cp.levels[l] = lv;
		}
	}

	// A small collider on a layer, with a mesh.
	static GameObject Part(string name, GameObject parent, float x, float y, float z, int layer)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.layer = layer;
		// A 0.2-unit box, with a material named after the object.
		Box(go, 0.2f);
		Mesh(go, name);
		return go;
	}

	// A car handle for Interactive; tagged ones are highlighted by help mode, the others are
	// hidden hot spots listed in inactiveInteractiveObjects.
	static GameObject Handle(string name, GameObject parent, float x, float y, float z, bool tagged = true)
	{
		GameObject go = Part(name, parent, x, y, z, Handles);
		// Untagged handles have their renderer disabled.
		go.GetComponent<MeshRenderer>().enabled = tagged;
		go.AddComponent<InteractiveProp>();
		if (tagged)
			go.tag = "Interactive";
		return go;
	}

	static GameObject Lamp(string name, GameObject parent, float x, float z, string mat = "lamp_off", bool on = true)
	{
		// Each lamp sits 0.5 units up on its parent.
		GameObject go = Mesh(Obj(name, parent, x, 0.5f, z), mat).gameObject;
		go.SetActive(on);
		return go;
	}

	// A trigger that tells its parent when an object with the tag is in it.
	static void Stop(GameObject parent, string name, float x, float z, string tag, string method, float size)
	{
		GameObject go = Obj(name, parent, x, 0, z);
		Box(go, size, true);
		StopCollider s = go.AddComponent<StopCollider>();
		s.tag = tag;
		s.method = method;
	}

	// A hidden dialog with its text and an OK button.
	static GameObject Dialog(string name, GameObject canvas, string text, GameObject target = null, string method = null)
	{
		GameObject d = Ui(name, canvas, false);
		Label("Text", d, text);
		// method is null unless a target is given, so Build.Btn adds no listener; Common's penalty
		// and bribe OK buttons get theirs in City.
		Btn("OkBtn", d, "btn_ok", target, method);
		return d;
	}
}
