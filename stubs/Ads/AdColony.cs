// Stand-in for the AdColony SDK: no video unless a test or the host says one is ready (videoReady, v4vcReady).
using System;
using UnityEngine;

public static class AdColony {
	public static bool videoReady, v4vcReady;
	public static Action<bool, string, int> OnV4VCResult;	// a rewarded video's result

	static AdColony() {
		Engine.reset += () => { videoReady = v4vcReady = false; OnV4VCResult = null; };
	}

	static void Log(string call) { Debug.Log("AdColony." + call); }

	public static void Configure(string version, string appId, string[] zones) {
		Log("Configure(" + version + ", " + appId + ", " + string.Join(", ", zones) + ")");
	}

	public static bool IsVideoAvailable(string zone) {
		Log("IsVideoAvailable(" + zone + ")");
		return videoReady;
	}

	public static void ShowVideoAd(string zone) { Log("ShowVideoAd(" + zone + ")"); }

	public static bool IsV4VCAvailable(string zone) {
		Log("IsV4VCAvailable(" + zone + ")");
		return v4vcReady;
	}

	// popup: ask the player first (nobody to ask here).
	public static void OfferV4VC(bool popup, string zone) {
		Log("OfferV4VC(" + popup + ", " + zone + ")");
		if (v4vcReady)
			OnV4VCResult?.Invoke(true, zone, 1);
	}
}
