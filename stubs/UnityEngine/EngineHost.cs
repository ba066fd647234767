/*
 * Stand-in for the engine's player loop (UnityEngine): scenes, the scripts' lifecycle called by
 * reflection (Awake, OnEnable, Start, Update, OnDestroy), coroutines and fixed frames of 1/60 s.
 * The host program (example/) registers the scenes and runs the frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
	public class Scene
	{
		public string name;
		internal readonly List<GameObject> roots = new List<GameObject>();
	}
}

namespace UnityEngine
{
	public static class EngineHost
	{
		class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; public int resumeFrame; public string invoke; }

		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static string pendingScene;
		static bool loading;
		internal static Scene activeScene;
		internal static int frame;
		internal static double clock;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static bool quit;

		public static void Register(string sceneName, Action build) => builders[sceneName] = build;

		public static void Reset()
		{
			quit = false;
			routines.Clear();
			activeScene = null;
			pendingScene = null;
			Time.timeScale = 1;
			clock = 0;
		}

		public static IEnumerable<GameObject> Roots => activeScene.roots.ToList();

		// The key is down in one frame and up in the next.
		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
			Frame();
			keysDown.Clear();
			keysUp.Add(key);
			Frame();
			keysUp.Clear();
		}

		internal static void RequestScene(string sceneName) => pendingScene = sceneName;

		public static void LoadScene(string sceneName)
		{
			if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
			if (activeScene != null)
				foreach (var root in Roots) Object.Destroy(root);
			routines.Clear();
			activeScene = new Scene { name = sceneName };
			loading = true;
			builders[sceneName]();
			loading = false;
			foreach (var root in Roots) Activate(root);
		}

		// Runs Start on every active script that has not started yet.
		public static void StartPending()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (var b in Behaviours().Where(b => !b.started))
				{
					b.started = again = true;
					Call(b, "Start");
				}
			}
		}

		public static void Frame()
		{
			StartPending();
			clock += Time.deltaTime;
			foreach (var b in Behaviours().Where(b => b.started))
				if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (var r in routines.ToList())
			{
				// A coroutine keeps running while its object is inactive and stops only when the
				// object is destroyed. The engine stops an object's coroutines when the object is
				// deactivated.
				if (r.owner.destroyed) routines.Remove(r);
				else if (r.resumeFrame == 0 ? clock + 1e-6 >= r.resumeAt : frame >= r.resumeFrame) Step(r);
			}
			frame++;
			if (pendingScene != null)
			{
				var next = pendingScene;
				pendingScene = null;
				LoadScene(next);
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string invoke = null)
		{
			var r = new Routine { owner = owner, body = body, invoke = invoke };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName) => routines.RemoveAll(r => r.owner == owner && r.invoke == methodName);

		static void Step(Routine r)
		{
			if (!r.body.MoveNext()) { routines.Remove(r); return; }
			if (r.body.Current is WaitForSeconds wait) { r.resumeFrame = 0; r.resumeAt = clock + wait.seconds; }
			else r.resumeFrame = frame + 1;
		}

		internal static IEnumerable<GameObject> SceneObjects(bool activeOnly) =>
			activeScene == null ? Enumerable.Empty<GameObject>() : Roots.SelectMany(r => GameObject.Tree(r, activeOnly));

		static List<MonoBehaviour> Behaviours() => SceneObjects(true).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		internal static void Call(MonoBehaviour b, string method) =>
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);

		internal static void AddRoot(GameObject go)
		{
			go.scene = activeScene;
			activeScene?.roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) => activeScene?.roots.Remove(go);

		// Awake (once) and OnEnable for every script that has just become active.
		internal static void Activate(GameObject go)
		{
			if (loading || !go.activeInHierarchy) return;
			foreach (var g in GameObject.Tree(go, true).ToList())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (b.onEnabled || !g.activeInHierarchy) continue;
					b.onEnabled = true;
					if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
					Call(b, "OnEnable");
				}
		}

		internal static void Deactivate(GameObject go)
		{
			// No OnDisable is called here, unlike the engine, which calls it on each script that
			// stops being active.
			foreach (var b in GameObject.Tree(go).SelectMany(g => g.components.OfType<MonoBehaviour>())) b.onEnabled = false;
		}

		internal static void DestroyTree(GameObject go)
		{
			var tree = GameObject.Tree(go).ToList();
			foreach (var b in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken)) Call(b, "OnDestroy");
			foreach (var g in tree)
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
		}
	}
}
