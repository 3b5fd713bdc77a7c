/*
 * Maps each resource path to a factory that builds that prefab's object tree on demand, wired as
 * the inspector would. Tiles, switches and relics are world sprites with game components. The
 * menus are canvases whose UIButtons are bound to methods of the menu component built in the same
 * factory. Each factory returns its root object.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The prefabs under Resources/Prefabs, built in code and wired as the inspector would.
/// </summary>
public static class Prefabs
{
	public static void Register()
	{
		Engine.RegisterPrefab("Prefabs/Block", () => Tile<Block>("Block"));
		Engine.RegisterPrefab("Prefabs/Breakable", () => Tile<Breakable>("Breakable"));
		Engine.RegisterPrefab("Prefabs/Platform", () => Tile<Platform>("Platform"));
		for (int i = 0; i < 3; i++)
		{
			// The loop variable is copied because every lambda would otherwise capture the same i
			// and see 3 when it runs. With the copy, Switch1 gets color 0 and Switch3 gets color
			// 2.
			int color = i;
			// Switch prefabs pass isSwitch true and SwitchBlock prefabs pass false; both are built
			// by the same method.
			Engine.RegisterPrefab("Prefabs/Switch" + (i + 1), () => Switch("Switch" + (color + 1), color, true));
			Engine.RegisterPrefab("Prefabs/SwitchBlock" + (i + 1), () => Switch("SwitchBlock" + (color + 1), color, false));
		}
		Engine.RegisterPrefab("Prefabs/Relic", () => Relic<Relic>("Relic"));
		// The constraint on Relic<T> requires Bomb to derive from Relic, so it gets the same touch
		// wiring.
		Engine.RegisterPrefab("Prefabs/Bomb", () => Relic<Bomb>("Bomb"));
		Engine.RegisterPrefab("Prefabs/Explosion", () => Sprite("Explosion", null, "Explosion").gameObject);
		Engine.RegisterPrefab("Prefabs/PopupText", PopupText);
		Engine.RegisterPrefab("Prefabs/Menu/CompleateMenu", CompleateMenu);
		Engine.RegisterPrefab("Prefabs/Menu/LoseMenu", LoseMenu);
		Engine.RegisterPrefab("Prefabs/Menu/SolutionMenu", SolutionMenu);
		Engine.RegisterPrefab("Prefabs/Menu/ExitMenu", ExitMenu);
		Engine.RegisterPrefab("Prefabs/Menu/SettingsMenu", SettingsMenu);
		Engine.RegisterPrefab("Prefabs/Menu/padlock", Padlock);
		Engine.RegisterPrefab("Prefabs/Menu/Menu", MenuButton);
	}

	/// <summary>
	/// Breakable and Platform go through here as well, so both derive from Block. The sprite takes
	/// the prefab's name.
	/// </summary>
	static GameObject Tile<T>(string name) where T : Block
	{
		var go = Sprite(name, null, name).gameObject;
		go.AddComponent<T>();
		return go;
	}

	static GameObject Switch(string name, int color, bool isSwitch)
	{
		var go = Sprite(name, null, name).gameObject;
		var s = go.AddComponent<SwitchBlock>();
		s.color = color;
		s.isSwitch = isSwitch;
		return go;
	}

	/// <summary>A relic takes a touch through its own Button, which sends buttonPressed with the finger id.</summary>
	static GameObject Relic<T>(string name) where T : Relic
	{
		var go = Obj(name, null);
		var relic = go.AddComponent<T>();
		// The relic's graphic is a renderer with no sprite set here.
		relic.graphic = go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		var b = go.AddComponent<global::Button>();
		// The listener is the relic's own object, so the press goes to a component on that same
		// object.
		b.listener = go;
		b.message = "buttonPressed";
		// Set to fire when a finger goes down and to include the finger id.
		b.onButtonDown = true;
		b.sendFingerId = true;
		return go;
	}

	static GameObject PopupText()
	{
		var canvas = Canvas("PopupText", null);
		var group = canvas.gameObject.AddComponent<CanvasGroup>();
		var popup = canvas.gameObject.AddComponent<global::PopupText>();
		// The popup receives the CanvasGroup created just above, on the same object.
		popup.canvasGroup = group;
		popup.image = Image("popupImage", canvas.transform, "popup");
		// The base text and the text are both empty and both sit at the canvas origin.
		popup.textBase = Text("popupTextBase", canvas.transform, "");
		popup.text = Text("popupText", canvas.transform, "");
		return canvas.gameObject;
	}

	static GameObject CompleateMenu()
	{
		var canvas = Canvas("CompleateMenu", null);
		var menu = canvas.gameObject.AddComponent<global::CompleateMenu>();
		canvas.gameObject.AddComponent<CanvasScalerLimits>();
		// Three stars 150 apart, with the middle one raised 30 above the outer two.
		menu.stars = new[] { Image("star1", canvas.transform, "star", -150, 200), Image("star2", canvas.transform, "star", 0, 230), Image("star3", canvas.transform, "star", 150, 200) };
		menu.levelClearedText = Text("levelClearedText", canvas.transform, "", 0, 80);
		menu.movementsText = Text("movementsText", canvas.transform, "", 0, 0);
		// Each button is bound to a method of the menu instance built above.
		UIButton("next", canvas.transform, menu.nextButton, 150, -200);
		UIButton("restart", canvas.transform, menu.restartButton, 0, -200);
		UIButton("back", canvas.transform, menu.backButton, -150, -200);
		return canvas.gameObject;
	}

	static GameObject LoseMenu()
	{
		var root = Obj("LoseMenu", null);
		var menu = root.AddComponent<global::LoseMenu>();
		var canvas = Canvas("canvas", root.transform);
		canvas.gameObject.AddComponent<CanvasGroup>();
		// The back text and the front text share the restart button's position.
		menu.restartTextBack = Text("restartTextBack", canvas.transform, "", 0, -200);
		menu.restartText = Text("restartText", canvas.transform, "", 0, -200);
		UIButton("restart", canvas.transform, menu.restart, 0, -200);
		return root;
	}

	static GameObject SolutionMenu()
	{
		var canvas = Canvas("SolutionMenu", null);
		var menu = canvas.gameObject.AddComponent<global::SolutionMenu>();
		menu.messageText = Text("messageText", canvas.transform, "", 0, 100);
		UIButton("watch", canvas.transform, menu.watchButton, 0, 0);
		UIButton("close", canvas.transform, menu.closeButton, 0, -150);
		var loading = Rect("loading", canvas.transform, 0, 250).gameObject.AddComponent<Loading>();
		// Only x is given, so the three dots sit at -40, 0 and 40 on the loading object's row.
		loading.image = new[] { Image("dot1", loading.transform, "dot", -40), Image("dot2", loading.transform, "dot"), Image("dot3", loading.transform, "dot", 40) };
		return canvas.gameObject;
	}

	static GameObject ExitMenu()
	{
		var root = Obj("ExitMenu", null);
		var menu = root.AddComponent<MenuExit>();
		var canvas = Canvas("canvas", root.transform);
		menu.cancelTextBack = Text("cancelTextBack", canvas.transform, "", -150, -100);
		menu.cancelText = Text("cancelText", canvas.transform, "", -150, -100);
		menu.exitTextBack = Text("exitTextBack", canvas.transform, "", 150, -100);
		menu.exitText = Text("exitText", canvas.transform, "", 150, -100);
		UIButton("cancel", canvas.transform, menu.cancelButton, -150, -100);
		UIButton("exit", canvas.transform, menu.exitButton, 150, -100);
		return root;
	}

	static GameObject SettingsMenu()
	{
		var canvas = Canvas("SettingsMenu", null);
		var wiring = canvas.gameObject.AddComponent<SettingsMenuWiring>();
		wiring.volume = canvas.gameObject.AddComponent<AndroidVolume>();
		Image("volumeIcon", canvas.transform, "volume");
		// The slider goes on the slider image's object, and the wiring component holds both it and
		// the volume component.
		wiring.slider = Image("volumeSlider", canvas.transform, "slider", 0, -100).gameObject.AddComponent<Slider>();
		UIButton("close", canvas.transform, wiring.close, 0, -250);
		return canvas.gameObject;
	}

	static GameObject Padlock()
	{
		var padlock = Sprite("padlock", null, "padlock");
		// The star child has no sprite. It sits half a unit below the padlock and slightly in
		// front of it on z.
		Sprite("star", padlock.transform, null, 0, -0.5f, -0.1f);
		return padlock.gameObject;
	}

	/// <summary>A level button of the menu: MenuElement, the game's Button towards MenuController.clickGame, a collider.</summary>
	static GameObject MenuButton()
	{
		// The background renderer's object is the prefab root, and MenuElement keeps the renderer
		// as its background.
		var bg = Sprite("Menu", null, "menuBackground");
		var go = bg.gameObject;
		var e = go.AddComponent<MenuElement>();
		e.background = bg;
		e.gameplay = Sprite("gameplay", go.transform, null, 0, 0.05f, -0.1f);
		e.levelText = TextMesh("levelText", go.transform, "", 0, -0.3f);
		e.stars = new[] { Sprite("star0", go.transform, null, -0.3f, -0.45f, -0.2f), Sprite("star1", go.transform, null, 0, -0.45f, -0.2f), Sprite("star2", go.transform, null, 0.3f, -0.45f, -0.2f) };
		go.AddComponent<BoxCollider2D>();
		var b = go.AddComponent<global::Button>();
		b.message = "clickGame";
		// intParameters has a single slot, which holds 0 until something sets it.
		b.intParameters = new int[1];
		go.AddComponent<IncrementScaleWhenTouch>();
		// With applyToChilds set, the tint reaches the gameplay, text and star children too.
		go.AddComponent<ChangeColorWhenTouch>().applyToChilds = true;
		return go;
	}
}
