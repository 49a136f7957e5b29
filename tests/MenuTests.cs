/*
 * Covers ad startup and rotation, rewarded videos, outside links, the main and quit menus, logo
 * and loading screens, level select and the control choice. Ad calls are checked through
 * Engine.log: L notes the log length, runs an action and joins only the new entries with '|', so
 * each assertion sees one call's traffic. Static readiness flags on the ad classes, such as
 * AdColony.v4vcReady, choose which network can answer.
 */
using System;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
	static GameObject F(string p) => Engine.Find(p);
	static string L(Action f) { int n = Engine.log.Count; f(); return string.Join("|", Engine.log.Skip(n)); }
	static float X(string p) => F(p).transform.localPosition.x;

	[Fact]
	public void AdsAndTheirTiming()
	{
		// Starting in the ads scene configures the ad networks and then moves on to logo1.
		Start("ads");
		string log = string.Join("|", Engine.log);
		Assert.Contains("UnityAds.Initialize(1000001)", log);
		Assert.Contains("AdColony.Configure(1.0, acAppGP, acZoneGP, acRewardGP)|Loaded scene logo1", log);
		AdsManager a = AdsManager.Instance;
		// Loading the ads scene again keeps the first AdsManager and stays in that scene.
		Engine.Load("ads");
		Do("wait 0.1");
		Assert.Same(a, AdsManager.Instance);
		Assert.Equal("ads", Application.loadedLevelName);
		Engine.Load("menu2");
		Assert.DoesNotContain("AdColony", Do("wait 0.1"));
		Do("click Canvas/Garage");
		// After 50 s the exit asks AdColony, then Unity Ads, and falls back to a Chartboost
		// interstitial; '\r' is stripped so the newline match holds on every platform.
		Do("wait 50");
		Do("click Canvas/Exit");
		Assert.Contains("AdColony.IsVideoAvailable(acZoneGP)\nUnityAds.IsReady()\nChartboost.showInterstitial(MainMenu)", Do("wait 0.1").Replace("\r", ""));
	}

	[Fact]
	public void AdsCountdownLocationsAndRotation()
	{
		Start("ads");
		AdsManager a = AdsManager.Instance;
		// The first 50 s delay has passed and the gap between ads is cut to 1 s.
		Do("wait 50.1");
		a.delayBetweenAds = 1;
		a.adsAtPause = a.adsInGame = true;
		string Ads() => L(() => a.ShowAds(Location.MainMenu));
		// The garage shows no ad; pause, mission end and in-game each get a Chartboost
		// interstitial.
		Assert.Equal("", L(() => a.ShowAds(Location.Garage)));
		foreach (Location l in new[] { Location.Pause, Location.MissionEnd, Location.InGame })
			Assert.Equal("Chartboost.showInterstitial(Default)", L(() => a.ShowAds(l)));
		// only the three failed rotation interstitials count
		for (int i = 0; i < 3; i++)
			Assert.StartsWith("AdColony", Ads());
		Advertisement.ready = true;
		// Unity Ads is shown, and the next call at once shows nothing because the 1 s gap has not
		// passed.
		Assert.Equal("UnityAds.IsReady()|UnityAds.Show()", Ads());
		Assert.Equal("", Ads());
		Do("wait 1.1");
		for (int i = 0; i < 3; i++)
			Assert.Equal("Chartboost.showInterstitial(MainMenu)", Ads());
		AdColony.videoReady = true;
		Assert.Equal("AdColony.IsVideoAvailable(acZoneGP)|AdColony.ShowVideoAd(acZoneGP)", Ads());
		// Rewarded gas rotates AdColony, Unity Ads, Chartboost, and then wraps back to AdColony.
		foreach (string s in new[] { "AdColony.IsV4VC", "UnityAdsHelper", "Chartboost.has", "AdColony.IsV4VC" })
			Assert.StartsWith(s, L(() => a.ShowAdsRewardGas()));
	}

	[Fact]
	public void OtherStoreSkipsUnityAdsAndAsksChartboost()
	{
		Start("menu2");
		// Set up for another store: although a Unity Ads id is given, no call reaches Unity Ads,
		// and Chartboost caches and shows More Apps.
		AdsManager a = new GameObject("AdsManager").AddComponent<AdsManager>();
		a.market = Market.Amazon;
		a.adcolonyAppId_Amazon = "acAppAmazon";
		a.unityadsGameId_GP = "1000001";
		a.autoLoadNextScene = false;
		a.delayBetweenAds = 0;
		string s = Do("wait 0.1");
		Assert.Contains("AdColony.Configure", s);
		Assert.Contains("Chartboost.cacheMoreApps(Default)", s);
		Assert.DoesNotContain("UnityAds", s + L(() => a.ShowAds(Location.MainMenu)) + L(() => a.ShowAdsRewardGas()));
		Assert.Contains("Chartboost.showMoreApps(Default)", Do("click Canvas/More"));
	}

	[Fact]
	public void RewardedVideos()
	{
		Start("ads");
		Engine.Load("garage");
		Do("wait 0.1");
		Text money = F("Canvas/Money").GetComponent<Text>();
		void Video() { Do("click Canvas/FreeCoins"); Do("click Canvas/DialogFreeCoins/Video"); }
		// With nothing ready the no-video dialog replaces the offer and the money stays $0.
		Video();
		Assert.True(F("Canvas/DialogNoVideo").activeSelf);
		Assert.False(F("Canvas/DialogFreeCoins").activeSelf);
		Assert.Equal("$0", money.text);
		Do("click Canvas/DialogNoVideo/OK");
		// the rotation moves on each time: Unity Ads' turn falls back on AdColony, then Chartboost
		AdColony.v4vcReady = true;
		Video();
		Assert.Equal("$1000", money.text);
		Chartboost.rewardedVideoReady = true;
		Video();
		Assert.Equal("$2000", money.text);
		AdColony.v4vcReady = Chartboost.rewardedVideoReady = false;
		UnityAdsHelper.ready = true;
		Video();
		Assert.Equal("$3000", money.text);
		Assert.False(F("Canvas/DialogNoVideo").activeSelf);
	}

	[Fact]
	public void MoreGames()
	{
		Start("ads");
		Engine.Load("menu2");
		Do("wait 3");
		// The more-games slider moves from about -100 at 3 s to about 120 at 7 s.
		Assert.InRange(X("Canvas/MoreGames/Slider"), -120, -80);
		Do("wait 4");
		Assert.InRange(X("Canvas/MoreGames/Slider"), 100, 140);
		string pub = "Opened URL https://play.google.com/store/apps/developer?id=Example+Games";
		Assert.Contains(pub, Do("click Canvas/More"));
		Do("click Canvas/Exit");
		Assert.Contains(pub, Do("click Canvas/QuitDialog/TryOurGames"));
		Do("click Canvas/QuitDialog/No");
		Assert.Contains("Opened URL https://play.google.com/store/apps/details?id=com.example.parking", Do("click Canvas/MoreGames/Slider/App0"));
		// A cell without a link logs a message instead of opening one.
		Assert.Contains("Google Play Game Link not defined", Do("click Canvas/MoreGames/Slider/App2"));
		Assert.Contains("Something Wrong", Do("click Canvas/MoreGames/Slider/App3"));
	}

	[Fact]
	public void MainMenu()
	{
		Start("menu2");
		Assert.Contains("Opened URL https://play.google.com/store/apps/details?id=com.example.citycar", Do("click Canvas/Rate"));
		Assert.Contains("Opened URL https://www.facebook.com/examplegames", Do("click Canvas/Join"));
		Assert.Contains("Opened URL https://vk.com/examplegames", Do("click Canvas/Join2"));
		// An empty second social link logs a message and opens nothing.
		F("MAIN").GetComponent<MainMenuController>().socialGroupLink2 = "";
		Assert.Equal("Social Group Link not defined", Do("click Canvas/Join2").Trim());
		// Yes cannot be pressed while the quit dialog is closed; the game quits only after Exit
		// and then Yes.
		Assert.Contains("cannot be pressed", Do("click Canvas/QuitDialog/Yes"));
		Do("click Canvas/Exit");
		Do("click Canvas/QuitDialog/No");
		Assert.False(F("Canvas/QuitDialog").activeSelf);
		Do("click Canvas/Exit");
		Assert.False(Engine.quit);
		Do("click Canvas/QuitDialog/Yes");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LogoScreens()
	{
		Start("logo1");
		// The first logo fades out over about 2.5 s; logo2 loads by 4.5 s.
		Do("wait 1");
		Image logo = F("Canvas/Logo").GetComponent<Image>();
		Assert.InRange(logo.color.a, 0.6f, 0.9f);
		Assert.DoesNotContain("logo2", Do("wait 1.5"));
		Assert.InRange(logo.color.a, 0.2f, 0.6f);
		Assert.Contains("Loaded scene logo2", Do("wait 2"));
		Assert.InRange(F("Canvas/Logo").GetComponent<Image>().color.r, 0.3f, 0.8f);
		Assert.Contains("Loaded scene logo3", Do("wait 3.5"));
		// The third logo fades in and out again before menu2 loads.
		Do("wait 1.4");
		logo = F("Canvas/Logo").GetComponent<Image>();
		Assert.InRange(logo.color.a, 0.9f, 1);
		Do("wait 0.3");
		Assert.InRange(logo.color.a, 0.2f, 0.6f);
		Assert.Contains("Loaded scene menu2", Do("wait 0.3"));
	}

	[Fact]
	public void LoadingScreen()
	{
		Start("ads");
		// With a ready interstitial, Free Ride shows it first; the city loads only after it
		// closes.
		Chartboost.interstitialReady = true;
		Do("wait 50.1");
		Do("click Canvas/FreeRide");
		Do("wait 2.1");
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Contains("didCloseInterstitial(MainMenu)\nLoaded scene city", Do("wait 3").Replace("\r", ""));
		// Loaded directly, the loading screen moves to the city after about 2 s.
		Engine.Load("loading");
		Assert.DoesNotContain("city", Do("wait 1.9"));
		Assert.Contains("Loaded scene city", Do("wait 0.2"));
	}

	[Fact]
	public void LoaderReadsLevelFromPrefs()
	{
		// Each pass restarts the game; without a saved level the loader goes to menu, otherwise to
		// the saved one.
		foreach (string level in new[] { "menu", "garage" }) {
			Start("loading");
			F("Loader").GetComponent<LevelLoader>().readLevelFromPrefs = true;
			if (level != "menu")
				PlayerPrefs.SetString("playerLevel", level);
			Assert.Contains("Loaded scene " + level, Do("wait 2.1"));
		}
	}

	[Fact]
	public void LevelSelect()
	{
		Start("menu2");
		Do("click Canvas/Play");
		Do("wait 0.1");
		GameObject l2 = F("Canvas/Level2");
		// Level 2 stays locked until race1Complete is saved.
		Assert.False(l2.GetComponent<Button>().interactable);
		Assert.True(F("Canvas/Level2/Lock").activeSelf);
		Assert.Contains("cannot be pressed", Do("click Canvas/Level2"));
		// Choosing level 1 hides the others and slides its button to about -100 before race1 loads
		// about 2 s later.
		Do("click Canvas/Level1");
		Do("wait 1");
		Assert.False(l2.activeSelf);
		Assert.InRange(X("Canvas/Level1"), -110, -90);
		Assert.Contains("Loaded scene race1", Do("wait 1.2"));
		PlayerPrefs.SetInt("race1Complete", 1);
		Engine.Load("levels");
		Do("wait 0.1");
		Assert.True(F("Canvas/Level2").GetComponent<Button>().interactable);
		Assert.False(F("Canvas/Level2/Lock").activeSelf);
	}

	[Fact]
	public void Controls()
	{
		Start("menu2");
		Assert.True(F("Canvas/Controls/GSensor").GetComponent<Toggle>().isOn);
		// Recv picks up the SetControlType message that OK sends: 1 for arrows, and the choice is
		// saved.
		Recv r = F("MAIN").AddComponent<Recv>();
		Do("click Canvas/Controls/Arrows");
		Do("click Canvas/Controls/OK");
		Assert.Equal(1, r.type);
		Engine.Load("menu2");
		Do("wait 0.1");
		Assert.True(F("Canvas/Controls/Arrows").GetComponent<Toggle>().isOn);
		Assert.False(F("Canvas/Controls/GSensor").GetComponent<Toggle>().isOn);
	}

	/// <summary>
	/// SetControlType is private, so only Unity's message calls reach it.
	/// </summary>
	class Recv : MonoBehaviour { public int type = -1; void SetControlType(int t) { type = t; } }

	[Fact]
	public void BadSavedControlFallsBackToFirst()
	{
		Start("menu2");
		// A saved control type out of range falls back to the first toggle.
		PlayerPrefs.SetInt("ControlType", 9);
		Engine.Load("menu2");
		Assert.True(F("Canvas/Controls/GSensor").GetComponent<Toggle>().isOn);
	}

	[Fact]
	public void MenuEffects()
	{
		Start("menu2");
		Do("click Canvas/Exit");
		// The quit dialog is the last child of the canvas.
		Assert.EndsWith("QuitDialog", Do("show Canvas").Trim());
		Do("wait 1");
		// The Play button pulses, 1.1 at 1 s and back near 1 at 2 s, while the glow's alpha goes
		// from 0.4 to 0.9.
		Assert.InRange(F("Canvas/Play").transform.localScale.x, 1.09f, 1.1f);
		Assert.Equal(0.4f, F("Glow").GetComponent<SpriteRenderer>().color.a, 2);
		Do("wait 1");
		Assert.InRange(F("Canvas/Play").transform.localScale.x, 1, 1.01f);
		Assert.Equal(0.9f, F("Glow").GetComponent<SpriteRenderer>().color.a, 2);
	}
}
