// Does the engine's part: loads the first scene, runs frames and turns typed commands into the
// player's input, printing what the screen would show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start has to run before Command's click, down, up and show, which reach the scene through
/// EngineHost.Roots and so need a loaded scene.
/// </summary>
public static class Host
{
	public static void Start()
	{
		EngineHost.Reset();
		Scenes.Register();
		// Loading runs Awake and OnEnable of the splash scripts now; their Start waits for the
		// StartPending at the head of the first command.
		EngineHost.LoadScene("SplashScreen");
	}

	public static void Run(TextReader input)
	{
		Start();
		string line;
		// Reading stops at the end of input or as soon as a script has set EngineHost.quit.
		while (!EngineHost.quit && (line = input.ReadLine()) != null)
		{
			// With piped input each command is echoed, so the printed output reads as a
			// transcript.
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			Command(line);
		}
	}

	public static void Command(string line)
	{
		EngineHost.StartPending();
		// At most two parts: in "click Canvas/Settings" everything after the first space stays
		// whole, and a blank line gives one empty word that the empty case ignores.
		var words = line.Trim().Split(' ', 2);
		var arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				// Seconds become frames of 1/60 s: "wait 0.5" runs 30 frames and "wait 0.01"
				// rounds up to 1. A missing or non-numeric argument makes float.Parse throw.
				for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i > 0 && !EngineHost.quit; i--)
					EngineHost.Frame();
				break;
			case "click": Click(arg); break;
			case "down": Pointer(arg, true); break;
			case "up": Pointer(arg, false); break;
			// Escape is the only key; "key" with anything else falls through to the
			// unknown-command line.
			case "key" when arg == "escape": EngineHost.PressKey(KeyCode.Escape); break;
			case "show": Show(); break;
			case "": break;
			default: Console.WriteLine("unknown command: " + line + " (wait S, click PATH, down PATH, up PATH, key escape, show)"); break;
		}
	}

	// PATH is names joined by '/' from a root of the scene; a number picks a child by its index.
	public static GameObject Find(string path)
	{
		var names = path.Split('/');
		// Only the first name is matched against the roots, and among equal names the first match
		// wins; "Canvas/0" is the first child of the first root named Canvas.
		var found = EngineHost.Roots.FirstOrDefault(r => r.name == names[0]);
		foreach (var name in names.Skip(1))
		{
			if (found == null) break;
			var t = found.transform;
			// A name that parses as a number is always taken as an index. An index past the end
			// gives null, and a child named "2" cannot be reached by its name.
			found = int.TryParse(name, out var i)
				? (i < t.childCount ? t.GetChild(i).gameObject : null)
				: t.Cast<Transform>().FirstOrDefault(child => child.name == name)?.gameObject;
		}
		return found;
	}

	// Input reaches only active objects, and nothing while the EventSystem is inactive.
	static GameObject Reachable(string path)
	{
		var target = Find(path);
		var eventSystem = Find("EventSystem");
		if (eventSystem == null || !eventSystem.activeInHierarchy) Console.WriteLine("input is blocked");
		else if (target == null || !target.activeInHierarchy) Console.WriteLine("nothing active at " + path);
		else return target;
		return null;
	}

	static void Click(string path)
	{
		var target = Reachable(path);
		if (target == null) return;
		// Any Selectable that is not a Button is treated as a Toggle, and clicking it flips its
		// isOn.
		var selectable = target.GetComponent<Selectable>();
		if (selectable == null) Console.WriteLine("no button or toggle at " + path);
		else if (!selectable.interactable) Console.WriteLine(path + " is not interactable");
		else if (selectable is Button button) button.onClick.Invoke();
		else ((Toggle)selectable).isOn = !((Toggle)selectable).isOn;
	}

	// The event goes to the first object up from the target that handles it.
	static void Pointer(string path, bool down)
	{
		for (var t = Reachable(path)?.transform; t != null; t = t.parent)
		{
			if (down && t.GetComponent<IPointerDownHandler>() is IPointerDownHandler d) { d.OnPointerDown(new PointerEventData()); return; }
			if (!down && t.GetComponent<IPointerUpHandler>() is IPointerUpHandler u) { u.OnPointerUp(new PointerEventData()); return; }
		}
	}

	static void Show()
	{
		Console.WriteLine("[scene " + SceneManager.GetActiveScene().name + "]");
		foreach (var root in EngineHost.Roots) Print(root, "");
	}

	static void Print(GameObject g, string indent)
	{
		// An object that is switched off itself hides its whole subtree from the printout.
		if (!g.activeSelf) return;
		var rect = g.GetComponent<RectTransform>();
		if (g.GetComponent<TilesRow>() != null)
		{
			// A tile row prints on one line, with its height, its rounded y and each child's kind,
			// e.g. " h=150 y=-300: black empty empty empty", followed by the row's texts.
			Console.WriteLine(indent + g.name + " h=" + rect.rect.height + " y=" + Math.Round(rect.localPosition.y) + ":"
				+ string.Concat(g.transform.Cast<Transform>().Select(Tile)));
			foreach (var text in g.GetComponentsInChildren<Text>())
				Console.WriteLine(indent + "  " + text.transform.parent.name + "/" + text.name + Describe(text.gameObject));
			return;
		}
		Console.WriteLine(indent + g.name + Describe(g));
		foreach (Transform child in g.transform) Print(child.gameObject, indent + "  ");
	}

	public static string Tile(Transform t)
	{
		var tile = t.GetComponent<PianoTile>();
		// The bomb image is checked before the colour, so a bomb tile reads as bomb whatever its
		// alpha. Only a tile without a PianoTile, such as one from the MultiTile prefab, reads as
		// long.
		var kind = tile == null ? "long" : tile.bombImg.enabled ? "bomb" : t.GetComponent<Image>().color.a == 0 ? "empty" : "black";
		var played = t.GetComponent<Animation>().lastPlayed;
		return " " + kind + (played == null ? "" : "<" + played + ">");
	}

	static string Describe(GameObject g)
	{
		var s = "";
		if (g.GetComponent<Text>() is Text text) s += " \"" + text.text + "\"";
		if (g.GetComponent<Toggle>() is Toggle toggle) s += toggle.isOn ? " [on]" : " [off]";
		if (g.GetComponent<Selectable>() is Selectable selectable && !selectable.interactable) s += " (not interactable)";
		if (g.GetComponent<AudioSource>() is AudioSource audio)
			s += (audio.isPlaying ? " playing " : audio.isPaused ? " paused " : " stopped ") + audio.clip?.name;
		if (g.GetComponent<Animation>()?.lastPlayed is string played) s += " <" + played + ">";
		// fill appears only below 1, with two decimals: 0.5 prints " fill=0.50".
		if (g.GetComponent<Image>() is Image image && image.fillAmount < 1) s += " fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
		return s;
	}
}
