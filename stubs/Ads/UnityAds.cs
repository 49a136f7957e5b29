// Stand-in for Unity Ads and its helper script: no ad unless a test or the host says one is ready (ready).
using System;
using UnityEngine;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool ready;

		static Advertisement() { Engine.reset += () => ready = false; }

		public static void Initialize(string gameId) { Debug.Log("UnityAds.Initialize(" + gameId + ")"); }

		public static bool IsReady() {
			Debug.Log("UnityAds.IsReady()");
			return ready;
		}

		public static void Show() { Debug.Log("UnityAds.Show()"); }
	}
}

public static class UnityAdsHelper {
	public static bool ready;

	static UnityAdsHelper() { Engine.reset += () => ready = false; }

	public static bool IsReady(string zone) {
		Debug.Log("UnityAdsHelper.IsReady(" + zone + ")");
		return ready;
	}

	// onFinished runs when the ad has been seen through.
	public static void ShowAd(string zone, Action onFinished) {
		Debug.Log("UnityAdsHelper.ShowAd(" + zone + ")");
		if (ready)
			onFinished();
	}
}
