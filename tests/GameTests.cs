/*
 * Drives the game scene through the shared Play harness. Open loads a level, Tile and Cell find
 * relics and their grid cells, and Move swipes and then waits for the board to settle. Each test
 * opens one or more levels, swipes, and then checks board state, printed log lines, saved prefs
 * and the end menus. Short settle times let a test read a relic mid-fall, before gravity and
 * clears finish. Each test ends with NoErrors, which fails on any engine exception or "Error:" log
 * line.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Playing a level in the game scene (scene 1) on the shipped levels and the fallback map.</summary>
public class GameTests : Play
{
	/// <summary>Opens level n: from the menu as its level button does, else as the Player does with CURRENT_MAP.</summary>
	internal static void Open(int n)
	{
		// From the menu the level button's own clickGame handler is called, so the scene change
		// matches a real tap. From any other scene the static CURRENT_MAP is set before the game
		// scene loads, and the test relies on that scene reading it.
		if (Engine.currentScene == Util.SCENE.menu) Run("call MenuController MenuController clickGame " + n);
		else { Util.CURRENT_MAP = n; SceneManager.LoadScene(Util.SCENE.game); }
		// One second lets the scene load and the level build before callers look up tiles.
		Wait(1);
	}

	/// <summary>The i-th tile of that name, in the map's row order from the bottom.</summary>
	internal static GameObject Tile(string name, int i = 0) { return Engine.FindAll(name)[i]; }

	/// <summary>
	/// y grows upward: a falling relic goes from y 4 to y 3 in
	/// BreakablePlatformBombAndSwitchTilesWork.
	/// </summary>
	internal static Point Cell(GameObject relic) { return relic.GetComponent<Relic>().pos; }

	/// <summary>A fast swipe of dir cells' worth, then time for the board to settle.</summary>
	internal static void Move(GameObject relic, int dir, float settle = 2)
	{
		// 150 pixels per cell, with the sign choosing right or left. No pause between touch-down
		// and release makes the swipe fast; a 15-pixel swipe moves nothing.
		Swipe(relic, dir * 150);
		// The default two seconds covers the slide, the falls and the clears. Callers pass less to
		// inspect the board mid-fall.
		Wait(settle);
	}

	/// <summary>
	/// Counts matching lines rather than testing for one, so two relicDestroy sounds register as 2.
	/// </summary>
	static int Count(string text) { return Debug.lines.Count(l => l.Contains(text)); }

	[Fact]
	public void LoadsALevelFileOrTheFallbackMapWithItsThresholds()
	{
		// The Loading line echoes the level string read from the file. text2 and text3 show its
		// two movement thresholds, 3 and 2 here.
		Open(3);
		Assert.True(Printed("Loading: 55ea1AC1aZ2b3aA3*302"));
		Assert.Equal(new[] { "3", "2" }, new[] { Find<TextMesh>("text2").text, Find<TextMesh>("text3").text });
		Assert.Equal(3, PlayerPrefs.GetInt("LAST_LEVEL_PLAYED"));
		// Level 99 loads the fallback map: two A relics and thresholds 4 and 4. LAST_LEVEL_PLAYED
		// still records 99.
		Open(99);
		Assert.True(Printed("Loading: 96i3A1A99993404"));
		Assert.Equal(2, Engine.FindAll("A").Length);
		Assert.Equal(new[] { "4", "4" }, new[] { Find<TextMesh>("text2").text, Find<TextMesh>("text3").text });
		Assert.Equal(99, PlayerPrefs.GetInt("LAST_LEVEL_PLAYED"));
		NoErrors();
	}

	[Fact]
	public void AFastSwipeMovesARelicOneCellButNotASlowShortOrBlockedOne()
	{
		Open(3);
		// A second touch controller destroys itself and leaves the first one working.
		new GameObject("TouchController").AddComponent<TouchController>();
		var a = Tile("A", 1);
		// Holding the touch for two seconds makes the swipe slow. The relic only becomes selected,
		// so the SelectedRelic marker sits at its x.
		Swipe(a, 150, 2);
		Assert.True(Find("SelectedRelic").transform.position.x == a.transform.position.x);
		Swipe(a, 15);
		var c = Tile("C");
		// C's left swipe is blocked. C stays at x 4 and the movement counter stays 0, so failed or
		// short swipes cost no movement.
		Swipe(c, -150);
		Assert.Equal(1, Cell(a).x);
		Assert.Equal(4, Cell(c).x);
		Assert.Equal(0, GameController.instance.marker.currentMovement);
		// The fast swipe moves A from x 1 to 2, clears the selection, counts one movement and adds
		// this move alone to the replay string.
		Swipe(a, 150);
		Assert.Equal(2, Cell(a).x);
		Assert.Null(Find("SelectedRelic"));
		Assert.Equal(1, GameController.instance.marker.currentMovement);
		Assert.Equal("BFr", ModeManager.instance.saveReplay.ToString());
		NoErrors();
	}

	[Fact]
	public void RelicsFallAndEqualPairsClearInAChain()
	{
		Open(2);
		var a = Tile("A", 1);
		// After 0.8 s the moved A is caught at y 2. Another 1.5 s lets both A relics clear, which
		// plays relicDestroy twice.
		Move(a, 1, 0.8f);
		Assert.Equal(2, Cell(a).y);
		Wait(1.5f);
		Assert.Empty(Object.FindObjectsOfType<Relic>());
		Assert.Equal(2, Count("Sound: relicDestroy"));

		// An A that lands beside one A and on another clears with one of them only.
		Util.EDITOR_MAP = "0604" + "aaaaaa" + "aA0000" + "A0a000" + "00A000" + "201";
		// Open(-1) loads the EDITOR_MAP string set just above. Tile("A", 2) is the third A counted
		// from the bottom.
		Open(-1);
		Move(Tile("A", 2), -1);
		// Only one relic is left, both as an object and in Relic.relicCount, so just two of the
		// three A relics cleared.
		Assert.Single(Object.FindObjectsOfType<Relic>());
		Assert.Equal(1, Relic.relicCount);
		NoErrors();
	}

	[Fact]
	public void BreakablePlatformBombAndSwitchTilesWork()
	{
		Open(3);
		// The a tiles are counted first, so the bomb's effect shows as exactly one fewer.
		int blocks = Engine.FindAll("a").Length;
		Move(Tile("A", 1), 1);
		Assert.Empty(Engine.FindAll("Z"));
		Assert.True(Printed("Sound: breakable"));
		// Moving the * tile left removes C and one a tile, plays the explosion sound and completes
		// the level.
		Move(Tile("*"), -1);
		Assert.Empty(Engine.FindAll("C"));
		Assert.Equal(blocks - 1, Engine.FindAll("a").Length);
		Assert.True(Printed("Sound: explosion") && CompleateMenu.exits);

		// With no input, level 4's A is at y 4 after 0.8 s and at y 3 after another 1.5 s. One
		// swipe then finishes the level.
		Open(4);
		var a = Tile("A");
		Wait(0.8f);
		Assert.Equal(4, Cell(a).y);
		Wait(1.5f);
		Assert.Equal(3, Cell(a).y);
		Wait(1.5f);
		Move(a, 1);
		Assert.True(CompleateMenu.exits);

		// In level 5, moving the lower A lets the upper one fall to y 3. Once the level completes,
		// Q fills map cell (3, 3) with its sprite shown.
		Open(5);
		var top = Tile("A", 1);
		var q = Tile("Q");
		Move(Tile("A"), 1, 0.8f);
		Assert.Equal(3, Cell(top).y);
		Wait(1.5f);
		Assert.True(CompleateMenu.exits);
		Assert.Same(q, Map.instance.tiles[3, 3]);
		Assert.True(q.GetComponent<SpriteRenderer>().enabled);
		NoErrors();
	}

	[Fact]
	public void ClearingTheLastRelicGivesStarsAndTheCompleteMenuLeadsOn()
	{
		// Level 1 cleared in one move gives three stars, "Movements: 1" and the compleate sound.
		Open(1);
		Move(Tile("A"), 1);
		var menu = Object.FindObjectOfType<CompleateMenu>();
		Assert.Equal(3, menu.stars.Count(s => s.enabled));
		Assert.Equal("Movements: 1", menu.movementsText.text);
		Assert.True(Printed("Sound: compleate"));
		// restart resets CompleateMenu.exits. Three moves (left, right, right) then earn two
		// stars.
		Run("click restart");
		Wait(1);
		Assert.False(CompleateMenu.exits);
		var a = Tile("A");
		Move(a, -1);
		Move(a, 1);
		Move(a, 1);
		Assert.Equal(2, Object.FindObjectOfType<CompleateMenu>().stars.Count(s => s.enabled));
		// The record keyed by the level string stays 1 and the stored stars stay 3. The worse
		// three-move clear overwrites neither.
		Assert.Equal(1, PlayerPrefs.GetInt("53e1A1A2"));
		Assert.Equal(3, Data.getStars(1));
		// next moves CURRENT_MAP from 1 to 2 and loads that level. From level 5, next goes to the
		// menu scene instead, and so does back from any complete menu.
		Run("click next");
		Wait(1);
		Assert.Equal(2, Util.CURRENT_MAP);
		Assert.True(Printed("Loading: 53ea1AB1A1B201"));
		Open(5);
		Move(Tile("A"), 1);
		Run("click next");
		Wait(1);
		Assert.Equal(Util.SCENE.menu, Engine.currentScene);
		Open(1);
		Move(Tile("A"), 1);
		Run("click back");
		Wait(1);
		Assert.Equal(Util.SCENE.menu, Engine.currentScene);
		NoErrors();
	}

	[Fact]
	public void ARelicFallingOutOfTheBottomLosesAndRestartPlaysAgain()
	{
		// Level 5 moves the upper A right, then the lower one, which leaves cell (3, 3) empty. A
		// third move with three seconds to settle drops the upper A off the bottom.
		Open(5);
		var top = Tile("A", 1);
		Move(top, 1);
		Move(Tile("A"), 1);
		Assert.Null(Map.instance.tiles[3, 3]);
		Move(top, 1, 3);
		var lose = Object.FindObjectOfType<LoseMenu>();
		// An alpha strictly between 0.01 and 0.99 means the lose menu is caught mid fade-in. By
		// then the switch blocks, A's Relic component and the bulb are gone.
		Assert.InRange(lose.GetComponentInChildren<CanvasGroup>().alpha, 0.01f, 0.99f);
		Assert.Empty(Object.FindObjectsOfType<SwitchBlock>());
		Assert.Null(Tile("A").GetComponent<Relic>());
		Assert.Null(Find("bulb"));
		Assert.True(Printed("Sound: die"));
		// restart clears LoseMenu.exists, and the level can be won again in one move.
		Run("click restart");
		Wait(1);
		Assert.False(LoseMenu.exists);
		Move(Tile("A"), 1);
		Assert.True(CompleateMenu.exits);
		NoErrors();
	}

	[Fact]
	public void BackAsksTwiceInPlayButLeavesAtOnceFromAnEndMenu()
	{
		// The first escape only shows the prompt. After the 4.5 s wait the prompt has lapsed, so
		// the second escape just warns again. The third, within half a second, leaves for the
		// menu.
		Open(99);
		Run("key escape");
		Wait(0.5f);
		Assert.Equal("Pres back again to go back", Find<UnityEngine.UI.Text>("popupText").text);
		Wait(4.5f);
		Run("key escape");
		Wait(0.5f);
		Assert.Equal(Util.SCENE.game, Engine.currentScene);
		Run("key escape");
		Wait(0.5f);
		Assert.Equal(Util.SCENE.menu, Engine.currentScene);
		// From an end menu a single escape goes straight to the menu.
		Open(1);
		Move(Tile("A"), 1);
		Run("key escape");
		Wait(0.5f);
		Assert.Equal(Util.SCENE.menu, Engine.currentScene);
		NoErrors();
	}

	[Fact]
	public void RotatingTheScreenRefitsCameraMarkerAndBackground()
	{
		// Switching to a 1920 by 1080 screen sets Util.landscape and changes the camera size and
		// the Marker and background scales.
		Open(99);
		float size = Camera.main.orthographicSize;
		float marker = Find("Marker").transform.localScale.x, background = Find("background").transform.localScale.x;
		Run("screen 1920 1080");
		Assert.True(Util.landscape);
		Assert.NotEqual(size, Camera.main.orthographicSize);
		Assert.NotEqual(marker, Find("Marker").transform.localScale.x);
		Assert.NotEqual(background, Find("background").transform.localScale.x);
		NoErrors();
	}
}
