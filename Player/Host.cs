/*
 * Drives the game from text commands. Boot resets the engine, registers the scenes (with the
 * inspector lines run after the menu is built) and the prefabs, then opens the menu and runs one
 * frame. Run splits a line, carries out the command and then steps one frame, unless the command
 * was informational or a quit was requested. Find, Component, Set and Convert resolve objects,
 * components and members by name through reflection, and Call does the same for methods. Engine,
 * Input, Screen and Application.quitRequested are shared state that every command reads or
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game: registers the scenes and prefabs, runs frames at a fixed step and
/// carries out the typed commands.
/// </summary>
public static class Host
{
	/// <summary>
	/// Parsing and printing use the invariant culture, so "0.5" means one half on any machine and
	/// Dump always prints dots.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Registers everything and opens the menu scene, as the player does at launch. The given set lines
	/// are the inspector's values: they reach the menu scene's objects each time it is built, before they wake.
	/// </summary>
	public static void Boot(params string[] inspector)
	{
		Engine.Reset();
		Scenes.Register(() =>
		{
			foreach (var line in inspector)
			{
				// Each line reads "set OBJECT COMPONENT MEMBER VALUE". A line that fails is
				// reported and the rest still run, and all of them run again each time the menu is
				// rebuilt.
				try { var a = Split(line); Set(Component(Find(a[1]), a[2]), a[3], a[4]); }
				catch (Exception e) { Console.WriteLine("Command failed: " + (e.InnerException ?? e).Message); }
			}
		});
		Prefabs.Register();
		Engine.LoadScene(Util.SCENE.menu);
		Engine.Step();
	}

	public static void Wait(float seconds)
	{
		// Round uses banker's rounding, so with a frame time of 0.02, 0.05 seconds gives
		// round(2.5) = 2 frames; any request that rounds to 0 still runs 1.
		int frames = Math.Max(1, (int)Math.Round(seconds / Engine.frameTime));
		// The loop stops early once a frame requests quit.
		for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Step();
	}

	/// <summary>Carries out one command line; returns false once the game has quit.</summary>
	public static bool Run(string line)
	{
		var a = Split(line);
		// Blank lines and lines starting with # are skipped without running a frame.
		if (a.Count == 0 || a[0].StartsWith("#")) return true;
		switch (a[0])
		{
			case "screen":
				Screen.width = int.Parse(a[1]);
				Screen.height = int.Parse(a[2]);
				if (a.Count > 3) Screen.dpi = float.Parse(a[3], inv);
				break;
			case "lang": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), a[1], true); break;
			case "touch": Input.SetTouch(int.Parse(a[1]), new Vector2(float.Parse(a[2], inv), float.Parse(a[3], inv))); break;
			case "up": Input.ReleaseTouch(int.Parse(a[1])); break;
			// Every key command presses Escape, whatever follows it.
			case "key": Input.PressKey(KeyCode.Escape); break;
			// Wait has already stepped its frames, so it returns here and skips the extra step at
			// the end.
			case "wait": Wait(float.Parse(a[1], inv)); return !Application.quitRequested;
			case "click": Click(a[1]); break;
			// With no text argument, the field is cleared.
			case "type": Find(a[1]).GetComponent<UnityEngine.UI.InputField>().text = a.Count > 2 ? a[2] : ""; break;
			case "set": Set(Component(Find(a[1]), a[2]), a[3], a[4]); break;
			case "call": Call(a); break;
			case "pause": Engine.Pause(true); break;
			case "resume": Engine.Pause(false); break;
			case "dump": Console.Write(Dump()); return true;
			case "prefs":
				foreach (var kv in PlayerPrefs.All()) Console.WriteLine(kv.Key + " = " + kv.Value);
				return true;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("Unknown command: " + a[0]); return true;
		}
		// The frame is skipped if the command itself asked to quit. The check is then repeated,
		// because the frame may also have asked to quit.
		if (!Application.quitRequested) Engine.Step();
		if (Application.quitRequested) { Engine.Quit(); return false; }
		return true;
	}

	/// <summary>
	/// Splits on unquoted spaces and drops the quote marks. The flag "any" lets "" become an empty
	/// argument while repeated spaces add nothing, so type mapName "my map" gives [type, mapName,
	/// my map].
	/// </summary>
	static List<string> Split(string line)
	{
		var parts = new List<string>();
		var cur = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char c in line.Trim())
		{
			if (c == '"') { quoted = !quoted; any = true; }
			else if (c == ' ' && !quoted) { if (any) parts.Add(cur.ToString()); cur.Clear(); any = false; }
			else { cur.Append(c); any = true; }
		}
		if (any) parts.Add(cur.ToString());
		return parts;
	}

	public static GameObject Find(string name)
	{
		// When several objects share a name, the last one FindAll returns is used.
		var go = Engine.FindAll(name).LastOrDefault();
		if (go == null) throw new ArgumentException("No active object named " + name);
		return go;
	}

	public static void Click(string name)
	{
		var b = Find(name).GetComponent<UnityEngine.UI.Button>();
		if (b == null) throw new ArgumentException(name + " is not a UI button");
		b.Press();
	}

	static Component Component(GameObject go, string type)
	{
		// Matching is by the short type name, and First throws when nothing matches; Run reports
		// that as a failed command.
		return go.GetComponents<Component>().First(c => c.GetType().Name == type);
	}

	static void Set(Component c, string member, string value)
	{
		var t = c.GetType();
		// Fields are tried before properties, public or not. If neither exists, p is null and the
		// call throws, which is reported as a failed command.
		var f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f != null) { f.SetValue(c, Convert(value, f.FieldType)); return; }
		var p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		p.SetValue(c, Convert(value, p.PropertyType));
	}

	static object Convert(string value, Type type)
	{
		// Enum names match without regard to case. Other values go through ChangeType, so the
		// target must be a convertible type such as int, float, bool or string.
		if (type.IsEnum) return Enum.Parse(type, value, true);
		return System.Convert.ChangeType(value, type, inv);
	}

	/// <summary>call NAME|TYPE [COMPONENT] METHOD [ARGS]: a component's method, or a static one of a game type.</summary>
	static void Call(List<string> a)
	{
		object target = null;
		Type type;
		int next;
		var go = Engine.FindAll(a[1]).LastOrDefault();
		if (go != null)
		{
			// COMPONENT may be left out: then the first component that has METHOD.
			var named = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == a[2]);
			// Here "next" is the index of the method name. For "call GameController goBack", no
			// component is named goBack, so next is 2 and the target is the first component that
			// has a goBack method.
			next = named != null ? 3 : 2;
			target = named ?? go.GetComponents<Component>().First(c => c.GetType().GetMethod(a[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
			type = target.GetType();
		}
		else
		{
			// GetType needs the type's full name, including any namespace.
			type = typeof(GameController).Assembly.GetType(a[1]) ?? throw new ArgumentException("No object or type " + a[1]);
			next = 2;
		}
		var args = a.Skip(next + 1).ToArray();
		var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.Name == a[next] && x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
		var ps = m.GetParameters();
		// Optional parameters with no argument receive their declared defaults.
		var values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		var result = m.Invoke(m.IsStatic ? null : target, values);
		// Void methods return null, so only real results are printed.
		if (result != null) Console.WriteLine(result);
	}

	/// <summary>Active objects that show something: name, screen position, sprite and text.</summary>
	public static string Dump()
	{
		var sb = new StringBuilder();
		var cam = Camera.main;
		foreach (var go in Engine.AllObjects())
		{
			// Objects with none of these visual components are left out of the dump.
			if (!go.activeInHierarchy) continue;
			var sr = go.GetComponent<SpriteRenderer>();
			var tm = go.GetComponent<TextMesh>();
			var tx = go.GetComponent<UnityEngine.UI.Text>();
			var im = go.GetComponent<UnityEngine.UI.Image>();
			var bt = go.GetComponent<UnityEngine.UI.Button>();
			if (sr == null && tm == null && tx == null && im == null && bt == null) continue;
			string pos;
			// UI objects show their anchored position, marked "ui". World objects show their
			// screen position through the main camera, or "-" when there is none.
			if (go.transform is RectTransform rt) pos = "ui " + F(rt.anchoredPosition.x) + "," + F(rt.anchoredPosition.y);
			else if (cam != null) { var s = cam.WorldToScreenPoint(go.transform.position); pos = F(s.x) + "," + F(s.y); }
			else pos = "-";
			sb.Append(go.name).Append(" @ ").Append(pos);
			var sprite = sr != null ? sr.sprite : im != null ? im.sprite : null;
			if (sprite != null) sb.Append(" sprite=").Append(sprite.name);
			string text = tm != null ? tm.text : tx != null ? tx.text : null;
			// Newlines are escaped so that each object stays on one output line.
			if (text != null) sb.Append(" text=\"").Append(text.Replace("\n", "\\n")).Append('"');
			var slider = go.GetComponent<UnityEngine.UI.Slider>();
			if (slider != null) sb.Append(" value=").Append(slider.value.ToString(inv));
			sb.AppendLine();
		}
		return sb.ToString();
	}

	/// <summary>
	/// Values are rounded to whole units with banker's rounding, so 2.5 prints as 2.
	/// </summary>
	static string F(float v) { return Math.Round(v).ToString(inv); }
}
