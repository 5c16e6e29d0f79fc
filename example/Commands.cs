/*
 * Turns one typed line into changes to the scripted Input state, to the scene's objects, or into
 * calls on Host. Run splits the line on whitespace and picks an action by its first word. Input
 * commands set Input fields and then call Host.Frame, either directly or through Mouse and Touch.
 * The axis, mouse and pause commands change state without playing a frame. Move, Send and Show
 * look objects up through Find, which prints a note and returns null when no active object has
 * that name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStub;

// The typed commands. Each input command plays its own frames: key, click and tap two (press, then
// release), hold, release, press and drag one.
public static class Commands
{
	public static void Run(string line)
	{
		// Blank lines and lines starting with # do nothing.
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// rest keeps every word after the command, so "show Main Camera" looks up "Main Camera".
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "wait": Host.Wait(F(w[1])); break;
			case "key": Input.Press(w[1]); Host.Frame(); Input.Release(w[1]); Host.Frame(); break;
			case "hold": Input.Press(w[1]); Host.Frame(); break;
			// With three words, "release X Y" is a mouse release at that point; this guarded case
			// has to come before the plain key release.
			case "release" when w.Length == 3: Mouse(w, false); break;
			case "release": Input.Release(w[1]); Host.Frame(); break;
			case "axis": Input.SetAxis(w[1], F(w[2])); break;
			case "click": Mouse(w, true); Mouse(w, false); break;
			case "press": Mouse(w, true); break;
			case "drag": Input.mousePosition = new Vector3(F(w[1]), F(w[2])); Host.Frame(); break;
			// Each frame replaces Input.touches with a single touch, so a tap is one Began frame
			// and then one Ended frame at the same point.
			case "tap": Touch(w, TouchPhase.Began); Touch(w, TouchPhase.Ended); break;
			case "mouse": Input.mousePresent = w[1] == "on"; break;
			case "pause": Host.SendAll("OnApplicationPause", true); break;
			case "screen": Screen(); break;
			case "send": Send(w); break;
			case "move": Move(w); break;
			case "show": Show(Find(rest)); break;
			default: Host.Print("unknown command: " + line); break;
		}
	}

	/// <summary>
	/// Invariant culture: "0.5" parses the same way on any locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Mouse(string[] w, bool down)
	{
		Input.mousePosition = new Vector3(F(w[1]), F(w[2]));
		if (down) Input.Press("mouse0"); else Input.Release("mouse0");
		Host.Frame();
	}

	static void Touch(string[] w, TouchPhase phase)
	{
		Input.touches = new[] { new UnityEngine.Touch { position = new Vector2(F(w[1]), F(w[2])), phase = phase } };
		Host.Frame();
	}

	static GameObject Find(string name)
	{
		var g = GameObject.Find(name);
		if (!g) Host.Print("no active object named " + name);
		return g;
	}

	// move OBJECT X Y Z
	static void Move(string[] w)
	{
		// The name is every word between the command and the last three, so "move Main Camera 1 2
		// 3" takes two words and joins them with one space.
		var g = Find(string.Join(" ", w.Skip(1).Take(w.Length - 4)));
		if (g) g.transform.position = new Vector3(F(w[w.Length - 3]), F(w[w.Length - 2]), F(w[w.Length - 1]));
	}

	// send OBJECT METHOD [ARG]: ARG is passed as a whole number, a number or text.
	static void Send(string[] w)
	{
		// An int parse is tried before a float parse, so "3" arrives as an int, "2.5" as a float
		// and anything else as the text itself.
		object arg = w.Length < 4 ? null : int.TryParse(w[3], out int i) ? i : float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : (object)w[3];
		var g = Find(w[1]);
		if (!g) return;
		if (arg == null) g.SendMessage(w[2]); else g.SendMessage(w[2], arg);
	}

	static void Screen()
	{
		foreach (var r in GUI.screen) Host.Print(r.ToString());
		// A text mesh without a Renderer gives null, which is not equal to true, so it is skipped.
		foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)))
			if (t.GetComponent<Renderer>()?.enabled == true) Host.Print("text " + t.name + " \"" + t.text + "\"");
	}

	static void Show(GameObject g)
	{
		if (!g) return;
		Host.Print(g.name + " active " + g.activeSelf + " position " + g.transform.position);
		foreach (var c in g.GetComponents<Component>())
		{
			var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
				.Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || f.FieldType == typeof(Vector2) || f.FieldType == typeof(Vector3))
				.Select(f => f.Name + "=" + f.GetValue(c));
			string enabled = c is Behaviour b ? " enabled " + b.enabled : "";
			Host.Print("  " + c.GetType().Name + enabled + " " + string.Join(" ", fields));
		}
	}
}
