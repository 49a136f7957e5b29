// Stand-in for the Chartboost SDK: no ad unless a test or the host says one is ready (interstitialReady, rewardedVideoReady).
using System;
using UnityEngine;

namespace ChartboostSDK {
	public enum CBImpressionError { NoAdFound }

	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default"), MainMenu = new CBLocation("MainMenu");
		string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost {
		public static bool interstitialReady, rewardedVideoReady;
		const float adSeconds = 5;
		public static event Action<CBLocation> didCloseInterstitial, didDisplayInterstitial, didClickInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		static Chartboost() {
			Engine.reset += () => {
				interstitialReady = rewardedVideoReady = false;
				didCloseInterstitial = didDisplayInterstitial = didClickInterstitial = null;
				didFailToLoadInterstitial = null;
				didCompleteRewardedVideo = null;
			};
		}

		static void Log(string call, CBLocation loc) { Debug.Log("Chartboost." + call + "(" + loc + ")"); }

		public static void cacheMoreApps(CBLocation loc) { Log("cacheMoreApps", loc); }
		public static void showMoreApps(CBLocation loc) { Log("showMoreApps", loc); }
		public static void cacheRewardedVideo(CBLocation loc) { Log("cacheRewardedVideo", loc); }

		public static bool hasRewardedVideo(CBLocation loc) {
			Log("hasRewardedVideo", loc);
			return rewardedVideoReady;
		}

		public static void showRewardedVideo(CBLocation loc) {
			Log("showRewardedVideo", loc);
			// In this stub the reward comes at once with a fixed amount of 1. The SDK reports a
			// completed rewarded video only after the video has played.
			if (rewardedVideoReady)
				didCompleteRewardedVideo?.Invoke(loc, 1);
		}

		// A ready interstitial stays on screen for adSeconds of engine frames, then closes.
		public static void showInterstitial(CBLocation loc) {
			Log("showInterstitial", loc);
			if (!interstitialReady) {
				didFailToLoadInterstitial?.Invoke(loc, CBImpressionError.NoAdFound);
				return;
			}
			GameObject go = new GameObject("Chartboost interstitial");
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<Interstitial>().Show(loc);
		}

		internal class Interstitial : MonoBehaviour {
			CBLocation loc;
			float closeAt;

			public void Show(CBLocation l) {
				loc = l;
				closeAt = Time.realtimeSinceStartup + adSeconds;
				didDisplayInterstitial?.Invoke(loc);
			}

			/// <summary>
			/// In this stub the interstitial closes itself after adSeconds of real time. In the
			/// SDK, the player dismisses it.
			/// </summary>
			void Update() {
				if (Time.realtimeSinceStartup < closeAt)
					return;
				Destroy(gameObject);
				Log("didCloseInterstitial", loc);
				didCloseInterstitial?.Invoke(loc);
			}
		}
	}
}
