/*
 * Chooses, shows and rewards ads from AdColony, Unity Ads and Chartboost through one persistent
 * object. Start picks the market's ids, sets up the networks and then loads the next scene. Update
 * counts down delayBetweenAds, and ShowAds shows an ad for a location only once that countdown has
 * run out. curAdsId picks the network to try first and moves on after a shown ad or after three
 * failed Chartboost main-menu loads. Rewarded videos keep their own rotation in curAdsV4VCId and
 * pay out later through RewardUser, whichever network's callback arrives.
 */
using UnityEngine;
using ChartboostSDK;

public class AdsManager : MonoBehaviour {
	public Market market;
	public string pubLink;

	/// <summary>
	/// Start copies one market's set of ids into the private fields below; the Amazon set has no
	/// Unity Ads ids.
	/// </summary>
	public string bundleVersion;
	public string adcolonyAppId_GP;
	public string adcolonyZone_GP;
	public string adcolonyZoneV4VC_GP;
	public string adcolonyAppId_Amazon;
	public string adcolonyZone_Amazon;
	public string adcolonyZoneV4VC_Amazon;
	public string adcolonyAppId_AppStore;
	public string adcolonyZone_AppStore;
	public string adcolonyZoneV4VC_AppStore;

	[Space(5)]
	public string unityadsGameId_GP;
	public string unityadsZoneV4VC_GP;
	public string unityadsGameId_AppStore;
	public string unityadsZoneV4VC_AppStore;

	[Space(5)]
	public bool adsInMainMenu = true;
	public bool adsInGarage = false;
	public bool adsInLoading = false; 
	public bool adsAtPause = false; 
	public bool adsAtMissionEnd = true;
	public bool adsInGame = false; 
	/// <summary>
	/// Seconds that must pass after start, or after a shown ad, before ShowAds shows anything; with
	/// 50, an ad is allowed once Update has counted 50 seconds down past zero.
	/// </summary>
	public float delayBetweenAds = 50f; 

	public bool autoLoadNextScene = true;
	public string levelName = "MainMenu";

	/// <summary>
	/// Network tried first for non-rewarded ads; ResetAdsTimer and repeated Chartboost load
	/// failures step it to the next Ads value, wrapping to AdColony after Chartboost.
	/// </summary>
	Ads curAdsId = Ads.AdColony;
	Ads curAdsV4VCId = Ads.AdColony;
	string adcolonyAppId;
	string adcolonyZone;
	string adcolonyZoneV4VC;
	string unityadsGameId;
	string unityadsZoneV4VC;

	public static AdsManager Instance {get;private set;}
	bool itsTimeToShowAds = false;
	float timeToShowAdsDelay = 0;
	int fail = 0;
	/// <summary>
	/// Set by the public reward methods and read later by RewardUser when a network reports a
	/// finished video, so it reflects the most recent request.
	/// </summary>
	bool rewardedForMoney = false;

	/// <summary>
	/// Keeps one instance across scene loads: a second copy is destroyed at once and Instance keeps
	/// pointing at the first.
	/// </summary>
	void Awake() {
		if (Instance)
			DestroyImmediate (gameObject);
		else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
		}
	}

	/// <summary>
	/// The same handlers are removed in OnDisable, so a disabled manager gets no Chartboost
	/// callbacks; keep the two lists in step.
	/// </summary>
	void OnEnable() {
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}

	void OnDisable() {
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}

	// Use this for initialization
	void Start () {
		AdColony.OnV4VCResult = OnV4VCResult;

		switch (market) {
		case Market.GooglePlay:
			adcolonyAppId = adcolonyAppId_GP;
			adcolonyZone = adcolonyZone_GP;
			adcolonyZoneV4VC = adcolonyZoneV4VC_GP;
			unityadsGameId = unityadsGameId_GP;
			unityadsZoneV4VC = unityadsZoneV4VC_GP;
			break;
		case Market.Amazon:
			adcolonyAppId = adcolonyAppId_Amazon;
			adcolonyZone = adcolonyZone_Amazon;
			adcolonyZoneV4VC = adcolonyZoneV4VC_Amazon;
			break;
		case Market.AppStore:
			adcolonyAppId = adcolonyAppId_AppStore;
			adcolonyZone = adcolonyZone_AppStore;
			adcolonyZoneV4VC = adcolonyZoneV4VC_AppStore;
			unityadsGameId = unityadsGameId_AppStore;
			unityadsZoneV4VC = unityadsZoneV4VC_AppStore;
			break;
		}

		// Unity Ads starts only on markets that use it and only with a non-empty game id; Amazon
		// never sets one.
		if (MarketUsingUnityAds () && unityadsGameId != null && !unityadsGameId.Equals (string.Empty)) {
			UnityEngine.Advertisements.Advertisement.Initialize (unityadsGameId);
		}

		if (adcolonyAppId != null && !adcolonyAppId.Equals (string.Empty)) {
			AdColony.Configure (bundleVersion, adcolonyAppId, 
				new string[] { adcolonyZone, adcolonyZoneV4VC });
		}

		timeToShowAdsDelay = delayBetweenAds;

		if (autoLoadNextScene) {
			Application.LoadLevel (levelName);
		}

		// More Apps is cached only off Google Play, matching TryOurGames, which opens pubLink on
		// Google Play instead.
		if (market != Market.GooglePlay) {
			//load cached More Apps from Chartboost
			Chartboost.cacheMoreApps (CBLocation.Default);
		}
	}

	void Update () {
		//if it's not time to show ads
		if (!itsTimeToShowAds) {
			//then count time
			timeToShowAdsDelay -= Time.deltaTime;
			if (timeToShowAdsDelay < 0) {
				//and if time is out, then it's time to show ads
				itsTimeToShowAds = true;
			}
		}
	}

	/// <summary>
	/// Does nothing until the countdown has ended. Menu, garage and loading then use the rotating
	/// video chain, while the other locations show a Chartboost interstitial at Default, which
	/// restarts the countdown without moving curAdsId.
	/// </summary>
	public void ShowAds(Location loc) {
		if (itsTimeToShowAds) {
			switch (loc) {
			case Location.MainMenu:
				if (adsInMainMenu) {
					ShowThreeAdsType ();
				}
				break;
				
			case Location.Garage:
				if (adsInGarage) {
					ShowThreeAdsType ();
				}
				break;
				
			case Location.Loading:
				if (adsInLoading) {
					ShowThreeAdsType ();
				}
				break;

			case Location.Pause:
				if (adsAtPause) {
					Chartboost.showInterstitial (CBLocation.Default);
				}
				break;

			case Location.MissionEnd:
				if (adsAtMissionEnd) {
					Chartboost.showInterstitial (CBLocation.Default);
				}
				break;

			case Location.InGame:
				if (adsInGame) {
					Chartboost.showInterstitial (CBLocation.Default);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Tries the preferred network, then the other video network, and falls back to a Chartboost
	/// interstitial. Video paths reset the timer here; the Chartboost path uses the MainMenu
	/// location, so didDisplayInterstitial resets the timer or didFailToLoadInterstitial counts the
	/// failure.
	/// </summary>
	void ShowThreeAdsType() {
		switch (curAdsId) {
		case Ads.AdColony:
			if (AdColony.IsVideoAvailable (adcolonyZone)) {
				AdColony.ShowVideoAd (adcolonyZone);
				ResetAdsTimer ();
			}
			else if (MarketUsingUnityAds () && UnityEngine.Advertisements.Advertisement.IsReady()) {
				UnityEngine.Advertisements.Advertisement.Show();
				ResetAdsTimer ();
			}
			else {
				Chartboost.showInterstitial(CBLocation.MainMenu);
			}
			break;

		case Ads.UnityAds:
			if (MarketUsingUnityAds () &&  UnityEngine.Advertisements.Advertisement.IsReady()) {
				UnityEngine.Advertisements.Advertisement.Show();
				ResetAdsTimer ();
			}
			else if (AdColony.IsVideoAvailable(adcolonyZone)) {
				AdColony.ShowVideoAd (adcolonyZone);
				ResetAdsTimer ();
			} 
			else {
				Chartboost.showInterstitial(CBLocation.MainMenu);
			}
			break;

		case Ads.Chartboost:
			Chartboost.showInterstitial(CBLocation.MainMenu);
			break;
		}
	}

	public void ShowMoreGames() {
		Chartboost.showMoreApps(CBLocation.Default);
	}

	/// <summary>
	/// Returns true when a rewarded ad was offered or shown, not when it was watched; the reward
	/// itself arrives later through RewardUser.
	/// </summary>
	public bool ShowAdsRewardGas() {
		rewardedForMoney = false;
		return ShowAdsReward();
	}

	public bool ShowAdsRewardMoney() {
		rewardedForMoney = true;
		return ShowAdsReward();
	}

	/// <summary>
	/// Tries the three networks in an order set by curAdsV4VCId; for AdColony the order is
	/// AdColony, then Unity Ads, then Chartboost. Whenever a non-Chartboost video is used or
	/// nothing is ready, a Chartboost rewarded video is cached if none is waiting, so it can serve
	/// as a later fallback.
	/// </summary>
	bool ShowAdsReward() {
		
		bool rewarded = false;
		switch (curAdsV4VCId) {
		case Ads.AdColony:
			if (AdColony.IsV4VCAvailable (adcolonyZoneV4VC)) {
				rewarded = true;
				AdColony.OfferV4VC (true, adcolonyZoneV4VC);
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
			}
			else if (MarketUsingUnityAds () && UnityAdsHelper.IsReady(unityadsZoneV4VC)) {
				rewarded = true;
				UnityAdsHelper.ShowAd(unityadsZoneV4VC, RewardUser);
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
			}
			else if (Chartboost.hasRewardedVideo (CBLocation.Default)) {
				rewarded = true;
				Chartboost.showRewardedVideo (CBLocation.Default);
			}
			else {
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
				rewarded = false;
			}
			break;

		case Ads.UnityAds:
			if (MarketUsingUnityAds () && UnityAdsHelper.IsReady(unityadsZoneV4VC)) {
				rewarded = true;
				UnityAdsHelper.ShowAd(unityadsZoneV4VC, RewardUser);
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
			}
			else if (AdColony.IsV4VCAvailable (adcolonyZoneV4VC)) {
				rewarded = true;
				AdColony.OfferV4VC (true, adcolonyZoneV4VC);
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
			}
			else if (Chartboost.hasRewardedVideo (CBLocation.Default)) {
				rewarded = true;
				Chartboost.showRewardedVideo (CBLocation.Default);
			}
			else {
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
				rewarded = false;
			}
			break;

		case Ads.Chartboost:
			if (Chartboost.hasRewardedVideo (CBLocation.Default)) {
				rewarded = true;
				Chartboost.showRewardedVideo (CBLocation.Default);
			}
			else if (MarketUsingUnityAds () && UnityAdsHelper.IsReady(unityadsZoneV4VC)) {
				rewarded = true;
				UnityAdsHelper.ShowAd(unityadsZoneV4VC, RewardUser);
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
			}
			else if (AdColony.IsV4VCAvailable (adcolonyZoneV4VC)) {
				rewarded = true;
				AdColony.OfferV4VC (true, adcolonyZoneV4VC);
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
			}
			else {
				if (!Chartboost.hasRewardedVideo (CBLocation.Default)) {
					Chartboost.cacheRewardedVideo (CBLocation.Default);
				}
				rewarded = false;
			}
			break;
		}

		// The rotation happens on every call, even when nothing was shown.
		curAdsV4VCId = curAdsV4VCId + 1;
		if (curAdsV4VCId > Ads.Chartboost) {
			curAdsV4VCId = Ads.AdColony;
		}

		return rewarded;
	}

	/// <summary>
	/// Money goes to the GarageController on the object tagged MAIN when it has one, otherwise to
	/// that object's GameController; fuel goes to the first Gasoline found.
	/// </summary>
	void RewardUser() {
		if (rewardedForMoney) {
			GameObject main = GameObject.FindGameObjectWithTag ("MAIN");
			if (main.GetComponent<GarageController> ())
				main.GetComponent<GarageController> ().FreeCoinsReward ();
			else
				main.GetComponent<GameController> ().MoneyReward ();
		}
		else {
			FindObjectOfType<Gasoline>().FuelReward();
		}
	}

	void OnV4VCResult(bool success, string name, int amount) {
		if (success) {
			RewardUser ();
		}
	}

	void didCloseInterstitial(CBLocation location) {
		WaitAds (false);
	}

	void didDisplayInterstitial(CBLocation location) {
		WaitAds (true);
		// MainMenu displays come from ShowThreeAdsType, so they also move curAdsId on and clear
		// fail; other locations only restart the countdown.
		if (location == CBLocation.MainMenu) {
			ResetAdsTimer ();
		} else {
			itsTimeToShowAds = false;
			timeToShowAdsDelay = delayBetweenAds;
		}
	}

	void didClickInterstitial(CBLocation location) {
		WaitAds (false);
	}

	void didCompleteRewardedVideo(CBLocation location, int reward) {
		RewardUser ();
	}

	/// <summary>
	/// Only MainMenu loads are counted. On the third failure curAdsId moves to the next network and
	/// the count starts over, so fail goes 2, 3, then back to 0.
	/// </summary>
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		if (location == CBLocation.MainMenu) {
			fail++;
			if (fail == 3) {
				fail = 0;
				curAdsId = curAdsId + 1;
				if (curAdsId > Ads.Chartboost) {
					curAdsId = Ads.AdColony;
				}
			}
		}
	}

	void WaitAds(bool wait) {
		// Only the loading scene has a LevelLoader to hold.
		FindObjectOfType<LevelLoader>()?.WaitAds (wait);
	}

	/// <summary>
	/// Runs after any shown video or main-menu interstitial: the next network goes first, the
	/// countdown restarts from delayBetweenAds and the failure count clears.
	/// </summary>
	void ResetAdsTimer() {
		curAdsId = curAdsId + 1;
		if (curAdsId > Ads.Chartboost) {
			curAdsId = Ads.AdColony;
		}
		itsTimeToShowAds = false;
		timeToShowAdsDelay = delayBetweenAds;
		fail = 0;
	}

	bool MarketUsingUnityAds() {
		if (market == Market.GooglePlay || market == Market.AppStore) {
			return true;
		}
		return false;
	}

	public void TryOurGames() {
		if (market == Market.GooglePlay) {
			Application.OpenURL (pubLink);
		} else {
			ShowMoreGames ();
		}
	}
}
