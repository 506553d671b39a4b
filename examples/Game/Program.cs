using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The start: registers the scenes, loads the first one (or --scene NAME), plays a timed input script
// and prints what the screen shows.
//   dotnet run --project examples/Game -- [--scene NAME] [--seconds N] [SCRIPT|-]
// Script lines, TIME in seconds of real time ('#' starts a comment):
//   TIME key down KEY | TIME key up KEY          (KeyCode names: LeftArrow, Space, Escape ...)
//   TIME touch begin ID X Y | TIME touch move ID X Y | TIME touch end ID   (screen pixels, y from the bottom)
//   TIME click X Y | TIME click NAME              (NAME: an active object, clicked at its place, or a GUI item's text)
//   TIME hover X Y | TIME hover NAME              (moves the mouse there without clicking)
//   TIME pref KEY VALUE                           (PlayerPrefs; at time 0 before the first scene loads)
//   TIME quit
public static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static int Main (string[] args)
	{
		string scene = null, file = null;
		float seconds = -1;
		for (int i = 0; i < args.Length; i++) {
			if (args [i] == "--scene" && i + 1 < args.Length) {
				scene = args [++i];
			} else if (args [i] == "--seconds" && i + 1 < args.Length) {
				seconds = float.Parse (args [++i], Inv);
			} else if (args [i] == "-h" || args [i] == "--help") {
				Console.WriteLine ("usage: Game [--scene NAME] [--seconds N] [SCRIPT|-]");
				return 0;
			} else {
				file = args [i];
			}
		}
		string[] lines = file == "-" || (file == null && Console.IsInputRedirected) ? Console.In.ReadToEnd ().Split ('\n')
			: file != null ? File.ReadAllLines (file) : new string[0];
		var events = new List<(float time, string[] words, string line)> ();
		foreach (string raw in lines) {
			string line = raw.Split ('#') [0].Trim ();
			if (line.Length == 0) {
				continue;
			}
			string[] words = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
			float time;
			if (words.Length < 2 || !float.TryParse (words [0], NumberStyles.Float, Inv, out time)) {
				Console.WriteLine ("script: bad line: " + line);
				continue;
			}
			events.Add ((time, words.Skip (1).ToArray (), line));
		}
		events = events.OrderBy (e => e.time).ToList ();
		float end = seconds >= 0 ? seconds : (events.Count > 0 ? events.Last ().time : 0) + 2;

		Host.Reset ();
		Host.Output = Print;
		Scenes.Register ();
		int next = 0;
		while (next < events.Count && events [next].time <= 0 && events [next].words [0] == "pref") {
			Apply (events [next++]);
		}
		if (scene == null) {
			Host.LoadScene (0);
		} else {
			Host.LoadScene (scene);
		}
		// A snapshot follows each event, each whole second and the first frame of each scene loaded.
		float snapAt = 1;
		int loads = Host.Scenes.Count;
		bool quit = false, want = true;
		while (!quit && Host.realTime < end - 1e-4f) {
			while (next < events.Count && events [next].time <= Host.realTime + 1e-4f) {
				quit |= !Apply (events [next++]);
				want = true;
			}
			if (quit) {
				break;
			}
			Host.Step ();
			if (Host.Scenes.Count != loads) {
				loads = Host.Scenes.Count;
				want = true;
				continue;
			}
			if (want || Host.realTime >= snapAt - 1e-4f) {
				Snapshot ();
				want = false;
				while (Host.realTime >= snapAt - 1e-4f) {
					snapAt += 1;
				}
			}
		}
		if (want) {
			Snapshot ();
		}
		return Host.Errors.Count > 0 ? 1 : 0;
	}

	static string last;
	static int lastFrame, repeats;

	/// <summary>An output line; the same line again on the next frames is counted, not repeated.</summary>
	static void Print (string line)
	{
		if (line == last && Time.frameCount - lastFrame <= 1) {
			repeats++;
		} else {
			Flush ();
			Console.WriteLine (Stamp () + line);
		}
		last = line;
		lastFrame = Time.frameCount;
	}

	static void Flush ()
	{
		if (repeats > 0) {
			Console.WriteLine (Stamp () + "(" + repeats + " more times: " + last + ")");
		}
		repeats = 0;
	}

	static string Stamp ()
	{
		return Host.realTime.ToString ("0.00", Inv).PadLeft (7) + "  ";
	}

	/// <summary>Feeds one script event to the host; false for quit.</summary>
	static bool Apply ((float time, string[] words, string line) e)
	{
		Flush ();
		Console.WriteLine (Stamp () + "> " + string.Join (" ", e.words));
		string[] w = e.words;
		try {
			switch (w [0] + " " + (w.Length > 1 ? w [1] : "")) {
			case "key down":
				Host.KeyDown (Enum.Parse<KeyCode> (w [2]));
				break;
			case "key up":
				Host.KeyUp (Enum.Parse<KeyCode> (w [2]));
				break;
			case "touch begin":
				Host.TouchBegin (int.Parse (w [2]), Point (w, 3));
				break;
			case "touch move":
				Host.TouchMove (int.Parse (w [2]), Point (w, 3));
				break;
			case "touch end":
				Host.TouchEnd (int.Parse (w [2]));
				break;
			case "quit ":
				return false;
			default:
				if (w [0] == "click" || w [0] == "hover") {
					Click (w);
				} else if (w [0] == "pref") {
					PlayerPrefs.SetInt (w [1], int.Parse (w [2]));
				} else {
					Console.WriteLine (Stamp () + "script: unknown command: " + e.line);
				}
				break;
			}
		} catch (Exception x) when (x is FormatException || x is ArgumentException || x is IndexOutOfRangeException) {
			Console.WriteLine (Stamp () + "script: bad line: " + e.line);
		}
		return true;
	}

	static Vector2 Point (string[] w, int i)
	{
		return new Vector2 (float.Parse (w [i], Inv), float.Parse (w [i + 1], Inv));
	}

	static void Click (string[] w)
	{
		float x;
		if (w.Length == 3 && float.TryParse (w [1], NumberStyles.Float, Inv, out x)) {
			Target (w [0], Point (w, 1));
			return;
		}
		string name = string.Join (" ", w.Skip (1));
		GameObject go = Host.Objects.Where (g => g.activeInHierarchy && g.name == name)
			.OrderBy (g => g.GetComponent<Collider2D> () ? 0 : 1).FirstOrDefault ();
		Host.GuiItem item = Host.Gui.FirstOrDefault (i => i.text == name);
		if (go == null && item != null) {
			Target (w [0], new Vector2 (item.rect.x + item.rect.width / 2, Screen.height - item.rect.y - item.rect.height / 2));
		} else if (go == null) {
			Console.WriteLine (Stamp () + "script: no active object or GUI item named " + name);
		} else {
			Target (w [0], Host.WorldToScreen (go.transform.position));
		}
	}

	static void Target (string verb, Vector2 p)
	{
		if (verb == "hover") {
			Host.MouseMove (p);
		} else {
			Host.Click (p);
		}
	}

	static string Hex (Color c)
	{
		return "#" + string.Concat (new[] { c.r, c.g, c.b, c.a }.Take (c.a < 1 ? 4 : 3).Select (f => Mathf.RoundToInt (Mathf.Clamp (f, 0, 1) * 255).ToString ("x2")));
	}

	static string Show (string text, Color c)
	{
		return "\"" + text.Replace ("\n", "/") + "\"" + (c == Color.white ? "" : Hex (c));
	}

	/// <summary>One or two lines: the scene, its texts and GUI, and the characters alive.</summary>
	static void Snapshot ()
	{
		Flush ();
		var texts = new List<string> ();
		var alive = new List<string> ();
		foreach (GameObject g in Host.Objects) {
			if (!g.activeInHierarchy) {
				continue;
			}
			TextMesh tm = g.GetComponent<TextMesh> ();
			if (tm && tm.text.Trim ().Length > 0) {
				texts.Add (Show (tm.text, tm.color));
			}
			UnityEngine.UI.Text t = g.GetComponent<UnityEngine.UI.Text> ();
			if (t && t.enabled && t.text.Trim ().Length > 0) {
				texts.Add (Show (t.text, t.color));
			}
			Switch sw = g.GetComponent<Switch> ();
			if (sw) {
				texts.Add (g.name + (sw.isOn ? ":on" : ":off"));
			}
			FollowTarget ft = g.GetComponent<FollowTarget> ();
			if (g.GetComponent<Character> () && !g.GetComponent<DeathAnimation> () || ft && ft.sprt.enabled) {
				Vector3 p = g.transform.position;
				alive.Add (g.name.Replace ("(Clone)", "") + (ft ? " " + ft.anim.currentState : "") + "(" + p.x.ToString ("0.0", Inv) + "," + p.y.ToString ("0.0", Inv) + ")");
			}
		}
		Camera cam = Camera.main;
		string head = Stamp () + "[" + Host.SceneName + (cam ? " bg" + Hex (cam.backgroundColor) + " cam(" + cam.transform.position.x.ToString ("0.0", Inv) + "," + cam.transform.position.y.ToString ("0.0", Inv) + ")" : "") + (Time.timeScale != 1 ? " timeScale " + Time.timeScale : "") + "] ";
		Console.WriteLine (head + string.Join (" ", texts)
			+ (Host.Gui.Count > 0 ? " | gui: " + string.Join (" ", Host.Gui.Select (i => i.kind + " \"" + (i.text ?? "").Replace ("\n", "/") + "\"")) : ""));
		if (alive.Count > 0) {
			Console.WriteLine (new string (' ', 9) + "alive: " + string.Join (" ", alive));
		}
	}
}
