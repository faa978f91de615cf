/*
 * Sets up a fresh host, registers the scenes and sends every printed line and scene-load notice
 * into Log. Each input method sets mouse or key state and then runs one frame, so the game sees
 * every change before the next command. Run splits a text line into a command and its argument and
 * calls those methods. Find resolves slash-separated names and prefers active objects, and Show
 * writes a subtree out as indented text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the example's commands on the Unity stand-in: loads a scene, moves the mouse, presses
/// keys, runs game time and prints what is there. The tests drive the same class.
/// </summary>
public class Session
{
	public readonly List<string> Log = new List<string> ();
	readonly bool echo;

	public Session (bool echo = false)
	{
		this.echo = echo;
		UnityHost.Reset ();
		Scenes.RegisterAll ();
		UnityHost.Output = Print;
		UnityHost.SceneLoaded -= SceneLoaded;
		UnityHost.SceneLoaded += SceneLoaded;
	}

	void SceneLoaded (string name)
	{
		Print ("[scene] " + name);
	}

	void Print (string line)
	{
		Log.Add (line);
		if (echo)
			Console.WriteLine (line);
	}

	/// <summary>Everything printed so far, one line each.</summary>
	public string Text { get { return string.Join ("\n", Log); } }

	public void Load (string scene)
	{
		UnityHost.LoadScene (scene);
		// One frame after the load lets the new scene run before the next command.
		UnityHost.Frame ();
	}

	public void Wait (float seconds)
	{
		UnityHost.Run (seconds);
	}

	/// <summary>Runs game time until the line appears in the output, or the time is up.</summary>
	public bool WaitFor (string text, float seconds)
	{
		// Each step is one frame of 1/60 s, so 2 seconds is at most 120 frames. The check comes
		// before the frame, and it searches the whole log, including lines printed before this
		// call, so such a line returns true without any frame running.
		for (float t = 0f; t < seconds; t += 1f / 60f) {
			if (Text.Contains (text))
				return true;
			UnityHost.Frame ();
		}
		return Text.Contains (text);
	}

	public void Move (Vector3 world)
	{
		Camera cam = Camera.main;
		// Without a main camera, the world point is used as the screen position as it is.
		UnityHost.SetMousePosition (cam != null ? cam.WorldToScreenPoint (world) : world);
		UnityHost.Frame ();
	}

	public void Move (string path)
	{
		Move (PointOf (Find (path)));
	}

	public void Down (string path)
	{
		// A null path presses wherever the mouse already is.
		if (path != null)
			Move (path);
		UnityHost.SetMouseButton (0, true);
		UnityHost.Frame ();
	}

	public void Up ()
	{
		UnityHost.SetMouseButton (0, false);
		UnityHost.Frame ();
	}

	public void Click (string path)
	{
		Down (path);
		Up ();
	}

	public void Key (KeyCode key, string how = null)
	{
		// With how null, the key is pressed and released over two frames; "down" only presses and
		// "up" only releases.
		if (how != "up") {
			UnityHost.SetKey (key, true);
			UnityHost.Frame ();
		}
		if (how != "down") {
			UnityHost.SetKey (key, false);
			UnityHost.Frame ();
		}
	}

	/// <summary>The object at PATH: names from the root joined by '/', active ones first.</summary>
	public static GameObject Find (string path)
	{
		// Splits into at most two parts: the root's name and the rest, which FindActive follows
		// level by level.
		string[] parts = path.Split (new char[] { '/' }, 2);
		GameObject found = null;
		foreach (GameObject root in UnityHost.RootObjects) {
			if (root.name != parts [0])
				continue;
			GameObject go = root;
			if (parts.Length > 1) {
				Transform child = FindActive (root.transform, parts [1]);
				go = child != null ? child.gameObject : null;
			}
			// Among roots with the same name, the first match stays unless a later one is active
			// and it is not.
			if (go != null && (found == null || (go.activeInHierarchy && !found.activeInHierarchy)))
				found = go;
		}
		if (found == null)
			throw new ArgumentException ("no object at " + path);
		return found;
	}

	static Transform FindActive (Transform parent, string path)
	{
		string[] parts = path.Split (new char[] { '/' }, 2);
		Transform fallback = null;
		foreach (Transform child in parent) {
			if (child.name != parts [0])
				continue;
			Transform t = parts.Length > 1 ? FindActive (child, parts [1]) : child;
			// The first active match returns at once; otherwise the first inactive match is kept
			// to fall back on.
			if (t != null && t.gameObject.activeInHierarchy)
				return t;
			if (fallback == null)
				fallback = t;
		}
		return fallback;
	}

	/// <summary>Where a click on the object lands: its collider's centre, else its position.</summary>
	static Vector3 PointOf (GameObject go)
	{
		Collider2D col = go.GetComponent<Collider2D> ();
		return col != null ? col.bounds.center : go.transform.position;
	}

	/// <summary>The active objects under PATH (all roots when empty), one a line.</summary>
	public string Show (string path = null)
	{
		StringBuilder sb = new StringBuilder ();
		if (string.IsNullOrEmpty (path)) {
			foreach (GameObject root in UnityHost.RootObjects)
				Show (root.transform, 0, sb);
		} else {
			Show (Find (path).transform, 0, sb);
		}
		return sb.ToString ();
	}

	static void Show (Transform t, int depth, StringBuilder sb)
	{
		// Uses activeSelf, and returns before the children, so an inactive object hides its whole
		// subtree.
		if (!t.gameObject.activeSelf)
			return;
		Vector3 p = t.position;
		// Invariant culture with up to two decimals, so 4.4 prints as "4.4" with a dot on any
		// locale.
		sb.Append (' ', depth * 2).Append (t.name).Append (string.Format (CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y));
		Vector3 s = t.localScale;
		if (s != Vector3.one)
			sb.Append (string.Format (CultureInfo.InvariantCulture, " scale ({0:0.##}, {1:0.##})", s.x, s.y));
		EduUtils.Visual.ObjectSequence seq = t.GetComponent<EduUtils.Visual.ObjectSequence> ();
		if (seq != null && seq.CurrentChild != null)
			sb.Append (" showing ").Append (seq.CurrentChildIndex).Append (' ').Append (seq.CurrentChild.name);
		SpriteRenderer sr = t.GetComponent<SpriteRenderer> ();
		if (sr != null && !sr.enabled)
			sb.Append (" hidden");
		if (sr != null && sr.color != Color.white)
			sb.Append (" color ").Append (sr.color);
		Collider2D col = t.GetComponent<Collider2D> ();
		if (col != null && !col.enabled)
			sb.Append (" collider off");
		sb.Append ('\n');
		foreach (Transform child in t)
			Show (child, depth + 1, sb);
	}

	/// <summary>Plays one command line; false on quit.</summary>
	public bool Run (string line)
	{
		string[] w = line.Trim ().Split (new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w [0].StartsWith ("#"))
			return true;
		// The argument is everything after the first word, inner spaces kept, so "show  Moles"
		// gives "Moles".
		string arg = w.Length > 1 ? line.Trim ().Substring (w [0].Length).Trim () : null;
		switch (w [0]) {
		case "wait":
			Wait (float.Parse (w [1], CultureInfo.InvariantCulture));
			break;
		case "click":
			Click (arg);
			break;
		case "down":
			Down (arg);
			break;
		case "up":
			Up ();
			break;
		case "move":
			float x, y;
			// Exactly two numbers make a world point, as in "move 1 2"; anything else is taken as
			// a path.
			if (w.Length == 3 && float.TryParse (w [1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse (w [2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				Move (new Vector3 (x, y, 0f));
			else
				Move (arg);
			break;
		case "key":
			Key ((KeyCode)Enum.Parse (typeof(KeyCode), w [1], true), w.Length > 2 ? w [2] : null);
			break;
		case "show":
			// Trims the last newline so the tree goes into the log as one entry without a blank
			// line.
			Print (Show (arg).TrimEnd ('\n'));
			break;
		case "quit":
			return false;
		default:
			// Unknown words are reported but return true, so a script keeps running.
			Print ("unknown command: " + w [0]);
			break;
		}
		return true;
	}
}
