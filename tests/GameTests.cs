/*
 * Plays the game scene as a player would and checks what it shows, sounds and saves. Each test
 * reaches a song and mode through Play, then drives taps, holds and waits with Do. It reads the
 * results from texts, active objects, audio and animation state, and prefs. Rows lists rows lowest
 * first, so Rows[0] is the bottom row and Rows[^1] the top one. Moved measures how far the top row
 * falls in 0.1 s.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : PlayerTest
{
	/// <summary>
	/// Prefix of every tile path: the rows are named rowN and hold tile0 to tile3.
	/// </summary>
	const string C = "Canvas/Controller/";

	// Plays three tiles of the first song, then an empty tile.
	void LoseWithThree() => Do("down " + C + "row0/tile1", "down " + C + "row1/tile3", "down " + C + "row2/tile0", "down " + C + "row3/tile0");

	/// <summary>
	/// The start tile is row0/tile1. Tapping the empty tile0 before it neither scrolls the rows, so
	/// the lowest stays at y -75, nor plays Fail.
	/// </summary>
	[Fact]
	public void GameShowsTitleBestAndWaitsForTheFirstTile()
	{
		PlayerPrefs.SetInt("song0m0", 5);
		Play(0, "Classic");
		Assert.Contains("Morning Waltz", TextAt("Canvas/SongTitle"));
		Assert.Equal("Best 5", TextAt("Canvas/Best"));
		Assert.Equal(6, Rows.Length);
		Assert.Equal("Start", TextAt(C + "row0/tile1/StartText(Clone)"));
		Do("down " + C + "row0/tile0", "wait 1");
		Assert.Equal(-75f, Rows[0].localPosition.y);
		Assert.Null(At<Animation>(C + "row0/tile0").lastPlayed);
	}

	/// <summary>
	/// With PIANO_TEST_MODE set, song 0 plays BlueSteps, the clip the menu tests find as song 2's
	/// sample; Dispose clears the variable afterwards.
	/// </summary>
	[Fact]
	public void TestModePlaysTheSceneSong()
	{
		Environment.SetEnvironmentVariable("PIANO_TEST_MODE", "1");
		Play(0, "Classic");
		Do("down " + C + "row0/tile0");
		Assert.True(At<AudioSource>("BlueSteps(Clone)").isPlaying);
	}

	/// <summary>
	/// Speed is the top row's fall per 0.1 s: 30 at the start and 35 after 6 s of play, within 1
	/// unit.
	/// </summary>
	[Fact]
	public void TappingScoresStartsSongAndScrollsFasterEachLoop()
	{
		Play(0, "Classic");
		Do("down " + C + "row0/tile1");
		Assert.Equal("1", TextAt("Canvas/Score"));
		Assert.Equal("ScoreUpdate", At<Animation>("Canvas/Score").lastPlayed);
		Assert.True(At<AudioSource>("MorningWaltz(Clone)").isPlaying);
		Assert.False(Shown("Canvas/BottomPanel"));
		Assert.Equal(30, Moved(), 1);
		Bot(6);
		Assert.Equal(6, Rows.Length);
		Assert.Equal(35, Moved(), 1);
	}

	/// <summary>
	/// The long tile held 0.6 s scores +2 and shows Perfect, while the row10 tile held 0.1 s scores
	/// +1 without it.
	/// </summary>
	[Fact]
	public void LongTileScoresTheTilesHeldAndPerfect()
	{
		Play(0, "Classic");
		var path = PlayUntil("row7");
		Assert.Equal(C + "row7/tile2", path);
		Assert.Equal(300, At<RectTransform>(path).rect.height);
		int score = int.Parse(TextAt("Canvas/Score"));
		Do("down " + path, "wait 0.6", "up " + path);
		Assert.Equal("+2", TextAt(path + "/ScoreText"));
		Assert.True(Shown(path + "/PerfectText"));
		Assert.Equal(score + 2, int.Parse(TextAt("Canvas/Score")));
		path = PlayUntil("row10");
		Do("down " + path, "wait 0.1", "up " + path);
		Assert.Equal("+1", TextAt(path + "/ScoreText"));
		Assert.False(Shown(path + "/PerfectText"));
	}

	/// <summary>
	/// The empty row3/tile0 fails the game. A later tap only prints that input is blocked, and game
	/// over shows after 1.1 s.
	/// </summary>
	[Fact]
	public void EmptyTileFailsAndBlocksInput()
	{
		Play(0, "Classic");
		LoseWithThree();
		Assert.Equal("Fail", At<Animation>(C + "row3/tile0").lastPlayed);
		Assert.False(At<AudioSource>("MorningWaltz(Clone)").isPlaying);
		Assert.Contains("input is blocked", Do("down " + C + "row3/tile2"));
		Do("wait 1.1");
		Assert.True(Shown("Canvas/GameOver"));
	}

	/// <summary>
	/// The missed row1/tile3 stops the song within 2 s. 0.3 s later the rows have moved back, so
	/// row1 is lowest at y -225.
	/// </summary>
	[Fact]
	public void PassedTileStopsSongMovesRowsBackAndFails()
	{
		Play(0, "Classic");
		Do("down " + C + "row0/tile1", "wait 2");
		Assert.False(At<AudioSource>("MorningWaltz(Clone)").isPlaying);
		Do("wait 0.3");
		Assert.Equal("row1", Rows[0].name);
		Assert.Equal(-225f, Rows[0].localPosition.y, 1);
		Assert.Equal("Fail", At<Animation>(C + "row1/tile3").lastPlayed);
	}

	/// <summary>
	/// The EventSystem object is active at the song's end and inactive 0.3 s later, so input stops,
	/// and this ending plays no Fail.
	/// </summary>
	[Fact]
	public void SongEndEndsTheGame()
	{
		Play(2, "Classic");
		Bot(12.3f);
		Assert.True(Shown("EventSystem"));
		Do("wait 0.3");
		Assert.False(Shown("EventSystem"));
		Do("wait 1");
		Assert.True(Shown("Canvas/GameOver"));
		Assert.DoesNotContain("Fail", Do("show"));
	}

	/// <summary>
	/// Trial holds a steady 50 per 0.1 s through 29.6 s. At 30 s the bar is empty, input stops, and
	/// game over hides the bar.
	/// </summary>
	[Fact]
	public void TrialRunsAtTopSpeedForThirtySeconds()
	{
		Play(0, "Trial");
		Assert.Equal(1, Pref("mode"));
		Assert.True(Shown("Canvas/TimeBar"));
		Do("down " + C + "row0/tile1");
		Assert.Equal(50, Moved(), 1);
		Bot(29.6f);
		Assert.Equal(50, Moved(), 1);
		Assert.True(Shown("EventSystem"));
		Do("wait 0.3");
		Assert.False(Shown("EventSystem"));
		Assert.Equal(0, At<Image>("Canvas/TimeBar/Bar").fillAmount, 2);
		Do("wait 1");
		Assert.True(Shown("Canvas/GameOver") && !Shown("Canvas/TimeBar"));
	}

	/// <summary>
	/// Each loop maps every row not seen before to whether any of its tiles holds 'bomb'. Zipping
	/// that list with itself shifted by one finds adjacent bomb rows, which must never occur.
	/// </summary>
	[Fact]
	public void BombRowsAreSkippedNeverTwiceInARowAndEndTheGame()
	{
		Play(0, "Bomb");
		Assert.Equal(2, Pref("mode"));
		var seen = new HashSet<Transform>();
		var bombs = new List<bool>();
		for (int i = 0; i < 100; i++, Bot(0.1f))
			bombs.AddRange(Rows.Where(seen.Add).Select(r => r.Cast<Transform>().Select(Host.Tile).Any(s => s.Contains("bomb"))));
		Assert.Contains(true, bombs);
		Assert.DoesNotContain(true, bombs.Zip(bombs.Skip(1), (a, b) => a && b));
		Assert.True(Shown("EventSystem"));
		Transform bomb;
		while ((bomb = Rows.SelectMany(r => r.Cast<Transform>()).FirstOrDefault(t => Host.Tile(t) == " bomb")) == null) Bot(0.1f);
		// Host.Tile answers with a leading space, as in ' bomb'; tapping such a tile ends the
		// game.
		Do("down " + C + bomb.parent.name + "/" + bomb.name, "wait 1.1");
		Assert.True(Shown("Canvas/GameOver"));
	}

	/// <summary>
	/// Only song1m0 is preset, so song0m0 starts empty, the score of 3 becomes the best, and the
	/// total goes from 5 to 8. The interstitial comes 0.9 to 1.1 s after the loss and not again
	/// within 41 s.
	/// </summary>
	[Fact]
	public void GameOverShowsScoreSavesBestAndTotal()
	{
		PlayerPrefs.SetInt("song1m0", 5);
		PlayerPrefs.SetInt("totalScore", 5);
		Play(0, "Classic");
		LoseWithThree();
		Assert.DoesNotContain("Interstitial", Do("wait 0.9"));
		Assert.Contains("[Ads] InterstitialAd shown", Do("wait 0.2"));
		Assert.True(At<AudioSource>("MorningWaltz(Clone)").isPlaying);
		Assert.Equal(("3", "Best 3"), (TextAt("Canvas/GameOver/Score"), TextAt("Canvas/GameOver/Best")));
		Assert.Equal((3, 8), (Pref("song0m0"), Pref("totalScore")));
		Assert.DoesNotContain("Interstitial", Do("wait 41"));
		Assert.Equal("Best 3", TextAt("Canvas/GameOver/Best"));
		PlayerPrefs.SetInt("bMusic", 0);
		// A replay scoring 1 leaves best and total at 3 and 8, and with bMusic 0 the song is
		// silent after the loss.
		Do("click Canvas/GameOver/Replay", "wait 0.1");
		Assert.Equal("0", TextAt("Canvas/Score"));
		Do("down " + C + "row0/tile1", "down " + C + "row1/tile0", "wait 1.1");
		Assert.False(At<AudioSource>("MorningWaltz(Clone)").isPlaying);
		Assert.Equal(("1", "Best 3"), (TextAt("Canvas/GameOver/Score"), TextAt("Canvas/GameOver/Best")));
		Assert.Equal((3, 8), (Pref("song0m0"), Pref("totalScore")));
		Do("click Canvas/GameOver/Home", "wait 0.1", "show");
		Assert.Equal("8", TextAt("Canvas/TotalScore"));
	}

	[Fact]
	public void ShareSavesTheScreenAndSharesTheTotal()
	{
		Play(0, "Classic");
		LoseWithThree();
		Do("wait 1.1");
		var said = Do("click Canvas/GameOver/Share");
		var file = Path.Combine(Application.persistentDataPath, "screenShot.png");
		// Only the PNG signature is checked, since the stub texture holds no picture.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
		Assert.Contains("[NativeShare] share " + file + " | ", said);
		Assert.Contains("My total score is 3!", said);
	}

	/// <summary>
	/// The first Escape only shows the ad; the second one quits.
	/// </summary>
	[Fact]
	public void BackKeyShowsTheAdThenQuits()
	{
		Play(0, "Classic");
		Assert.Contains("[StartApp] ad shown", Do("key escape"));
		Assert.False(EngineHost.quit);
		Assert.Contains("[Application] quit", Do("key escape"));
	}
}
