using System.Collections.Generic;
using MapEditor;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// The tile kinds the editor knows: MEData.elements as set in the inspector. Relics E to L load and
	/// show but stay out of the palette, which fits its 8 columns (PaletteController) with the rubber
	/// and the change button.
	/// </summary>
	static readonly string[][] EditorElements =
	{
		new[] { "Block", "a" },
		new[] { "RelicA", "A" }, new[] { "RelicB", "B" }, new[] { "RelicC", "C" }, new[] { "RelicD", "D" },
		new[] { "RelicE", "E" }, new[] { "RelicF", "F" }, new[] { "RelicG", "G" }, new[] { "RelicH", "H" },
		new[] { "RelicI", "I" }, new[] { "RelicJ", "J" }, new[] { "RelicK", "K" }, new[] { "RelicL", "L" },
		new[] { "Breakable", "Z" }, new[] { "Platform", "Y" },
		new[] { "Switch1", "N" }, new[] { "Switch2", "O" }, new[] { "Switch3", "P" },
		new[] { "SwitchBlock1", "Q" }, new[] { "SwitchBlock2", "R" }, new[] { "SwitchBlock3", "S" },
		new[] { "Bomb", "*" },
	};

	/// <summary>The settings palette's buttons, left to right; each is named after the message it sends.</summary>
	static readonly string[] SettingsMessages =
	{
		"decLeft", "incLeft", "decDown", "incDown", "decTop", "incTop",
		"decRight", "incRight", "zoomOut", "zoomIn", "clickChange",
	};

	/// <summary>
	/// The map editor. EditorController comes first so its Awake sets instance before the camera's
	/// ScrollCamera and the other components read it in theirs.
	/// </summary>
	static void Editor()
	{
		var controllerObj = Obj("EditorController", null);
		var controller = controllerObj.AddComponent<EditorController>();
		var data = controller.data = controllerObj.AddComponent<MEData>();
		data.nothingTypeString = "0";
		data.elements = new List<Element>();
		foreach (var e in EditorElements)
			data.elements.Add(new Element { name = e[0], typeString = e[1], sprite = Blank(e[0]), hideInPallete = e[1][0] >= 'E' && e[1][0] <= 'L' });
		data.backgroundColor = new Color(0.2f, 0.2f, 0.3f, 1);
		data.bordersColor = Color.white;

		var camObj = MainCamera(5).gameObject;
		controller.editorControls = camObj.AddComponent<EditorControls>();
		var scroll = controller.scrollCamera = camObj.AddComponent<ScrollCamera>();
		var scale = controller.editorCameraScale = camObj.AddComponent<EditorCameraScale>();

		// The map's children are its tiles (createEmptyMap destroys them all), so the backgrounds sit beside it.
		var map = controller.editorGenerateMap = Obj("Map", null).AddComponent<EditorGenerateMap>();
		map.background = Sprite("mapBackground", null, "background", 0, 0, 1).transform;
		map.backgroundBorders = Sprite("mapBorders", null, "borders", 0, 0, 2).transform;
		scroll.editorGenerateMap = map;
		scale.editorGenerateMap = map;

		// Palettes: both start active and hide themselves in Awake; PaletteController.Start shows settings.
		var palettesObj = Obj("Palettes", null);
		var palettes = controller.paletteController = palettesObj.AddComponent<PaletteController>();
		scale.palettes = palettes;

		var paint = Obj("PaintPalette", palettesObj.transform).AddComponent<PaintPalette>();
		paint.rubberSprite = Blank("rubber");
		paint.changeSprite = Blank("change");
		paint.background = Sprite("paintBackground", paint.transform, "paletteBackground", 0, 0, 1).transform;
		paint.backgroundBorders = Sprite("paintBorders", paint.transform, "paletteBorders", 0, 0, 2).transform;
		paint.elements = new GameObject[0];
		// The editor tool's "build" on the palette: Rubber, one button per element ("Block (a)"...), Change.
		paint.build();

		var settingsObj = Obj("SettingsPalette", palettesObj.transform);
		settingsObj.AddComponent<SettingsPalette>();
		Sprite("settingsBackground", settingsObj.transform, "paletteBackground", 0, 0, 1).transform.localScale = new Vector3(SettingsMessages.Length, 1, 1);
		for (int i = 0; i < SettingsMessages.Length; i++)
		{
			var go = Sprite(SettingsMessages[i], settingsObj.transform, SettingsMessages[i], i - (SettingsMessages.Length - 1) / 2f, 0).gameObject;
			go.layer = 8;
			go.AddComponent<BoxCollider2D>().size = Vector2.one;
			var b = go.AddComponent<MapEditor.Button>();
			b.listener = settingsObj;
			b.message = SettingsMessages[i];
			b.onButtonDown = true;
		}

		// Save panel: the list of saved maps on the left, with the name field, add and bin buttons.
		var canvas = Canvas("EditorCanvas", null);
		var panel = Rect("SavePanel", canvas.transform, 0, 0, 300, 480);
		var save = panel.gameObject.AddComponent<SavePanelController>();
		controller.savePanelController = save;
		palettes.savePanelController = save;
		var top = Rect("topPanel", panel, 0, 200, 300, 80);
		var down = Rect("downPanel", panel, 0, -40, 300, 400);
		save.scroll = Rect("scroll", down, 0, 0, 300, 0);
		save.savedMapPrefab = Engine.BuildAsset(() =>
		{
			var row = Rect("SavedMap", null, 0, 0, 300, 40).gameObject;
			var savedMap = row.AddComponent<SavedMap>();
			savedMap.text = Text("Text", row.transform, "");
			UIButton("loadMap", row.transform, null);
			return row;
		});
		var field = Rect("mapName", top, 0, 0, 200, 40).gameObject.AddComponent<InputField>();
		field.textComponent = Text("Text", field.transform, "");
		field.onValueChanged.AddListener(s => save.mainTextChanged());
		save.currentMapInputField = field;
		save.addButtonButton = UIButton("add", top, save.addButton, 120, 0);
		save.addButtonImage = save.addButtonButton.GetComponent<Image>();
		UIButton("bin", top, save.binButton, -120, 0);

		var appear = panel.gameObject.AddComponent<SavePanelAppear>();
		var showHide = UIButton("showHide", panel, appear.clickShowHide, 300, 0);
		showHide.gameObject.AddComponent<BoxCollider2D>();
		appear.showHideArrow = showHide.GetComponent<Image>();
		appear.hideSprite = Blank("arrowHide");
		appear.showSprite = Blank("arrowShow");
		var width = panel.gameObject.AddComponent<ConstantPhysicalWidth>();
		width.showHide = (RectTransform)showHide.transform;
		width.width = 0.3f;
		var align = panel.gameObject.AddComponent<PanelAlingment>();
		align.topPanel = top;
		align.downPanel = down;

		Obj("AutomaticSave", null).AddComponent<AutomaticSave>();

		// Star thresholds and play: RPEditorController receives the palette changes.
		var rpObj = Rect("RPEditorController", canvas.transform).gameObject;
		var rp = controller.rPEditorController = rpObj.AddComponent<RPEditorController>();
		controller.eventListener = rpObj;
		controller.diamondsText = Text("diamonds", rpObj.transform, "", 0, 850);
		rp.lastStartMovsText = Text("lastMovsText", rpObj.transform, "", 300, 750);
		rp.firstStartMovsText = Text("firstMovsText", rpObj.transform, "", 300, 650);
		var moves = rp.movementButtons = Rect("movementButtons", rpObj.transform).gameObject;
		UIButton("lastMovsUp", moves.transform, rp.incLastStartMovs, 400, 750);
		UIButton("lastMovsDown", moves.transform, rp.decLastStartMovs, 200, 750);
		UIButton("firstMovsUp", moves.transform, rp.incFirstStartMovs, 400, 650);
		UIButton("firstMovsDown", moves.transform, rp.decFirstStartMovs, 200, 650);
		UIButton("play", rpObj.transform, rp.play, 400, 850);

		Obj("TouchController", null).AddComponent<MapEditor.TouchController>();
		Obj("MultiTouchButtonController", null).AddComponent<MapEditor.MultiTouchButtonController>().buttonLayer = 1 << 8;
	}
}
