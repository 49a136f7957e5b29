// Where an ad is asked for; each has its own flag in AdsManager.
public enum Location { MainMenu, Garage, Loading, Pause, MissionEnd, InGame }
