/*
 * Drives the city scene through Game.Do text commands (touch, click, move, speed, wait, show) and
 * checks what "show" reports about car parts, getting in and out, lights, fuel, the gas station,
 * car service, police, passenger pickup, the speedometer and scenery effects. City saves the fuel
 * level before the city scene is loaded, then waits briefly so the scene's first frames run before
 * any check. D runs a semicolon-separated script one command at a time, so each command sees what
 * the earlier ones did. Has looks for each expected fragment as a substring of one "show" output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityTests
{
	/// <summary>
	/// Root of the player's car body; every car-part touch path is built from it.
	/// </summary>
	const string C = "PlayerCar/Car1";

	/// <summary>
	/// Splitting on ';' means no single command may contain a semicolon, and the space after each
	/// ';' is passed on to Game.Do unchanged.
	/// </summary>
	static void D(string cmds)
	{
		foreach (string c in cmds.Split(';'))
			Game.Do(c);
	}

	/// <summary>
	/// Internal so RaceTests can reach it through using static; it stops at the first fragment that
	/// is missing.
	/// </summary>
	internal static void Has(string path, params string[] parts)
	{
		// The whole description is one string, so a fragment such as "active True" matches
		// wherever it appears in it, not only on the named object itself.
		string s = Game.Do("show " + path);
		foreach (string p in parts)
			Assert.Contains(p, s);
	}

	// The city with a saved fuel level, reached from the first scene given.
	static void City(float gas = 100, string from = "city")
	{
		// The fuel key is written after the first scene starts and before the city loads, so it is
		// already set when the city reads it; "from" lets the ad tests start from the "ads" scene.
		Game.Start(from);
		PlayerPrefs.SetFloat("gasoline", gas);
		Engine.Load("city");
		Game.Do("wait 0.1");
	}

	/// <summary>
	/// Engine.Find returning null makes this throw, which fails the test rather than giving a null
	/// component.
	/// </summary>
	static T Get<T>(string path) where T : Component => Engine.Find(path).GetComponent<T>();

	/// <summary>
	/// Passes false; GarageTests.Money shows that true also starts the coin_bay sound.
	/// </summary>
	static void Coins(int n) => Get<PlayerMoney>("MAIN").AddMoney(n, false);

	[Fact]
	public void CarPartsToTouch()
	{
		City();
		// The 1.1 s waits let each door animation finish before its angle is read: open is a yaw
		// of 45, shut is 0.
		D($"touch {C}/Door_LF/HandleDoor_LF_Outside; wait 1.1");
		Has(C + "/Door_LF", "euler (270, 45, 0)");
		Has("Canvas/EnterExitBtn", "active True");
		D($"touch {C}/HandleDoor_LF_Inside");
		Has("PlayerCar/DoorSpawnPoint", "playing True");
		D("wait 1.1");
		Has(C + "/Door_LF", "euler (270, 0, 0)");
		// Six parts are touched in a row and checked after one 2 s wait, so every animation has
		// settled.
		D($"touch {C}/Door_RR/HandleDoor_RR_Outside; touch {C}/HandleWindows_LF; touch {C}/Trunk/HandleTrunk; touch {C}/Bonnet/HandleBonnet; touch {C}/GasolineDoor; touch {C}/MP3Player; wait 2");
		Has(C + "/Door_RR", "euler (270, 315, 0)");
		Has(C + "/Frame_LF/Window_LF", "position (-0.75, 0.9, 0.19)");
		Has(C + "/HandleWindows_LF", "material btn_on");
		Has(C + "/Trunk", "euler (300, 0, 0)");
		Has(C + "/Bonnet", "euler (310, 0, 0)");
		Has(C + "/GasolineDoor", "euler (270, 270, 0)");
		Has(C + "/MP3Player", "playing True");
		// A second touch stops the MP3 player; the emergency button lights the blinkers on both
		// sides of the car.
		D($"touch {C}/MP3Player; touch {C}/Horn; touch {C}/EmergencyLightBtn; wait 0.2");
		Has(C + "/MP3Player", "playing False");
		Has(C + "/Horn", "playing True");
		Has(C + "/EmergencyLightBtn", "material btn_on");
		Has(C + "/BlinkerLF", "active True");
		Has(C + "/BlinkerRR", "active True");
		// Help mode swaps touchable parts to the highlight material and shows the horn; the second
		// click restores each part's own material, keeps toggled buttons at btn_on and hides the
		// horn again.
		D("click Canvas/HelpModeBtn");
		Has(C + "/Trunk/HandleTrunk", "material highlight");
		Has(C + "/Horn", "material highlight");
		Assert.DoesNotContain("hidden", Game.Do($"show {C}/Horn"));
		D("click Canvas/HelpModeBtn");
		Has(C + "/Trunk/HandleTrunk", "material HandleTrunk");
		Has(C + "/HandleWindows_LF", "material btn_on");
		Has(C + "/Horn", ", hidden");
	}

	[Fact]
	public void InTheCarLowTouchesAreIgnored()
	{
		City();
		// Opens the door, stands beside it and gets in, so the touches below are made from inside
		// the car.
		D($"touch {C}/Door_LF/HandleDoor_LF_Outside; wait 1.1; move PlayerFPS -1.6 0 0.5; click Canvas/EnterExitBtn");
		// Screen y 320 is ignored and y 330 opens the trunk, so the cut-off for touches from the
		// seat lies between the two.
		D($"touch {C}/Trunk/HandleTrunk 960 320; wait 1.1");
		Has(C + "/Trunk", "euler (0, 0, 0)");
		D($"touch {C}/Trunk/HandleTrunk 960 330; wait 1.1");
		Has(C + "/Trunk", "euler (300, 0, 0)");
	}

	[Fact]
	public void GettingInAndOut()
	{
		City();
		D("move PlayerFPS -1.6 0 0.5");
		// Standing by a closed door, the enter button cannot be pressed.
		Assert.Contains("cannot be pressed", Game.Do("click Canvas/EnterExitBtn"));
		// After the door is opened, the button appears only while the player is near the car:
		// walking off to (-10, 0, -10) hides it again.
		D($"move PlayerFPS -10 0 -10; touch {C}/Door_LF/HandleDoor_LF_Outside; wait 1.1; move PlayerFPS -1.6 0 0.5; move PlayerFPS -10 0 -10");
		Has("Canvas/EnterExitBtn", "active False");
		D("move PlayerFPS -1.6 0 0.5");
		Has("Canvas/EnterExitBtn", "active True");
		D("click Canvas/EnterExitBtn");
		Has("PlayerFPS", "active False");
		// Leaving the car at (5, 0, 5) puts the player at (3.4, 0, 5.5), the same (-1.6, 0, 0.5)
		// offset from the car that was used to stand by the door.
		D("move PlayerCar 5 0 5; click Canvas/EnterExitBtn");
		Has("PlayerFPS", "active True", "position (3.4, 0, 5.5)");
	}

	[Fact]
	public void CarLights()
	{
		City();
		// Headlights start on, with the button tinted yellow; a click turns both off and the
		// button white.
		Has(C + "/HeadlightL", "active True");
		Has("Canvas/FrontLightBtn", "colour (1, 0.92, 0.02, 1)");
		D($"click Canvas/FrontLightBtn");
		Has(C + "/HeadlightL", "active False");
		Has("Canvas/FrontLightBtn", "colour (1, 1, 1, 1)");
		// A blinker is lit at 0.2 s and dark again by 0.7 s, and its button switches green and
		// white in step with it.
		D($"click Canvas/LeftBlinkBtn; wait 0.2");
		Has(C + "/BlinkerLR", "active True");
		Has("Canvas/LeftBlinkBtn", "colour (0, 1, 0, 1)");
		D("wait 0.5");
		Has(C + "/BlinkerLR", "active False");
		Has("Canvas/LeftBlinkBtn", "colour (1, 1, 1, 1)");
		// Right blink replaces left blink instead of adding to it.
		D($"click Canvas/RightBlinkBtn; wait 0.2");
		Has(C + "/BlinkerRF", "active True");
		Has(C + "/BlinkerLF", "active False");
		// the older CarLights on the car root
		D("click Canvas/LampLeftBtn; wait 0.7");
		Has("PlayerCar/FrontLeftLamp", "material lamp_blink");
		Has("Canvas/LampLeftBtn", "colour (0, 1, 0, 1)");
		D("click Canvas/LampHazardBtn; wait 0.7");
		Has("PlayerCar/FrontRightLamp", "material lamp_blink");
		Has("Canvas/LampHazardBtn", "colour (1, 0, 0, 1)");
		D("click Canvas/LampFrontBtn; click Canvas/HornBtn");
		Has("PlayerCar/FrontLamp", "material lamp_on");
		// The trailing comma means Spotlight1 is listed without "(hidden)".
		Has("PlayerCar", "Spotlight1,", "playing True");
		// the car physics: backwards lights the reverse lamp, slowing down the brake lamp
		D("speed PlayerCar 0 0 -6");
		Has("PlayerCar/RearLamp", "material lamp_on");
		Has("PlayerCar/StopLamp", "material lamp_off");
		// A drop from 6 to 3 makes Vehicle.Update see a magnitude below last frame's and send
		// StopMove(true).
		D("speed PlayerCar 0 0 -3");
		Has("PlayerCar/StopLamp", "material lamp_on");
		// Once a frame sees the speed unchanged at 3, StopMove(false) is sent; moving forward then
		// makes the dot product with transform.forward positive, so RearMove(false) too.
		D("wait 0.1; speed PlayerCar 0 0 3");
		Has("PlayerCar/StopLamp", "material lamp_off");
		Has("PlayerCar/RearLamp", "material lamp_off");
	}

	[Fact]
	public void BlinkerButtonsToggle()
	{
		City();
		// Two clicks on the same blinker button turn it off again.
		D($"click Canvas/LeftBlinkBtn; click Canvas/LeftBlinkBtn; wait 0.2");
		Has(C + "/BlinkerLF", "active False");
		Has("Canvas/LeftBlinkBtn", "colour (1, 1, 1, 1)");
		// Choosing a side while the emergency lights are on cancels the emergency mode and blinks
		// only that side.
		D($"touch {C}/EmergencyLightBtn; click Canvas/RightBlinkBtn; wait 0.2");
		Has(C + "/EmergencyLightBtn", "material EmergencyLightBtn");
		Has(C + "/BlinkerRF", "active True");
		Has(C + "/BlinkerLF", "active False");
	}

	[Fact]
	public void Fuel()
	{
		City();
		Vector3 s = Engine.Find("Canvas/FuelLevel").transform.localScale;
		// Clicking the cans with a full tank opens no dialog, and 30 s of idling burns about 1.5
		// of fuel, from 100 to about 98.5, which the bar shows as a scale of about 0.985.
		D($"click Canvas/CansBtn; wait 30.1");
		Has("Canvas/RefuelDialog", "active False");
		Has("Canvas/FuelLevel", "colour (1, 1, 1, 1)");
		Assert.Equal(s, Engine.Find("Canvas/FuelLevel").transform.localScale);
		Assert.InRange(PlayerPrefs.GetFloat("gasoline"), 98.4f, 98.6f);
		Assert.InRange(Engine.Find("Canvas/FuelBar/Indicator").transform.localScale.x, 0.98f, 0.99f);
		// The bar scale is fuel/100: 19 gives 0.19, and at that level the gauge turns red.
		City(19);
		Has("Canvas/FuelBar/Indicator", "scale (0.19, 1, 1)");
		Has("Canvas/FuelLevel", "colour (1, 0, 0, 1)");
		s = Engine.Find("Canvas/FuelLevel").transform.localScale;
		// While low, the gauge grows over time, and the cans button now opens the refuel dialog.
		D($"wait 0.5; click Canvas/CansBtn");
		Assert.True(Engine.Find("Canvas/FuelLevel").transform.localScale.x > s.x);
		Has("Canvas/RefuelDialog", "active True");
	}

	[Fact]
	public void FuelRulesAndRewardedVideos()
	{
		// With an empty tank a help hint shows and the car does not move at all despite being
		// given a speed.
		City(0, "ads");
		Has("Canvas/FuelHelp", "active True");
		D("speed PlayerCar 0 0 5; wait 1");
		Has("PlayerCar", "position (0, 0, 0)");
		// With no video ready, both the refuel OK and the TV fail, each leaving one "No video now"
		// message, hence the count of 2.
		D("click Canvas/CansBtn; click Canvas/RefuelDialog/OkBtn; move PlayerCar 40 0 0; touch CarService/TV");
		Has("Canvas/RefuelDialog", "active False");
		int n = 0;
		foreach (Transform t in Engine.Find("Canvas").transform)
			if (t.GetComponent<Text>()?.text == "No video now, check the internet connection")
				n++;
		Assert.Equal(2, n);
		// Once AdColony has a reward ready, the TV pays $1000 and refuelling frees the car and
		// gives it about 20 fuel.
		AdColony.v4vcReady = true;
		D("touch CarService/TV; click Canvas/CansBtn; click Canvas/RefuelDialog/OkBtn");
		Has("Canvas/MoneyTxt", "\"$1000\"");
		Assert.False(Get<Rigidbody>("PlayerCar").isKinematic);
		Assert.InRange(PlayerPrefs.GetFloat("gasoline"), 19.9f, 20);
	}

	[Fact]
	public void GasStation()
	{
		City(30);
		// Stopping near the pump snaps the car to (20, 0, 0); with the fuel door open, touching
		// the pump's pistol moves it onto the car.
		D($"move PlayerCar 20 0 0.3; touch {C}/GasolineDoor; wait 0.6; touch GasStation/pistol");
		Has("PlayerCar", "position (20, 0, 0)");
		Has(C + "/GasolinePoint", "children: pistol");
		// While the pistol is in the car, the stop marker and soft hose are hidden and the hard
		// hose is shown.
		Has("GasStation", "StopPlace (hidden)", "SoftHose (hidden), HardHose,");
		D("wait 0.1; move PlayerFPS 23.5 0 0");
		Has("Canvas/BuyBtn", "active True", "image btn_buy_gasoline");
		// Filling from 30 to 100 costs $50.
		Coins(1000);
		D("click Canvas/BuyBtn");
		Has("Canvas/MoneyTxt", "\"$950\"");
		Assert.Equal(100, PlayerPrefs.GetFloat("gasoline"));
		// Putting the pistol back brings the soft hose back and shows the station's market place.
		D($"touch {C}/GasolinePoint/pistol");
		Has("GasStation", "SoftHose, HardHose (hidden)", "MarketPlace, pistol");
	}

	[Fact]
	public void RefuellingSteps()
	{
		City(30);
		// Taking the pistol with the fuel door shut only shows the open-door hint, and the pistol
		// stays on the pump.
		D("move PlayerCar 20 0 0.3; touch GasStation/pistol");
		Has("Canvas/HelpImage", "active True", "image help_open_gasoline_door");
		Has("GasStation/pistol", "position (22.5, 0.6, -0.8)");
		D($"touch {C}/GasolineDoor; wait 0.6; touch GasStation/pistol; touch {C}/GasolineDoor; wait 0.6; touch {C}/GasolinePoint/pistol");
		Has(C + "/GasolineDoor", "euler (270, 270, 0)");
		Has("Canvas/HelpImage", "image help_buy_gasoline");
		// With $0 the purchase is refused with a floating message and the buy button stays up.
		D("move PlayerFPS 23.5 0 0; click Canvas/BuyBtn");
		Has("Canvas/FloatingMessage(Clone)", "no money !!!");
		Has("Canvas/MoneyTxt", "\"$0\"");
		Has("Canvas/BuyBtn", "active True");
		// The car kept burning fuel while parked, so it is below 30.
		Assert.True(Get<Gasoline>(C).gasoline < 30);
		// Driving away with the pistol in tears it off: the car holds a pistolTearOff and the
		// pump's pistol is hidden.
		D("move PlayerCar 0 0 0");
		Has(C + "/GasolinePoint", "children: pistolTearOff");
		Has("GasStation/pistol", "active False");
		// Touching the torn-off pistol puts it back on the pump and restores the hoses.
		D($"touch {C}/GasolinePoint/pistolTearOff");
		Has("GasStation", "SoftHose, HardHose (hidden)", "pistolTearOff (hidden)");
		Has("GasStation/pistol", "active True", "position (22.5, 0.6, -0.8)");
	}

	[Fact]
	public void CarService()
	{
		City();
		// Parking at the service shows its market place; walking up opens the service menu and
		// sets the serviceman's StartAngry flag.
		D("move PlayerCar 40 0 0");
		Has("CarService/MarketPlace", "active True");
		D("move PlayerFPS 44 0 3");
		Has("Canvas/CarServiceGui", "active True");
		Has("CarService/Serviceman", "StartAngry True");
		Coins(1000);
		// Repair costs $100 and starts Vehicle.Bounce: after 0.2 s the lift is 0.2·sin(0.4π) ≈
		// 0.19, above the 0.1 checked.
		D("click Canvas/CarServiceGui/RepairBtn; wait 0.2");
		Has("Canvas/MoneyTxt", "\"$900\"");
		Assert.True(Engine.Find("PlayerCar").transform.position.y > 0.1f);
		// By 0.7 s the bounce is over and sin(π) = 0, so the car is back at y = 0; walking away
		// closes the menu and clears StartAngry.
		D("wait 0.5; move PlayerFPS 0 0 -10");
		Has("PlayerCar", "position (40, 0, 0)");
		Has("Canvas/CarServiceGui", "active False");
		Has("CarService/Serviceman", "StartAngry False");
		D("move PlayerCar 0 0 0");
		Has("CarService/MarketPlace", "active False");
	}

	[Fact]
	public void RepairAndTintRefusedWithoutMoney()
	{
		City();
		// Without money neither the repair nor the tint does anything: no bounce, no tint and no
		// saved key.
		D("move PlayerFPS 44 0 3; click Canvas/CarServiceGui/RepairBtn; wait 0.2; click Police/MarketPlace/TintBtn");
		Has("PlayerCar", "position (0, 0, 0)");
		Has("Canvas/MoneyTxt", "\"$0\"");
		Has(C + "/Frame_LF/Window_LF", "material tint_outside");
		Assert.False(PlayerPrefs.HasKey("tinting"));
	}

	[Fact]
	public void PoliceAndTint()
	{
		City();
		// At 20 units/s the car would reach x = 60 in 3 s; the police stop it between 57 and 59
		// and show the penalty.
		D("speed PlayerCar 20 0 0; wait 3");
		Has("Canvas/PenaltyDialog", "active True");
		Assert.InRange(Engine.Find("PlayerCar").transform.position.x, 57, 59);
		Coins(1000);
		// The fine costs $100.
		D("click Canvas/PenaltyDialog/OkBtn");
		Has("Canvas/PenaltyDialog", "active False");
		Has("Canvas/MoneyTxt", "\"$900\"");
		// Tinting costs $50; once the car has passed, the policeman and market place are hidden.
		D("click Police/MarketPlace/TintBtn; move PlayerCar 70 0 0");
		Has("Police", "Policeman (hidden)", "MarketPlace (hidden)");
		Has(C + "/Frame_LF/Window_LF", "material glass_outside");
		Has(C + "/Frame_LF/Window_LF/Inside", "material glass_inside");
		Has("Canvas/MoneyTxt", "\"$850\"");
		// After a reload the tint is kept and the police no longer stop the car, so it passes x =
		// 65.
		Engine.Load("city");
		D("wait 0.1; speed PlayerCar 20 0 0; wait 3.5");
		Has(C + "/Frame_LF/Window_LF", "material glass_outside");
		Has("Canvas/PenaltyDialog", "active False");
		Assert.True(Engine.Find("PlayerCar").transform.position.x > 65);
	}

	[Fact]
	public void PoliceBribeAndPenalty()
	{
		City();
		// Walking up to the stopped car at (63, 0, 2) offers a bribe; at (66, 0, 6) the penalty is
		// offered instead.
		D("speed PlayerCar 20 0 0; wait 3; move PlayerFPS 63 0 2");
		Has("Canvas/BribeDialog", "active True");
		Has("Canvas/PenaltyDialog", "active False");
		D("move PlayerFPS 66 0 6");
		Has("Canvas/BribeDialog", "active False");
		Has("Canvas/PenaltyDialog", "active True");
		D("move PlayerCar 70 0 0");
		Has("Police/Policeman", "active True");
		Coins(1000);
		// The bribe costs $50 and closes its dialog.
		D("move PlayerFPS 63 0 2; click Canvas/BribeDialog/OkBtn");
		Has("Canvas/MoneyTxt", "\"$950\"");
		Has("Canvas/BribeDialog", "active False");
	}

	[Fact]
	public void Passenger()
	{
		City();
		// The horn and a stop in the mission zone bring up the mission; a second horn takes the
		// passenger in, hides the mission and plays the door sound.
		D($"touch {C}/Horn; wait 1.1; move PlayerCar 80 0 0.5");
		Has("Mission1", "active True", "StopZone, Passenger");
		D($"touch {C}/Horn");
		Has("Mission1", "active False");
		Has(C + "/Passenger", "active True");
		Has("PlayerCar/DoorSpawnPoint", "playing True");
	}

	[Fact]
	public void Speedometer()
	{
		City();
		// Each reading is taken after a short wait so the needle has been updated for the new
		// speed; the third speed is purely vertical.
		D("speed PlayerCar 0 0 10; wait 0.2");
		Has(C + "/Speedometr", "euler (0, 0, 25.2)");
		D("speed PlayerCar 30 0 0; wait 0.2");
		Has(C + "/Speedometr", "euler (0, 0, 255.6)");
		D("speed PlayerCar 0 5 0; wait 0.2");
		Has(C + "/Speedometr", "euler (0, 0, 90)");
	}

	[Fact]
	public void Effects()
	{
		City(100, "ads");
		// The arrow swaps its texture and the police lights alternate red and blue on half-second
		// steps.
		D("wait 0.6");
		Has("Arrow", "texture arrow2");
		D("wait 0.5");
		Has("Arrow", "texture arrow1");
		Has("PoliceLights", "Red (hidden), Blue");
		D("wait 0.5");
		Has("PoliceLights", "Red, Blue (hidden)");
		bool on = false, off = false;
		// 170 frames of 1/30 s, about 5.7 s, within which the broken lamp's bulb must be seen both
		// lit and dark.
		for (int i = 0; i < 170; i++) {
			Engine.Frame(1 / 30f);
			if (Engine.Find("BrokenLamp/Bulb").activeSelf) on = true; else off = true;
		}
		Assert.True(on && off);
		Quaternion r = Engine.Find("Windmill").transform.rotation;
		D("wait 0.5");
		Assert.NotEqual(r, Engine.Find("Windmill").transform.rotation);
		Assert.True(Get<EnablerDisabler1>("Billboard").enabled);
		// With the camera moved away the windmill stops turning and the billboard's
		// EnablerDisabler1 is disabled.
		D("move Camera 100 0 0");
		r = Engine.Find("Windmill").transform.rotation;
		D("wait 0.5");
		Assert.Equal(r, Engine.Find("Windmill").transform.rotation);
		Assert.False(Get<EnablerDisabler1>("Billboard").enabled);
		// Driving into the tunnel hides its roof and lamps; the sign shows only while the player
		// stands at z = -35, not at -45.
		D("move PlayerCar 0 0 -25");
		Has("Tunnel", "Roof (hidden), Lamps (hidden)");
		Has("SignZone/Sign", "active False");
		D("move PlayerFPS 0 0 -35");
		Has("SignZone/Sign", "active True");
		D("move PlayerFPS 0 0 -45");
		Has("SignZone/Sign", "active False");
		// The TV's message rises and fades to about half alpha in 0.5 s, and is destroyed within
		// 2.1 s.
		D("move PlayerCar 40 0 0; move PlayerFPS 44 0 3; touch CarService/TV");
		RectTransform m = Get<RectTransform>("Canvas/FloatingMessage(Clone)");
		float y = m.localPosition.y;
		D("wait 0.5");
		Assert.True(m.localPosition.y > y);
		Assert.InRange(m.GetComponent<Text>().color.a, 0.4f, 0.6f);
		D("wait 1.6");
		Assert.Null(Engine.Find("Canvas/FloatingMessage(Clone)"));
	}
}
