// The typed commands (DESIGN.md "The start"): each runs one action of the player or of the engine, steps the
// frames it needs and returns what it prints. Objects are named by path from a root object ("A/B/C"); "B#2" is the
// second of several siblings named B.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

static class Commands
{
	/// <summary>
	/// Numbers in commands are parsed with the invariant culture, so "0.5" reads the same whatever
	/// the system's locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static string Run(string line)
	{
		// A null separator array splits on any whitespace and empty entries are dropped, so extra
		// spaces are harmless; a blank line returns an empty string, which Main does not print.
		var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		try
		{
			switch (a[0])
			{
				// Each case matches only its exact word count, so a known command with the wrong
				// number of words falls through to the unknown-command error.
				case "run" when a.Length == 2:
					EngineHost.Run(float.Parse(a[1], Inv));
					// The active scene is reported because running time can move the game to
					// another scene.
					return "ran " + a[1] + " s, scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
				case "press" when a.Length == 2: return Press(a[1]);
				case "call" when a.Length == 3 || a.Length == 4: return Call(a[1], a[2], a.Length == 4 ? a[3] : null);
				case "key" when a.Length == 2:
					if (!Enum.TryParse(a[1], true, out KeyCode key)) return "error: no key " + a[1];
					EngineHost.PressKey(key);
					EngineHost.Step();
					return "key " + key;
				case "touch" when a.Length == 3:
					var p = Point(a[1], a[2]);
					// A touch is a press held for one frame, then a release at the same point on
					// the next frame.
					EngineHost.SetMouse(p, true); EngineHost.Step();
					EngineHost.SetMouse(p, false); EngineHost.Step();
					return "touched " + a[1] + " " + a[2];
				case "drag" when a.Length == 5:
					Vector3 from = Point(a[1], a[2]), to = Point(a[3], a[4]);
					EngineHost.SetMouse(from, true); EngineHost.Step();
					// The drag moves in ten equal steps, one frame each: from (0,0) to (100,0) the
					// held pointer stands at 10, 20 and so on up to 100, then it is released at
					// the end point, twelve frames in all.
					for (int i = 1; i <= 10; i++) { EngineHost.SetMouse(Vector3.Lerp(from, to, i / 10f), true); EngineHost.Step(); }
					EngineHost.SetMouse(to, false); EngineHost.Step();
					return "dragged";
				case "collide" when a.Length == 3:
				case "trigger" when a.Length == 3:
					GameObject x = EngineHost.Find(a[1]), y = EngineHost.Find(a[2]);
					if (x == null || y == null) return "error: no object " + (x == null ? a[1] : a[2]);
					// Collide and trigger share the lookup and the frame step; only the first word
					// picks which message is sent.
					if (a[0] == "collide") EngineHost.SendCollision(x, y); else EngineHost.SendTrigger(x, y);
					EngineHost.Step();
					return a[0] + " " + a[1] + " " + a[2];
				case "show" when a.Length <= 2: return Show(a.Length == 2 ? a[1] : null);
				case "focus" when a.Length == 2 && (a[1] == "on" || a[1] == "off"):   // the app goes to the background and back
					EngineHost.SetFocus(a[1] == "on");
					EngineHost.Step();
					return "focus " + a[1];
				case "quit": Application.Quit(); return "bye";   // as the player quitting: PlayerPrefs are written
			}
			return "error: unknown command: " + line;
		}
		catch (FormatException) { return "error: bad number in: " + line; }
	}

	static Vector3 Point(string x, string y) => new Vector3(float.Parse(x, Inv), float.Parse(y, Inv), 0f);

	static string Press(string path)
	{
		var go = EngineHost.Find(path);
		var button = go == null ? null : go.GetComponents<UIButton>().FirstOrDefault();
		if (button == null) return "error: no button at " + path;
		// Only the first UIButton on the object is pressed, and a frame is stepped whether or not
		// Press ran.
		bool ran = button.Press();
		EngineHost.Step();
		return ran ? "pressed " + path : "error: button " + path + " is disabled or inactive";
	}

	static string Call(string path, string target, string pressedPath)
	{
		var go = EngineHost.Find(path);
		if (go == null) return "error: no object " + path;
		// The last dot splits the component type from the method, and a missing dot or one at the
		// start is rejected.
		int dot = target.LastIndexOf('.');
		if (dot <= 0) return "error: expected COMPONENT.METHOD, got " + target;
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		var comp = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
		if (comp == null) return "error: no " + typeName + " on " + path;
		var methods = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == methodName).ToArray();
		// An overload whose parameter count fits the given argument is preferred; otherwise any
		// with zero or one parameter is taken, so an argument given to a parameterless method is
		// ignored.
		var method = methods.FirstOrDefault(m => m.GetParameters().Length == (pressedPath == null ? 0 : 1)) ?? methods.FirstOrDefault(m => m.GetParameters().Length <= 1);
		if (method == null) return "error: no public method " + methodName + " on " + typeName;
		var args = new object[method.GetParameters().Length];
		if (args.Length == 1)
		{
			if (pressedPath == null) return "error: " + target + " needs an argument";
			var pt = method.GetParameters()[0].ParameterType;
			// Primitive and string parameters are converted from the text itself; any other type
			// reads the text as an object path and passes that object, its transform or its
			// component of that type.
			if (pt.IsPrimitive || pt == typeof(string))
				args[0] = Convert.ChangeType(pressedPath, pt, Inv);   // a number or text that the wiring would pass
			else
			{
				var pressed = EngineHost.Find(pressedPath);
				if (pressed == null) return "error: no object " + pressedPath;
				args[0] = pt == typeof(GameObject) ? pressed : pt == typeof(Transform) ? pressed.transform : (object)pressed.GetComponent(pt);
				if (args[0] == null) return "error: no " + pt.Name + " on " + pressedPath;
			}
		}
		object result;
		// An exception thrown inside the called method is logged rather than ending the command,
		// which still reports the call.
		try { result = method.Invoke(comp, args); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); result = null; }
		// A method that returns IEnumerator is started as a coroutine on the same component.
		if (result is IEnumerator routine) ((MonoBehaviour)comp).StartCoroutine(routine);
		EngineHost.Step();
		return "called " + typeName + "." + methodName;
	}

	// The active objects as an indented tree: name, then a label's text, a sprite's name, "button".
	static string Show(string path)
	{
		var sb = new StringBuilder();
		void Line(GameObject g, int depth)
		{
			// An inactive object is skipped with its whole subtree, since children are visited
			// only from here.
			if (!g.activeSelf) return;
			sb.Append(' ', depth * 2).Append(g.name);
			foreach (var c in g.GetComponents<Component>())
			{
				// Line breaks in a label are written as \n so each object keeps to one printed
				// line.
				if (c is UILabel l) sb.Append(" \"").Append(l.text.Replace("\n", "\\n")).Append('"');
				else if (c is UISprite s && s.spriteName != "") sb.Append(" [").Append(s.spriteName).Append(']');
				else if (c is UIButton) sb.Append(" button");
			}
			sb.Append('\n');
			foreach (Transform child in g.transform) Line(child.gameObject, depth + 1);
		}
		if (path == null) foreach (var g in EngineHost.RootObjects) Line(g, 0);
		else
		{
			var go = EngineHost.Find(path);
			if (go == null) return "error: no object " + path;
			Line(go, 0);
		}
		// The trailing newline is dropped; with nothing active the result is empty and Main prints
		// nothing.
		return sb.ToString().TrimEnd('\n');
	}
}
