/*
 * Stand-in for the engine's services (UnityEngine, UnityEngine.SceneManagement): time, scenes,
 * PlayerPrefs kept in a file, Resources read from JSON files, keys, the application, logging,
 * the screen and random numbers. Only the members that the game and its host call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Unlike Unity, where deltaTime is the measured frame time, this stub gives a fixed
		/// sixtieth of a second scaled by timeScale.
		/// </summary>
		public static float deltaTime => (float)(timeScale / 60.0);
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => EngineHost.keysUp.Contains(key);
	}

	public static class Application
	{
		// PERSISTENT_DATA_PATH points the folder elsewhere, as the tests do.
		public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PianoTiles");

		public static void Quit()
		{
			Console.WriteLine("[Application] quit");
			EngineHost.quit = true;
		}

		/// <summary>
		/// The stub only prints the link, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("[Application] open " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen
	{
		/// <summary>
		/// The stub always reports a 720 by 1280 screen, while Unity reports the real display size.
		/// </summary>
		public static int width => 720;
		public static int height => 1280;
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) => generator = new System.Random(seed);
		public static int Range(int min, int max) => generator.Next(min, max);
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public static class Mathf
	{
		public static float Min(float a, float b) => Math.Min(a, b);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string file;

		static Dictionary<string, int> Values
		{
			get
			{
				var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (path != file)
				{
					file = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path)) : new Dictionary<string, int>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;

		/// <summary>
		/// The stub rewrites the whole file on every call, while Unity keeps values in memory until
		/// Save or quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	// Reads Resources/<path>.json: component names, each with the public field values to set.
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static Object Load(string path, Type type)
		{
			if (!loaded.TryGetValue(path, out var prefab))
			{
				var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				if (!File.Exists(file)) return null;
				prefab = new GameObject(Path.GetFileName(path), false);
				using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
					foreach (var component in doc.RootElement.EnumerateObject())
					{
						var t = typeof(Resources).Assembly.GetTypes().First(x => x.Name == component.Name);
						var c = prefab.AddComponentQuiet(t);
						foreach (var field in component.Value.EnumerateObject())
						{
							var f = t.GetField(field.Name);
							f.SetValue(c, field.Value.Deserialize(f.FieldType, options));
						}
					}
				loaded[path] = prefab;
			}
			return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Loads at the end of the frame, as the engine does.
		public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
		public static Scene GetActiveScene() => EngineHost.activeScene;
	}
}
