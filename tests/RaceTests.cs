/*
 * Runs the race levels through Game.Do and CityTests.Has: checkpoints shown one at a time, a 60 s
 * countdown, reset to the last checkpoint, winning, and losing when the time runs out. Timer reads
 * the timer text, and Race parses it from the seventh character on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CityTests;

public class RaceTests
{
	static string Timer() => Engine.Find("Canvas/TimerTxt").GetComponent<Text>().text;

	[Fact]
	public void Race()
	{
		Game.Start("race1");
		Game.Do("wait 0.1");
		Has("Level1", "active True");
		Has("Level2", "active False");
		Has("CpController", "CP1_1, CP1_2 (hidden), CP1_3 (hidden), CP2_1 (hidden)");
		Has("Canvas/FloatingMessage(Clone)", "\"GO\"");
		Game.Do("wait 2");
		// 2.1 s into the race the countdown reads between 57.8 and 58.
		Assert.InRange(float.Parse(Timer().Substring(6)), 57.8f, 58);
		Game.Do("move PlayerCar 0 0 15");
		Has("CpController", "CP1_1 (hidden), CP1_2, CP1_3 (hidden)");
		Game.Do("move PlayerCar 3 0 20");
		Game.Do("speed PlayerCar 5 0 5");
		// Reset puts the car back at the last checkpoint passed, (0, 0, 15).
		Game.Do("click Canvas/ResetBtn");
		Has("PlayerCar", "position (0, 0, 15)");
		Game.Do("move PlayerCar 0 0 30");
		Game.Do("move PlayerCar 0 0 45");
		// The third checkpoint wins, saves race1Complete and stops the timer.
		Has("Canvas/FloatingMessage(Clone)", "YOU WIN");
		Assert.Equal(1, PlayerPrefs.GetInt("race1Complete"));
		string t = Timer();
		Game.Do("wait 1");
		Assert.Equal(t, Timer());
	}

	[Fact]
	public void RaceEnd()
	{
		Game.Start("race2");
		Game.Do("move PlayerCar -30 0 10");
		Has("CpController", "CP2_1, CP2_2 (hidden)");
		// no checkpoint passed yet: the car stays
		Assert.DoesNotContain("Error", Game.Do("click Canvas/ResetBtn"));
		Has("PlayerCar", "position (-30, 0, 10)");
		// After 61 s the timer reads "Ended" and the loss is shown.
		Game.Do("wait 61");
		Assert.Equal("Ended", Timer());
		Has("Canvas/FloatingMessage(Clone)", "YOU LOSE");
		// too late: the checkpoints passed now neither win nor open the next level
		foreach (int x in new[] { -15, -30, -45 })
			Game.Do("move PlayerCar " + x + " 0 10");
		Has("CpController", "CP2_3 (hidden)");
		foreach (Transform t in Engine.Find("Canvas").transform)
			Assert.NotEqual(Strings.playerWin, t.GetComponent<Text>()?.text);
		Assert.False(PlayerPrefs.HasKey("race2Complete"));
	}
}
