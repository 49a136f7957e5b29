/*
 * Exercises the garage: browsing and buying cars, the checked money save, part tuning and how it
 * carries over to the city, per-car bumpers and skirts, and the orbit camera. F, On, Txt and Mat
 * look objects up by scene path; a missing object or component throws and fails the test. Game's
 * members are imported statically, so Start and Do are Game.Start and Game.Do.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class GarageTests
{
	static GameObject F(string p) => Engine.Find(p);
	static bool On(string p) => F(p).activeSelf;
	static string Txt(string p) => F(p).GetComponent<Text>().text;
	static Material Mat(string p) => F(p).GetComponent<Renderer>().material;

	[Fact]
	public void GarageCars()
	{
		Start("menu");
		Do("click Canvas/Garage");
		// The selected car is already owned, so Buy cannot be pressed.
		Assert.Contains("Canvas/Buy cannot be pressed", Do("click Canvas/Buy"));
		Assert.True(On("Canvas/Selected"));
		// Prev wraps from the first car to Car3, and Next returns to Car1.
		Do("click Canvas/Prev");
		Assert.True(On("Cars/Car3"));
		Do("click Canvas/Next");
		Assert.True(On("Cars/Car1"));
		Do("click Canvas/Next");
		Assert.False(On("Cars/Car1"));
		Assert.Equal("price : 500", Txt("Canvas/Price"));
		// Car2 is locked at 500: Buy is shown and Select is hidden and cannot be pressed.
		Assert.True(On("Canvas/Lock") && On("Canvas/Buy") && !On("Canvas/Select"));
		Assert.Contains("Canvas/Select cannot be pressed", Do("click Canvas/Select"));
		Do("click Canvas/Buy");
		Assert.True(On("Canvas/DialogNoMoney"));
		Do("click Canvas/DialogNoMoney/OK");
		F("MAIN").GetComponent<PlayerMoney>().AddMoney(1000, false);
		// Answering No leaves the $1000 untouched; while the buying dialog is open Next cannot be
		// pressed.
		Do("click Canvas/Buy");
		Do("click Canvas/DialogBuying/No");
		Assert.Equal("$1000", Txt("Canvas/Money"));
		Do("click Canvas/Buy");
		Assert.Contains("Canvas/Next cannot be pressed", Do("click Canvas/Next"));
		Do("click Canvas/DialogBuying/Yes");
		Assert.False(On("Canvas/DialogBuying"));
		Assert.Equal("$500", Txt("Canvas/Money"));
		Assert.True(!On("Canvas/Lock") && On("Canvas/Select"));
		Do("click Canvas/Select");
		Assert.True(On("Canvas/Selected") && !On("Canvas/Select"));
		// After a reload the bought car stays selected and unlocked.
		Engine.Load("garage");
		Do("wait 0.1");
		Assert.True(On("Cars/Car2") && On("Canvas/Selected") && !On("Canvas/Lock"));
		// The chosen colour is saved and applied again after leaving with escape and coming back.
		Do("click Canvas/Colors/Green");
		Assert.Contains("Loaded scene menu2", Do("key escape"));
		Do("click Canvas/Garage");
		Do("wait 0.1");
		Assert.Equal(Color.green, Mat("Cars/Car2").color);
	}

	[Fact]
	public void Money()
	{
		Start("garage");
		Text t = F("Canvas/Money").GetComponent<Text>();
		Color c = t.color;
		// Adding money flashes the text red at half alpha; by 1.1 s it is back to its original
		// colour.
		F("MAIN").GetComponent<PlayerMoney>().AddMoney(1000, false);
		Assert.Equal("$1000", t.text);
		Assert.Equal(new Color(1, 0, 0, 0.5f), t.color);
		Do("wait 1.1");
		Assert.Equal(c, t.color);
		F("MAIN").GetComponent<PlayerMoney>().AddMoney(5, true);
		Assert.Contains("coin_bay, playing True", Do("show MAIN"));
	}

	[Fact]
	public void SavedMoneyNeedsItsCheck()
	{
		Start("garage");
		// Saved money is accepted only when moneyVerify equals Utilities.Md5Sum of the amount as
		// text, here "700".
		PlayerPrefs.SetInt("money", 700);
		PlayerPrefs.SetString("moneyVerify", Utilities.Md5Sum("700"));
		Engine.Load("garage");
		Do("wait 0.1");
		Assert.Equal("$700", Txt("Canvas/Money"));
		// A wrong check shows $0 and also resets the saved money to 0.
		PlayerPrefs.SetString("moneyVerify", "bad");
		Engine.Load("garage");
		Do("wait 0.1");
		Assert.Equal("$0", Txt("Canvas/Money"));
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void Tuning()
	{
		Start("garage");
		Do("wait 0.1");
		Do("click Canvas/Categories/Spoiler");
		Assert.Equal("icon_spoiler", F("Canvas/Parts/Cell1").GetComponent<Image>().sprite.name);
		Assert.True(On("Canvas/Parts/Cell1"));
		// Choosing the sport spoiler hides the stock one, and the clone's Wing shares the car's
		// material, so the blue paint reaches it.
		Do("click Canvas/Parts/Cell1");
		Assert.False(On("Cars/Car1/Spoiler"));
		Assert.Same(Mat("Cars/Car1"), Mat("Cars/Car1/SpoilerSport(Clone)/Wing"));
		Do("click Canvas/Colors/Blue");
		Assert.Equal(Color.blue, Mat("Cars/Car1").color);
		foreach (string c in new[] { "Stripes", "Height", "Rims" }) {
			Do("click Canvas/Categories/" + c);
			Do("click Canvas/Parts/Cell1");
		}
		// Checks every tuning choice: blue spoiler, striped hood, chrome rims, the wheel at a
		// local height of 0.2 and the car at 0.1.
		void Tuned(string car)
		{
			Assert.Equal(Color.blue, Mat(car + "/SpoilerSport(Clone)").color);
			Assert.Equal("stripes", Mat(car + "/Hood").mainTexture.name);
			Assert.Equal("chrome", Mat(car + "/Rims").name);
			Assert.Equal(0.2f, F(car + "/Wheel0").transform.localPosition.y, 3);
			Assert.Equal(0.1f, F(car).transform.localPosition.y, 3);
		}
		Tuned("Cars/Car1");
		// The tuning survives leaving the garage, a reload and loading the city, where the car's
		// Vehicle holds exactly one deform mesh, the Wing.
		Assert.Contains("Loaded scene menu2", Do("click Canvas/Exit"));
		Engine.Load("garage");
		Do("wait 0.1");
		Tuned("Cars/Car1");
		Engine.Load("city");
		Do("wait 0.1");
		Tuned("PlayerCar/Car1");
		Assert.Equal("Wing", Assert.Single(F("PlayerCar").GetComponent<Vehicle>().deformMeshes).name);
	}

	[Fact]
	public void TuningCategoriesRules()
	{
		Start("garage");
		Do("wait 0.1");
		CarParts parts = F("Cars/Car1").GetComponent<CarParts>();
		// With categoryIndex set to 4, the first low-ride part is listed in the Height category.
		parts.lowRides[0].categoryIndex = 4;
		Do("click Canvas/Categories/Height");
		Assert.Equal("icon_low", F("Canvas/Parts/Cell1").GetComponent<Image>().sprite.name);
		Do("click Canvas/Categories/Spoiler");
		Do("click Canvas/Parts/Cell1");
		// A part with its own material is painted as well.
		Material own = new Material();
		F("Cars/Car1/SpoilerSport(Clone)/Wing").GetComponent<Renderer>().material = own;
		Do("click Canvas/Colors/Green");
		Assert.Equal(Color.green, own.color);
		// Original puts the stock spoiler back and removes the clone.
		Do("click Canvas/Categories/Original");
		Assert.True(On("Cars/Car1/Spoiler"));
		Assert.Null(F("Cars/Car1/SpoilerSport(Clone)"));
	}

	[Fact]
	public void SamePartOnTheNextCar()
	{
		Start("garage");
		// With Car1Open set, the same spoiler cell on the next car also replaces that car's stock
		// spoiler.
		PlayerPrefs.SetInt("Car1Open", 1);
		Do("wait 0.1");
		Do("click Canvas/Categories/Spoiler");
		Do("click Canvas/Parts/Cell1");
		Do("click Canvas/Next");
		Do("click Canvas/Categories/Spoiler");
		Do("click Canvas/Parts/Cell1");
		Assert.False(On("Cars/Car2/Spoiler"));
		Assert.NotNull(F("Cars/Car2/SpoilerSport(Clone)"));
	}

	[Fact]
	public void TuningByCar()
	{
		Start("garage");
		Do("wait 0.1");
		Do("click Canvas/OldTuning/Categories/Bumpers");
		// Car1 lists three bumpers and hides Cell3; choosing another bumper replaces the previous
		// one.
		Assert.Contains("Cell0, Cell1, Cell2, Cell3 (hidden)", Do("show Canvas/OldTuning/Parts"));
		Do("click Canvas/OldTuning/Parts/Cell1");
		Assert.Equal("paint", Mat("BumperSport(Clone)").name);
		Do("click Canvas/OldTuning/Categories/Skirts");
		Do("click Canvas/OldTuning/Parts/Cell1");
		Assert.NotNull(F("SkirtSport(Clone)"));
		Do("click Canvas/OldTuning/Categories/Bumpers");
		Do("click Canvas/OldTuning/Parts/Cell2");
		Assert.Null(F("BumperSport(Clone)"));
		Assert.Equal("carbon", Mat("BumperCarbon(Clone)").mainTexture.name);
		Do("click Canvas/Next");
		Do("click Canvas/OldTuning/Categories/Bumpers");
		// Car2 offers Cell0 and Cell3 only, and its wide bumper shares the car's material.
		Assert.Contains("Cell0, Cell1 (hidden), Cell2 (hidden), Cell3", Do("show Canvas/OldTuning/Parts"));
		Do("click Canvas/OldTuning/Parts/Cell3");
		Assert.Same(Mat("Cars/Car2"), Mat("BumperWide(Clone)"));
	}

	[Fact]
	public void GarageCamera()
	{
		Start("garage");
		Transform cam = F("Camera").transform;
		// After 1 s of automatic turning the yaw is 10 to 12; a 10-pixel drag adds about 35.2
		// degrees.
		Do("wait 1");
		float yaw = cam.eulerAngles.y;
		Assert.InRange(yaw, 10, 12);
		Do("drag 10 0");
		float d = cam.eulerAngles.y;
		Assert.InRange(d - yaw, 35, 35.4f);
		// After a drag the camera holds still for 4.8 s and starts turning again by 5.2 s.
		Do("wait 4.8");
		Assert.Equal(d, cam.eulerAngles.y);
		Do("wait 0.4");
		Assert.True(cam.eulerAngles.y > d + 1);
		// Pitch is clamped to 10 and 80 whichever way the drag overshoots.
		Do("drag 0 100");
		Assert.Equal(10, cam.eulerAngles.x, 1);
		Do("drag 0 -200");
		Assert.Equal(80, cam.eulerAngles.x, 1);
		MouseOrbitImproved orbit = F("Camera").GetComponent<MouseOrbitImproved>();
		// Pinching changes the distance within 1 to 3: 20 more stops at 3 and -60 stops at 1.
		Do("pinch 10");
		Assert.Equal(2.5f, orbit.distance, 3);
		Do("pinch 20");
		Assert.Equal(3f, orbit.distance, 3);
		Do("pinch -60");
		Assert.Equal(1f, orbit.distance, 3);
	}
}
