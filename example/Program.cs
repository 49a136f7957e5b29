using System;
using UnityEngine;

// Plays the engine's part: typed commands in, what the game prints out.
static class Program
{
	static void Main()
	{
		Game.Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Game.Do(line);
	}
}
