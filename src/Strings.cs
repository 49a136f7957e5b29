/// <summary>
/// Shared UI texts; Timer shows timeIsOut once the countdown reaches zero.
/// </summary>
public static class Strings {

	public static string playerLose = "YOU LOSE";
	public static string playerWin = "YOU WIN";
	public static string go = "GO";
	public static string timeIsOut = "Ended";
}
