using UnityEngine;

/// <summary>
/// Counts timeToShowAds down each frame and shows an advert when it drops below zero, then restarts
/// from the Start value.
/// </summary>
public class AdsPeriodically : MonoBehaviour {

    public float timeToShowAds;
    public Location loc;

    private float initTimeToShowAds;

    // Use this for initialization
    void Start () {
        initTimeToShowAds = timeToShowAds;

    }
	
	// Update is called once per frame
	void Update () {
        timeToShowAds -= Time.deltaTime;
        if (timeToShowAds < 0) {
            // Skips the advert when no AdsManager exists, but still resets the timer.
            if (AdsManager.Instance)
                AdsManager.Instance.ShowAds( loc);

            timeToShowAds = initTimeToShowAds;

        }
	}
}
