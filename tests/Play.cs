using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the Player as a fresh launch would (statics, prefs, screen and stand-ins reset) and drives
/// it with the Player's own commands.
/// </summary>
public abstract class Play : IDisposable
{
	static readonly string[] resets =
	{
		"MenuController.firstTime=true", "MenuController.unlockHack=false", "Hack.hacksEnabled=false",
		"MapLoader.wasFirstTime=false", "Flurry._flurry=", "Util.landscape=false", "Util.lastBackButtonClick=0",
		"Util.CURRENT_MAP=0", "Util.EDITOR_MAP=", "MenuExit.created=false", "LoseMenu.exists=false",
		"CompleateMenu.exits=false",
	};

	protected Play(bool boot = true)
	{
		foreach (var r in resets)
		{
			var parts = r.Split('=', '.');
			var f = typeof(GameController).Assembly.GetType(parts[0]).GetField(parts[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			f.SetValue(null, parts[2] == "" ? null : Convert.ChangeType(parts[2], f.FieldType));
		}
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.dpi = 440;
		Application.systemLanguage = SystemLanguage.English;
		Application.quitRequested = false;
		Input.Clear();
		PlayerPrefs.filePath = null;
		PlayerPrefs.DeleteAll();
		Debug.lines.Clear();
		// The ads' connection check goes to a closed loopback port, never outside.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		if (boot) Host.Boot();
	}

	public void Dispose() { Engine.Reset(); }

	protected static void Run(params string[] commands)
	{
		foreach (var c in commands) Host.Run(c);
	}

	protected static void Wait(float seconds) { Host.Wait(seconds); }

	protected static GameObject Find(string name) { return Engine.FindAll(name).LastOrDefault(); }

	protected static T Find<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

	/// <summary>Where an object stands on screen, in pixels.</summary>
	protected static Vector3 ScreenOf(GameObject go) { return Camera.main.WorldToScreenPoint(go.transform.position); }

	/// <summary>A tap: finger down on the object, then up.</summary>
	protected static void Tap(GameObject go, int finger = 0)
	{
		var p = ScreenOf(go);
		Run($"touch {finger} {p.x} {p.y}", $"up {finger}");
	}

	/// <summary>A swipe on the object by dx pixels, lasting about the given seconds.</summary>
	protected static void Swipe(GameObject go, float dx, float seconds = 0)
	{
		var p = ScreenOf(go);
		Run($"touch 0 {p.x} {p.y}");
		if (seconds > 0) Wait(seconds);
		Run($"touch 0 {p.x + dx} {p.y}", "up 0");
	}

	protected static bool Printed(string text) { return Debug.lines.Any(l => l.Contains(text)); }

	protected static void NoErrors()
	{
		Assert.Empty(Engine.exceptions);
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Error:"));
	}
}
