// Stores the game is built for; each has its own ad ids.
public enum Market { GooglePlay, Amazon, AppStore }
