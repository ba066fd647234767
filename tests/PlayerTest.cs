// Drives the game through the example's scenes and the host's commands, as a player would, each
// test with fresh saved data.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayerTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected PlayerTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "piano-" + Guid.NewGuid()));
		Console.SetOut(output);
		UnityEngine.Random.InitState(3);
		Host.Start();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
		Environment.SetEnvironmentVariable("PIANO_TEST_MODE", null);
	}

	protected string Do(params string[] commands)
	{
		int start = output.ToString().Length;
		foreach (var command in commands) Host.Command(command);
		return output.ToString().Substring(start);
	}

	protected static GameObject At(string path) => Host.Find(path);
	protected static T At<T>(string path) => Host.Find(path).GetComponent<T>();
	protected static string TextAt(string path) => At<Text>(path).text;
	protected static bool Shown(string path) => At(path)?.activeInHierarchy == true;
	protected static int Pref(string key) => PlayerPrefs.GetInt(key, -1);
	protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

	protected string Menu() => Do("wait 2", "show");

	protected void Play(int song, string mode)
	{
		Menu();
		Do("click Canvas/ScrollView/Songs/" + song, "click Canvas/ModePanel/" + mode, "wait 0.1");
	}

	protected static Transform[] Rows => At("Canvas/Controller").transform.Cast<Transform>().OrderBy(r => r.localPosition.y).ToArray();

	// The lowest black or long tile not played yet, as a path, once a player would reach it.
	protected static string Next()
	{
		foreach (var row in Rows.Where(r => r.localPosition.y - ((RectTransform)r).rect.height / 2 < 0))
			for (int i = 0; i < 4; i++)
				if (Host.Tile(row.GetChild(i)) is " black" or " long") return "Canvas/Controller/" + row.name + "/tile" + i;
		return null;
	}

	// Taps the next tile; a long one is held for `hold` seconds. Answers the time waited.
	protected float Tap(float hold = 0.1f)
	{
		var path = Next();
		if (path == null) return 0;
		if (At<PianoTile>(path) != null)
		{
			Do("down " + path);
			return 0;
		}
		Do("down " + path, "wait " + hold, "up " + path);
		return hold;
	}

	// Plays well for about `seconds`.
	protected void Bot(float seconds)
	{
		for (float t = 0; t < seconds - 0.05f; t += 0.1f)
			if (Tap() == 0) Do("wait 0.1");
	}

	// How far the top row moves in 0.1 s, in canvas units.
	protected float Moved()
	{
		var row = Rows[^1];
		float y = row.localPosition.y;
		Do("wait 0.1");
		return y - row.localPosition.y;
	}

	// Plays well until the next tile to tap is in the named row, and answers its path.
	protected string PlayUntil(string row)
	{
		while (Next()?.StartsWith("Canvas/Controller/" + row + "/") != true) Bot(0.1f);
		return Next();
	}
}
