// Ad networks in rotation order: AdColony first and Chartboost last, the rotation wraps on them.
public enum Ads { AdColony, UnityAds, Chartboost }
