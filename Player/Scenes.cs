/*
 * Registers a builder for each SCENE value and builds those scenes in code. The menu builder calls
 * the inspector callback after Menu, and Game builds the level scene. MainCamera and Touches are
 * shared by the builders. In Game, objects are created in an order that hands each controller
 * field its object: camera, GameController with Map, managers, touches, map loader, marker,
 * selected relic, background, then the buttons canvas.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The three scenes, built in code in the order the game's Awake and Start calls need: 0 menu,
/// 1 game, 2 editor.
/// </summary>
public static partial class Scenes
{
	/// <summary>The scenes; inspector sets the menu scene's inspector values once it is built.</summary>
	public static void Register(System.Action inspector)
	{
		// The inspector callback runs after Menu, so every object its set lines name already
		// exists when they look it up.
		Engine.RegisterScene(Util.SCENE.menu, "menu", () => { Menu(); inspector(); });
		Engine.RegisterScene(Util.SCENE.game, "game", Game);
		Engine.RegisterScene(Util.SCENE.editor, "editor", Editor);
	}

	static Camera MainCamera(float size)
	{
		// A z of -10 places the camera on the near side of every object built here, whose z values
		// run from -0.5 to 10.
		var go = Obj("Main Camera", null, 0, 0, -10);
		// The tag is what lets Camera.main, which Dump uses, find this camera.
		go.tag = "MainCamera";
		var cam = go.AddComponent<Camera>();
		cam.orthographicSize = size;
		go.AddComponent<ScreenCapture>().screenshotName = "screenshot";
		return cam;
	}

	/// <summary>Touch input: the controller that diffs touches first, then the button raycaster.</summary>
	static void Touches()
	{
		Obj("TouchController", null).AddComponent<TouchController>();
		// A mask of -1 has every bit set, so buttons on any layer are tested; the editor limits
		// its mask to layer 8.
		Obj("MultiTouchButtonController", null).AddComponent<MultiTouchButtonController>().buttonLayer = -1;
	}

	static void Game()
	{
		MainCamera(5);
		var controllerObj = Obj("GameController", null);
		var controller = controllerObj.AddComponent<GameController>();
		// Map is added to GameController's own object.
		controllerObj.AddComponent<Map>();
		Obj("EventManager", null).AddComponent<EventManager>();
		Obj("ModeManager", null).AddComponent<ModeManager>();
		Touches();
		controller.mapLoader = Obj("Map", null).AddComponent<MapLoader>();

		var markerObj = Obj("Marker", null);
		var marker = controller.marker = markerObj.AddComponent<Marker>();
		marker.starDisable = Blank("starDisable");
		// The three stars sit at -4, 0 and 5.78 on the marker, and both texts sit 0.8 below it.
		marker.star1 = Sprite("star1", markerObj.transform, "star", -4f, 0);
		marker.star2 = Sprite("star2", markerObj.transform, "star", 0, 0);
		marker.star3 = Sprite("star3", markerObj.transform, "star", 5.78f, 0);
		marker.text2 = TextMesh("text2", markerObj.transform, "", 0, -0.8f);
		marker.text3 = TextMesh("text3", markerObj.transform, "", 0, -0.8f);
		marker.movsLeft = Sprite("movsLeft", markerObj.transform, "movsLeft", -4.6f, 0).gameObject;
		marker.movsRight = Sprite("movsRight", markerObj.transform, "movsRight").transform;
		marker.movsCenter = Sprite("movsCenter", markerObj.transform, "movsCenter").transform;

		var selected = Sprite("SelectedRelic", null, "selected", 0, 0, -0.5f);
		controller.selectedRelic = selected.gameObject.AddComponent<SelectedRelic>();
		// The selected-relic marker is built in front of the tiles and then deactivated, so it
		// starts hidden.
		selected.gameObject.SetActive(false);
		controller.background = Sprite("background", null, "background", 0, 0, 10).transform;

		var canvas = controller.buttonsCanvas = Canvas("ButtonsCanvas", null);
		canvas.gameObject.AddComponent<CanvasScalerLimits>();
		// The back, restart and bulb buttons are bound to methods of the GameController built
		// above.
		UIButton("back", canvas.transform, controller.goBack, -400, 850);
		UIButton("restart", canvas.transform, controller.restarButton, 400, 850);
		var bulb = UIButton("bulb", canvas.transform, controller.openSolutionMenu, 250, 850).gameObject;
		bulb.AddComponent<AnimatedButton>();
		controller.bulbButton = bulb;
	}
}
