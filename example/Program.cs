using System;
using UnityEngine;

// Plays the engine's part: typed commands in, what the game prints out. The saved preferences
// last from one run to the next in PrefsFile.
static class Program
{
	const string PrefsFile = "playerprefs.txt";

	static void Main()
	{
		Game.Start("ads", PrefsFile);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Game.Do(line);
		Game.SavePrefs(PrefsFile);
	}
}
