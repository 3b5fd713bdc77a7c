/*
 * Drives the map editor scene through the Play base's scripted commands (touch, up, wait, click,
 * type, key, pause) and checks the live map, the scene objects and PlayerPrefs. As the assertions
 * read them, maps are strings of two digits of width, two of height, one character per cell row by
 * row from row 0 at the bottom, and then three characters of star thresholds. PlayerPrefs hold a
 * space-separated id list under MAPS with the open map first, each map under MAP_id and its name
 * under MAPNAME_id. Tiles are found by name as column and row in two digits each.
 */
using System.Linq;
using MapEditor;
using UnityEngine;
using Xunit;

/// <summary>The map editor (scene 2), each job run through the Player's commands and touches.</summary>
public class EditorTests : Play
{
	/// <summary>A saved 5x4 map: a row of blocks, two A relics on it, stars 5 and 10 ("0A").</summary>
	const string Saved = "0504" + "aaaaa" + "0A0A0" + "00000" + "00000" + "50A";

	/// <summary>
	/// Stores one map, id 7 named "mine", as the only entry in MAPS, so the next Open loads it.
	/// </summary>
	static void Seed()
	{
		PlayerPrefs.SetString("MAPS", "7");
		PlayerPrefs.SetString("MAP_7", Saved);
		PlayerPrefs.SetString("MAPNAME_7", "mine");
	}

	/// <summary>
	/// Opens the editor through the menu's openEditor and allows a second for the scene to come up.
	/// </summary>
	static void Open() { Run("call MenuController MenuController openEditor", "wait 1"); }

	/// <summary>A short press: finger down on the object for a few frames, then up.</summary>
	static void Press(string name)
	{
		// The finger goes down at the object's screen point and is lifted after 0.1 s, with
		// another 0.1 s so the release is handled before the test reads anything.
		var p = ScreenOf(Find(name));
		Run($"touch 0 {p.x} {p.y}", "wait 0.1", "up 0", "wait 0.1");
	}

	/// <summary>
	/// Reads the editor's live map rather than PlayerPrefs, so it shows edits before any save.
	/// </summary>
	static string MapString() { return EditorController.instance.editorGenerateMap.getCurrentMapString(); }

	/// <summary>
	/// Tile(4, 0) looks up the object named "04 - 00".
	/// </summary>
	static char Tile(int x, int y) { return Find<EditorTile>($"{x:00} - {y:00}").type; }

	static string Pref(string key) { return PlayerPrefs.GetString(key); }

	static string Field() { return Find<UnityEngine.UI.InputField>("mapName").text; }

	[Fact]
	public void FirstOpenMakesAnEmptyMapAndLaterOpensLoadTheLatest()
	{
		Open();
		Assert.Equal(Util.SCENE.editor, Engine.currentScene);
		var id = Pref("MAPS");
		Assert.Matches(@"^\d+$", id);
		Assert.Equal(MapEditor.Util.getTime(), Pref("MAPNAME_" + id));
		Assert.Equal(Pref("MAPNAME_" + id), Field());
		Wait(5.5f);
		// The first open makes a 9 by 6 empty map: "0906", then 9 × 6 = 54 empty cells and default
		// thresholds "50A"; the 5.5 s wait lets it reach PlayerPrefs.
		Assert.Equal("0906" + new string('0', 54) + "50A", Pref("MAP_" + id));
		// Cells run 0 to 8 across and 0 to 5 up, so there is no column 9.
		Assert.NotNull(Find("08 - 05"));
		Assert.Null(Find("09 - 00"));

		// Map 7 is put at the head of the list, ahead of the map just made, and the host is booted
		// again, so the next open is expected to load map 7.
		PlayerPrefs.SetString("MAPS", "7 " + id);
		PlayerPrefs.SetString("MAP_7", Saved);
		PlayerPrefs.SetString("MAPNAME_7", "mine");
		Host.Boot();
		Open();
		Assert.Equal("mine", Field());
		Assert.Equal(Saved, MapString());
		Assert.Equal('A', Tile(1, 1));
		// The load button's label is expected to show the name of the other stored map.
		Assert.Equal(Pref("MAPNAME_" + id), Find("loadMap").transform.parent.GetComponentInChildren<UnityEngine.UI.Text>().text);
		NoErrors();
	}

	[Fact]
	public void PaintsCellsWithTheChosenElementAndTheRubber()
	{
		// A tall map: the zoom makes room for the paint palette, so its bottom row stays paintable.
		PlayerPrefs.SetString("MAPS", "7");
		// "0920" is 9 wide and 20 high, 180 cells.
		PlayerPrefs.SetString("MAP_7", "0920" + new string('0', 180) + "50A");
		Open();
		// A second touch controller destroys itself and leaves the first one working.
		new GameObject("TouchController").AddComponent<MapEditor.TouchController>();
		Press("clickChange");
		Assert.True(Find("Rubber").activeInHierarchy);
		// While the paint palette is up the resize buttons are not found.
		Assert.Null(Find("incTop"));
		var rubber = Find("Rubber").transform;
		// The rubber's top edge must lie more than half a unit below the centre of a bottom-row
		// tile.
		Assert.True(rubber.position.y + rubber.lossyScale.y / 2 < Find("04 - 00").transform.position.y - 0.5f);
		Press("RelicA (A)");
		var a = ScreenOf(Find("04 - 00"));
		var b = ScreenOf(Find("05 - 00"));
		// One stroke dragged from (4,0) to (5,0) paints both cells with the A relic.
		Run($"touch 0 {a.x} {a.y}", "wait 0.1", $"touch 0 {b.x} {b.y}", "wait 0.1", "up 0");
		// The release drops every record the stroke's frames left for its finger.
		Assert.Empty((System.Collections.IList)typeof(MapEditor.MultiTouchButtonController).GetField("listButtonsPressed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(MapEditor.MultiTouchButtonController.instance));
		Assert.Equal('A', Tile(4, 0));
		Assert.Equal('A', Tile(5, 0));
		Press("Block (a)");
		Press("03 - 02");
		Assert.Equal('a', Tile(3, 2));
		Press("Rubber");
		Press("04 - 00");
		Assert.Equal('0', Tile(4, 0));
		// Rows of nine from the bottom: row 0 keeps only the A at column 5 after the rubber, row 2
		// has the block at column 3, and the 20 − 3 = 17 empty rows give 153 zeros.
		Assert.Equal("0920" + "00000A000" + "000000000" + "000a00000" + new string('0', 153) + "50A", MapString());
		Press("Change");
		// The settings palette still answers after a paint stroke: a row less, then the paint palette again.
		Press("decTop");
		// decTop takes the height from 20 to 19.
		Assert.Equal(19, EditorController.instance.editorGenerateMap.height);
		Press("clickChange");
		Assert.True(Find("Rubber").activeInHierarchy);
		NoErrors();
	}

	[Fact]
	public void ResizesOnEachSideWithinFourAndTwenty()
	{
		Seed();
		Open();
		Press("incTop");
		// incTop adds an empty row above: height 4 becomes 5 and the map's upper three rows are 15
		// zeros.
		Assert.Equal("0505" + "aaaaa" + "0A0A0" + new string('0', 15) + "50A", MapString());
		Press("incRight");
		// incRight appends an empty cell to each row.
		Assert.Equal("0605" + "aaaaa0" + "0A0A00" + new string('0', 18) + "50A", MapString());
		Press("decLeft");
		// decLeft drops the first column of each row.
		Assert.Equal("0505" + "aaaa0" + "A0A00" + new string('0', 15) + "50A", MapString());
		Press("decDown");
		// decDown drops row 0, the blocks, so the relic row becomes row 0.
		Assert.Equal("0504" + "A0A00" + "00000" + "00000" + "00000" + "50A", MapString());
		Press("incDown");
		Press("incLeft");
		Assert.Equal("0605" + "000000" + "0A0A00" + new string('0', 18) + "50A", MapString());
		// Width and height both stop at 4: three decRight presses from 6 give 5, 4, 4 and two
		// decTop presses from 5 give 4, 4.
		for (int i = 0; i < 3; i++) Press("decRight");
		for (int i = 0; i < 2; i++) Press("decTop");
		Assert.Equal("0404" + "0000" + "0A0A" + "00000000" + "50A", MapString());
		// From height 4, seventeen incTop presses would reach 21; the height stops at 20, whose
		// top row is 19.
		for (int i = 0; i < 17; i++) Press("incTop");
		Assert.Equal(20, EditorController.instance.editorGenerateMap.height);
		Assert.NotNull(Find("03 - 19"));
		NoErrors();
	}

	[Fact]
	public void ZoomsByButtonAndPinchAndScrollsBackInsideItsLimits()
	{
		Open();
		var cam = Camera.main;
		float max = cam.orthographicSize;
		// The editor opens at the widest zoom.
		Assert.Equal(EditorController.instance.editorCameraScale.cameraScaleMaxZoom, max, 3);
		Press("zoomIn");
		// Each zoomIn divides the orthographic size by 1.1.
		Assert.Equal(max / 1.1f, cam.orthographicSize, 3);
		for (int i = 0; i < 10; i++) Press("zoomIn");
		// The assertions expect the size to land exactly on each limit after enough presses, not
		// past it.
		Assert.Equal(EditorCameraScale.CAMERA_SCALE_MIN_ZOOM, cam.orthographicSize, 3);
		for (int i = 0; i < 10; i++) Press("zoomOut");
		Assert.Equal(max, cam.orthographicSize, 3);

		// Two fingers spread apart zoom in, pinched together zoom out, both within the limits.
		Run("touch 0 500 1000", "touch 1 580 1000");
		// The fingers start 80 px apart and spread 40 px each per step, to 880 px apart at 100 and
		// 980.
		for (int i = 1; i <= 10; i++) Run($"touch 0 {500 - 40 * i} 1000", $"touch 1 {580 + 40 * i} 1000");
		Run("wait 0.1");
		float pinched = cam.orthographicSize;
		Assert.InRange(pinched, EditorCameraScale.CAMERA_SCALE_MIN_ZOOM, max - 0.5f);
		// This loop brings them back to 500 and 580, 80 px apart; after release the size is
		// expected back at the maximum.
		for (int i = 1; i <= 10; i++) Run($"touch 0 {100 + 40 * i} 1000", $"touch 1 {980 - 40 * i} 1000");
		Run("up 0", "up 1", "wait 0.1");
		Assert.Equal(max, cam.orthographicSize, 3);

		// One finger drags the zoomed-in camera; dragged past its limits it eases back on release.
		for (int i = 0; i < 10; i++) Press("zoomIn");
		var scroll = EditorController.instance.scrollCamera;
		var start = cam.transform.position;
		// The finger moves 100 px left and the camera moves right, against the drag.
		Run("touch 0 540 1000", "touch 0 440 1000", "wait 0.1");
		Assert.True(cam.transform.position.x > start.x + 0.1f);
		// A jump to (2000, −900) drags the camera beyond its left and top limits; once released,
		// it is expected back inside them within two seconds.
		Run("touch 0 2000 -900", "wait 0.1");
		Assert.True(cam.transform.position.x < scroll._minXdistanceCamera - 0.05f);
		Assert.True(cam.transform.position.y > scroll._maxYdistanceCamera + 0.05f);
		Run("up 0", "wait 2");
		Assert.InRange(cam.transform.position.x, scroll._minXdistanceCamera - 0.01f, scroll._maxXdistanceCamera + 0.01f);
		Assert.InRange(cam.transform.position.y, scroll._minYdistanceCamera - 0.01f, scroll._maxYdistanceCamera + 0.01f);
		NoErrors();
	}

	[Fact]
	public void StarThresholdsMoveWithTheButtonsAndAreSaved()
	{
		Open();
		// The last threshold goes 5, 6, 7, 6 and the first goes from 10 to 8; the 30 presses that
		// follow take the first to 38.
		Run("click lastMovsUp", "click lastMovsUp", "click lastMovsDown", "click firstMovsDown", "click firstMovsDown");
		for (int i = 0; i < 30; i++) Run("click firstMovsUp");
		Assert.Equal("6", Find<UnityEngine.UI.Text>("lastMovsText").text);
		Assert.Equal("38", Find<UnityEngine.UI.Text>("firstMovsText").text);
		// Eight presses from 6 would pass zero; the last threshold stops at 1.
		for (int i = 0; i < 8; i++) Run("click lastMovsDown");
		Assert.Equal("1", Find<UnityEngine.UI.Text>("lastMovsText").text);
		Run("wait 5.5");
		var id = Pref("MAPS");
		// The thresholds are the map string's last three characters, and they are read back after
		// a reboot.
		Assert.EndsWith("1" + "12", Pref("MAP_" + id));
		Host.Boot();
		Open();
		Assert.Equal("1", Find<UnityEngine.UI.Text>("lastMovsText").text);
		Assert.Equal("38", Find<UnityEngine.UI.Text>("firstMovsText").text);
		NoErrors();
	}

	[Fact]
	public void SavesRenamesAddsLoadsAndDeletesMaps()
	{
		Open();
		var first = Pref("MAPS");
		// Pausing and resuming is expected to save the typed name and the map with its new
		// threshold, "60A".
		Run("type mapName first", "click lastMovsUp", "pause", "resume");
		Assert.Equal("first", Pref("MAPNAME_" + first));
		Assert.Equal("0906" + new string('0', 54) + "60A", Pref("MAP_" + first));

		Run("click add", "wait 0.2");
		// add puts the new map's id at the head of MAPS and opens it with default thresholds.
		var second = Pref("MAPS").Split(' ')[0];
		Assert.Equal(second + " " + first, Pref("MAPS"));
		Assert.Equal(Pref("MAPNAME_" + second), Field());
		Assert.Equal("5", Find<UnityEngine.UI.Text>("lastMovsText").text);
		Assert.Equal("first", Find("loadMap").transform.parent.GetComponentInChildren<UnityEngine.UI.Text>().text);

		// Loading the other map moves its id back to the head and saves the map being left.
		Run("click loadMap", "wait 0.2");
		Assert.Equal("first", Field());
		Assert.Equal("6", Find<UnityEngine.UI.Text>("lastMovsText").text);
		Assert.Equal(first + " " + second, Pref("MAPS"));
		Assert.Equal("0906" + new string('0', 54) + "50A", Pref("MAP_" + second));

		// bin deletes the open map's id, map and name and opens the one left; with a single map
		// there is no load button, and a second bin keeps that last map.
		Run("click bin", "wait 0.2");
		Assert.Equal(second, Pref("MAPS"));
		Assert.False(PlayerPrefs.HasKey("MAP_" + first));
		Assert.False(PlayerPrefs.HasKey("MAPNAME_" + first));
		Assert.Equal(Pref("MAPNAME_" + second), Field());
		Assert.Null(Find("loadMap"));
		Run("click bin", "wait 0.2");
		Assert.Equal(second, Pref("MAPS"));
		NoErrors();
	}

	[Fact]
	public void SavePanelHidesAndShows()
	{
		Open();
		var panel = (RectTransform)Find("SavePanel").transform;
		var appear = panel.GetComponent<SavePanelAppear>();
		// Each showHide press slides the panel between hidePosX, left of 0, and 0, and swaps the
		// button sprite to showSprite while hidden and hideSprite while shown.
		Run("click showHide", "wait 1");
		Assert.Equal(appear.hidePosX, panel.anchoredPosition.x, 3);
		Assert.True(appear.hidePosX < 0);
		Assert.Equal(appear.showSprite, Find<UnityEngine.UI.Image>("showHide").sprite);
		Run("click showHide", "wait 1");
		Assert.Equal(0, panel.anchoredPosition.x, 3);
		Assert.Equal(appear.hideSprite, Find<UnityEngine.UI.Image>("showHide").sprite);
		NoErrors();
	}

	[Fact]
	public void PlaysTheMapAndComesBackToIt()
	{
		Seed();
		Open();
		Run("click play", "wait 1");
		// Playing from the editor runs the game with CURRENT_MAP −1 and the editor's map string in
		// EDITOR_MAP.
		Assert.Equal(Util.SCENE.game, Engine.currentScene);
		Assert.Equal(-1, Util.CURRENT_MAP);
		Assert.Equal(Saved, Util.EDITOR_MAP);
		Assert.True(Printed("Loading: 54e1A1A92" + "50A"));
		var relics = Engine.FindAll("A").ToList();
		Assert.Equal(2, relics.Count);
		// Swiping the leftmost relic is expected to finish the level within three seconds.
		Swipe(relics.OrderBy(r => r.transform.position.x).First(), 150);
		Wait(3);
		Assert.True(CompleateMenu.exits);
		// Two escape presses lead back to the editor with the same map and name.
		Run("key escape", "key escape", "wait 1");
		Assert.Equal(Util.SCENE.editor, Engine.currentScene);
		Assert.Equal(Saved, MapString());
		Assert.Equal("mine", Field());
		NoErrors();
	}
}
