/*
 * Shows one ad for loc at startup when an AdsManager instance exists.
 */
using UnityEngine;

public class AdsRunAtStart : MonoBehaviour {

    public Location loc;
    // Use this for initialization
    void Start () {
        if (AdsManager.Instance)
            AdsManager.Instance.ShowAds( loc);
		
	}

}
