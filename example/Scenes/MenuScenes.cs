/*
 * Registers nine scene names with their builders; menu and menu2 build the same menu. Each scene
 * sets the names of the scenes it leads to: ads leads to logo1, the logos lead on to menu2, the
 * menu to levels, loading and garage, loading to city, and the level buttons to race1 and race2.
 * Local helpers make image buttons named after their sprites, full-screen dialogs tagged "Dialog"
 * whose last button closes them, and panels of buttons that pass integer arguments.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The menu scenes: ads bootstrap, logos, main menu, level select, loading screen and garage.
public static class MenuScenes
{
	public static void Register(Dictionary<string, System.Action> scenes)
	{
		scenes["ads"] = Ads;
		scenes["logo1"] = () => Logo(1);
		scenes["logo2"] = () => Logo(2);
		scenes["logo3"] = () => Logo(3);
		scenes["menu2"] = Menu;
		scenes["menu"] = Menu;
		scenes["levels"] = Levels;
		scenes["loading"] = Loading;
		scenes["garage"] = Garage;
	}

	// A button with its image named after it, and what its onClick sends to target.
	static GameObject Btn(string name, GameObject parent, GameObject target = null, string method = null, object argument = null)
	{
		// "FreeRide" gives the sprite "btn_freeride".
		return Build.Btn(name, parent, "btn_" + name.ToLower(), target, method, argument);
	}

	// A hidden dialog over the whole screen: while shown, only its buttons can be pressed. Its last
	// button closes it.
	static GameObject Dialog(string name, GameObject parent, params string[] buttons)
	{
		GameObject d = Build.Img(name, parent, "dialog", false).gameObject;
		// "Dialog" is the tag Game's click looks for to confine presses to the dialog's buttons.
		d.tag = "Dialog";
		foreach (string b in buttons)
			Btn(b, d);
		// buttons must not be empty. Its last button hides the dialog: in QuitDialog that is "No",
		// in DialogNoMoney "OK".
		Build.Wire(Build.Kid(d, buttons[buttons.Length - 1]), d, "SetActive", false);
		return d;
	}

	static void Ads()
	{
		AdsManager a = Build.Obj("AdsManager").AddComponent<AdsManager>();
		a.market = Market.GooglePlay;
		a.pubLink = "https://play.google.com/store/apps/developer?id=Example+Games";
		a.bundleVersion = "1.0";
		a.adcolonyAppId_GP = "acAppGP";
		a.adcolonyZone_GP = "acZoneGP";
		a.adcolonyZoneV4VC_GP = "acRewardGP";
		a.adcolonyAppId_Amazon = "acAppAmazon";
		a.adcolonyZone_Amazon = "acZoneAmazon";
		a.adcolonyZoneV4VC_Amazon = "acRewardAmazon";
		a.adcolonyAppId_AppStore = "acAppIOS";
		a.adcolonyZone_AppStore = "acZoneIOS";
		a.adcolonyZoneV4VC_AppStore = "acRewardIOS";
		a.unityadsGameId_GP = "1000001";
		a.unityadsZoneV4VC_GP = "rewardedVideoZone";
		a.unityadsGameId_AppStore = "1000002";
		a.unityadsZoneV4VC_AppStore = "rewardedVideoZone";
		a.adsInLoading = true;
		a.levelName = "logo1";
		// levelName sets logo1 as the scene after this one.
		a.autoLoadNextScene = true;
	}

	// Each logo scene shows one image and loads the next.
	static void Logo(int n)
	{
		GameObject logo = Build.Img("Logo", Build.Canvas(), "logo" + n).gameObject;
		// Each logo uses a different fader: the first two get a next scene and a delay, and the
		// third gets a transparent white colour, a delay and menu2.
		if (n == 1) {
			ScreenFader f = logo.AddComponent<ScreenFader>();
			f.nextLevelName = "logo2";
			f.showLogoDelay = 2;
		} else if (n == 2) {
			ScreenFader1 f = logo.AddComponent<ScreenFader1>();
			f.nextLevelName = "logo3";
			f.showLogoDelay = 2;
		} else {
			ScreenFader2 f = logo.AddComponent<ScreenFader2>();
			f.color = new Color(1, 1, 1, 0);
			f.delay = 1;
			f.nextLevelName = "menu2";
		}
	}

	static void Menu()
	{
		GameObject main = Build.MainObj();
		GameObject canvas = Build.Canvas();
		Build.Img("Background", canvas, "menu_bg");
		// Yes and TryOurGames are wired to MAIN next, and No closes the dialog.
		GameObject quit = Dialog("QuitDialog", canvas, "Yes", "TryOurGames", "No");
		quit.AddComponent<BringToTop>();
		Build.Wire(Build.Kid(quit, "Yes"), main, "ExitFromGame");
		Build.Wire(Build.Kid(quit, "TryOurGames"), main, "TryOurGames");
		foreach (string b in new[] { "Play", "FreeRide", "Garage", "More", "Rate", "Join", "Join2", "Exit" })
			Btn(b, canvas, main, "OnBtn" + b);
		Build.Kid(canvas, "Play").AddComponent<GuiDoScale>().scale = new Vector3(0.1f, 0.1f, 0);

		MainMenuController m = main.AddComponent<MainMenuController>();
		m.playLevel = "levels";
		// Free ride goes through the loading scene, which loads city.
		m.freeRideLevel = "loading";
		m.garageLevel = "garage";
		m.bundleIdentifier = "com.example.citycar";
		m.socialGroupLink = "https://www.facebook.com/examplegames";
		m.socialGroupLink2 = "https://vk.com/examplegames";
		m.quitGui = quit;
		main.AddComponent<AdsRunAtStart>().loc = Location.MainMenu;
		main.AddComponent<ExitByEscBtn>();

		GameObject controls = Build.Ui("Controls", canvas);
		ToggleControls tc = controls.AddComponent<ToggleControls>();
		// The control type, 0, 1 or 2, is passed to OnSelectControls on the Controls object.
		tc.toggleGSensor = Tgl("GSensor", controls, 0);
		tc.toggleArrows = Tgl("Arrows", controls, 1);
		tc.toggleWheel = Tgl("Wheel", controls, 2);
		Btn("OK", controls, controls, "OnBtnOkSelectedControls");

		// the slider runs between x = -200 and 200 (left limit > right limit)
		GameObject more = Build.Ui("MoreGames", canvas);
		GameObject slider = Build.Ui("Slider", more);
		MoreGamesGui mg = more.AddComponent<MoreGamesGui>();
		mg.moveSlider = true;
		mg.slider = slider.transform;
		mg.leftSliderLimit = 200;
		mg.rightSliderLimit = -200;
		mg.sliderSpeed = 100;
		// the last app has no identifier yet, and the fourth button no entry at all
		mg.buttons = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			mg.buttons[i] = Btn("App" + i, slider, more, "OnBtnApp", i);
			// Buttons sit at x = 0, 250, 500 and 750, each sending its own index to OnBtnApp.
			mg.buttons[i].transform.localPosition = new Vector3(i * 250, 0, 0);
		}
		mg.appBundleIdentifier = new[] { "com.example.parking", "com.example.drift", "" };

		GameObject glow = Build.Obj("Glow", null, 0, 1, 5);
		glow.AddComponent<SpriteRenderer>().sprite = Build.Sprite("glow");
		glow.AddComponent<FadeDisplay>();
	}

	// A toggle choosing a control type.
	static GameObject Tgl(string name, GameObject parent, int type)
	{
		GameObject t = Build.Ui(name, parent);
		t.AddComponent<Toggle>();
		return Build.Wire(t, parent, "OnSelectControls", type);
	}

	static void Levels()
	{
		GameObject main = Build.MainObj();
		GameObject canvas = Build.Canvas();
		SelectLevelController s = main.AddComponent<SelectLevelController>();
		s.selectLevelLbl = Build.Label("SelectLbl", canvas, "Select level").gameObject;
		s.loadingLbl = Build.Label("LoadingLbl", canvas, "Loading...", false).gameObject;
		LevelBtn("Level1", canvas, -200, "race1", "");
		// An empty openedBy leaves a level unlocked: Level1 is open, and Level2 is locked and
		// names race1 as its opening level.
		LevelBtn("Level2", canvas, 200, "race2", "race1");
	}

	static void LevelBtn(string name, GameObject parent, float x, string level, string openedBy)
	{
		GameObject b = Btn(name, parent);
		// The button sends OnBtnLevel to its own object, which gets the Level script and the
		// "LevelButton" tag next.
		Build.Wire(b, b, "OnBtnLevel");
		b.tag = "LevelButton";
		b.transform.localPosition = new Vector3(x, 50, 0);
		Level l = b.AddComponent<Level>();
		l.levelName = level;
		l.isLocked = openedBy != "";
		l.openingLevelName = openedBy;
		Build.Img("Lock", b, "lock");
	}

	static void Loading()
	{
		Build.Label("Loading", Build.Canvas(), "Loading...");
		GameObject loader = Build.Obj("Loader");
		LevelLoader l = loader.AddComponent<LevelLoader>();
		l.delay = 2;
		// Set not to read the level from the preferences and given "city" as the level name.
		l.readLevelFromPrefs = false;
		l.levelName = "city";
		loader.AddComponent<AdsRunAtStart>().loc = Location.Loading;
	}

	static void Garage()
	{
		GameObject main = Build.MainObj();
		GameObject canvas = Build.Canvas();
		GarageGUIController gui = main.AddComponent<GarageGUIController>();
		gui.moneyTxt = Build.Label("Money", canvas, "0");
		foreach (string b in new[] { "Prev", "Next", "Exit", "FreeCoins" })
			Btn(b, canvas, main, "OnBtn" + b);
		gui.selectBtn = Btn("Select", canvas, main, "OnBtnSelect");
		gui.selectLbl = Build.Label("Selected", canvas, "selected").gameObject;
		gui.priceLbl = Build.Label("Price", canvas).gameObject;
		gui.buyBtn = Btn("Buy", canvas, main, "OnBtnBuy");
		gui.lockIcon = Build.Img("Lock", canvas, "lock").gameObject;
		gui.dialogBuying = Dialog("DialogBuying", canvas, "Yes", "No");
		// Yes gets two listeners: PlayerBuyCar on MAIN, then closing the dialog. No closes it
		// through Dialog.
		Build.Wire(Build.Wire(Build.Kid(gui.dialogBuying, "Yes"), main, "PlayerBuyCar"), gui.dialogBuying, "SetActive", false);
		gui.dialogNoMoney = Dialog("DialogNoMoney", canvas, "OK");
		gui.dialogNoVideo = Dialog("DialogNoVideo", canvas, "OK");
		gui.dialogFreeCoins = Dialog("DialogFreeCoins", canvas, "Video", "Close");
		// Video first closes the dialog, then sends OnBtnShowRewardedVideo to MAIN; Close only
		// closes it.
		Build.Wire(Build.Wire(Build.Kid(gui.dialogFreeCoins, "Video"), gui.dialogFreeCoins, "SetActive", false), main, "OnBtnShowRewardedVideo");
		PlayerMoney pm = main.AddComponent<PlayerMoney>();
		pm.withSound = true;
		pm.preface = "$";
		AdsPeriodically ap = main.AddComponent<AdsPeriodically>();
		ap.loc = Location.Garage;
		ap.timeToShowAds = 30;

		// TuningController2's panels: a button per category of Cars.Tunable and one for the original
		// part, a cell per part (cell 0, which the script never shows, stands for the original), the colours
		TuningController2 t2 = Build.Obj("Tuning").AddComponent<TuningController2>();
		t2.isGarage = true;
		// The category arguments 0, 3, 5 and 7 are the categories Cars.Tunable defines.
		t2.categoriesPanel = Panel("Categories", canvas, t2, "OnBtnCategory", new[] { 0, 3, 5, 7 }, "Spoiler", "Stripes", "Height", "Rims").transform;
		Btn("Original", t2.categoriesPanel.gameObject, t2.gameObject, "OnBtnPart", -1);	// the chosen category's original part
		// Cell0 sends -1 and Cell1 sends 0, the index of each category's only tuning part.
		t2.partsPanel = Panel("Parts", canvas, t2, "OnBtnPart", new[] { -1, 0 }, "Cell0", "Cell1").transform;
		t2.colorPanel = Panel("Colors", canvas, t2, "OnBtnColor", new[] { 0, 1, 2 }, "Red", "Blue", "Green").transform;

		GameObject root = Build.Obj("Cars");
		GameObject[] cars = { Cars.Tunable("Car1", root), Cars.Tunable("Car2", root), Cars.Tunable("Car3", root) };
		// Car1 is unlocked and the others are locked, at 500 and 5000.
		int[] prices = { 0, 500, 5000 };
		for (int i = 0; i < 3; i++) {
			CarLocked l = cars[i].AddComponent<CarLocked>();
			l.carLocked = i > 0;
			l.carPrice = prices[i];
		}
		GarageController g = main.AddComponent<GarageController>();
		g.cars = cars;
		g.tuningCtrl2 = t2;

		GameObject cam = Build.Obj("Camera", null, 0, 0.5f, -1.4f);
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(20, 0, 0);
		cam.AddComponent<Camera>();
		MouseOrbitImproved orbit = cam.AddComponent<MouseOrbitImproved>();
		orbit.useTouch = true;
		orbit.target = cars[0].transform;
		orbit.pinchSpeed = 1;
		// The orbit starts 1.5 units from Car1, within the 1 to 3 limits.
		orbit.distance = 1.5f;
		orbit.minDistance = 1;
		orbit.maxDistance = 3;

		// the older tuning by car index: two bumpers for car 0 (one textured), one for car 1, a skirt for car 0
		GameObject old = Build.Ui("OldTuning", canvas);
		TuningController tc = Build.Obj("TuningCtrl").AddComponent<TuningController>();
		g.tuningCtrl = tc;
		tc.categories = new[] { "Bumpers", "Skirts", "Hoods", "Roofs", "Exhausts" };
		// The category names double as button labels, and button i sends category i.
		tc.categoriesPanel = Panel("Categories", old, tc, "OnBtnCategory", new[] { 0, 1, 2, 3, 4 }, tc.categories).transform;
		// Cell0 sends -1, and Cells 1 to 3 send part indices 0 to 2.
		tc.partsPanel = Panel("Parts", old, tc, "OnBtnPart", new[] { -1, 0, 1, 2 }, "Cell0", "Cell1", "Cell2", "Cell3").transform;
		tc.tuningPart = new[] {
			Def(0, 0, 0, Part("BumperSport", null)),
			Def(0, 1, 0, Part("BumperCarbon", "carbon")),
			Def(0, 2, 1, Part("BumperWide", null)),
			Def(1, 0, 0, Part("SkirtSport", null))
		};
	}

	// A panel of buttons, button i sending method with args[i] to the script's object.
	static GameObject Panel(string name, GameObject parent, MonoBehaviour script, string method, int[] args, params string[] buttons)
	{
		// args needs an entry for every button; button i is wired to method with args[i].
		GameObject p = Build.Ui(name, parent);
		for (int i = 0; i < buttons.Length; i++)
			Btn(buttons[i], p, script.gameObject, method, args[i]);
		return p;
	}

	static TuningDef Def(int category, int part, int car, Transform prefab)
	{
		// Each definition covers one car and one prefab, and the icon is named from the prefab:
		// "BumperCarbon" gives "icon_bumpercarbon".
		return new TuningDef { categoryIndex = category, partIndex = part, carIndex = new[] { car }, prefab = new[] { prefab }, icon = Build.Sprite("icon_" + prefab.name.ToLower()) };
	}

	// A part prefab with a mesh; a material without texture takes the car's.
	static Transform Part(string name, string texture)
	{
		GameObject p = Engine.Prefab(name);
		p.AddComponent<MeshFilter>();
		// The material takes the part's lowercase name; only the carbon part gets a texture.
		Material m = Build.Mat(name.ToLower());
		if (texture != null)
			m.mainTexture = Build.Tex(texture);
		p.AddComponent<MeshRenderer>().material = m;
		return p.transform;
	}
}
