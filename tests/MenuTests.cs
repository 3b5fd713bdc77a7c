/*
 * Drives the menu scene. Boot is held back so each test's Launch can write VERSION 5 plus the
 * given prefs first, and the menu builds from that save. Helpers read the star counter, the
 * GenericScroll state, a level's star sprites and whether a page carries a padlock clone. Tests
 * tap, swipe, press keys, change the screen size and reboot. They check page layout, locking,
 * scrolling, save migration, the exit and settings dialogs and the hidden unlock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level menu (scene 0), driven as a player would from the Player's start.</summary>
public class MenuTests : Play
{
	/// <summary>
	/// Skips Play's boot, which would build the menu from an empty save before Launch writes its
	/// prefs.
	/// </summary>
	public MenuTests() : base(false) { }

	/// <summary>A launch over a save of the current version holding the given prefs.</summary>
	static void Launch(params (string key, int value)[] prefs)
	{
		// The given prefs are written after VERSION, so passing ("VERSION", 4) overrides it and
		// marks the save as old.
		PlayerPrefs.SetInt("VERSION", 5);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		Host.Boot();
	}

	static string Counter() { return Find<UnityEngine.UI.Text>("starsText").text; }

	static GenericScroll Scroll() { return Find<GenericScroll>("MenuScroll"); }

	static Sprite Star(string level, int i) { return Find(level).transform.Find("star" + i).GetComponent<SpriteRenderer>().sprite; }

	static bool Padlocked(int page) { return Find("Page" + page).transform.Find("padlock(Clone)") != null; }

	[Fact]
	public void PagesShowTwelveLevelsWithTheirStarsAndTheWorldCounter()
	{
		Launch(("STARS_1", 3), ("STARS_2", 1), ("STARS_14", 2));
		// Seven pages of twelve: page p holds levels p*12+1 to p*12+12, so page 1 holds 13 to 24.
		for (int page = 0; page < 7; page++)
		{
			var levels = Find("Page" + page).GetComponentsInChildren<MenuElement>().Select(e => e.name);
			Assert.Equal(Enumerable.Range(page * 12 + 1, 12).Select(n => n.ToString()), levels);
		}
		// Three stars give level 1 a star2 sprite. One star gives level 2 star0 but no star1.
		// Level 14's second slot uses the sprite named star1.
		Assert.NotNull(Star("1", 2));
		Assert.NotNull(Star("2", 0));
		Assert.Null(Star("2", 1));
		Assert.Equal("star1", Star("14", 1).name);
		// The counter sums only the shown page: 3 + 1 = 4, leaving level 14's two stars out.
		Assert.Equal("4", Counter());
		NoErrors();
	}

	[Fact]
	public void PagesLockUnderTwelveStarsUnlessFlaggedAndOpenOnceEarned()
	{
		// Page2Unlocked opens page 2 without stars, while pages 1 and 3 stay padlocked. Tapping
		// level 13 on locked page 1 keeps the menu scene.
		Launch(("Page2Unlocked", 1), ("STARS_13", 3));
		Assert.False(Padlocked(0));
		Assert.True(Padlocked(1));
		Assert.False(Padlocked(2));
		Assert.True(Padlocked(3));
		Tap(Find("nextArrow"));
		Wait(1);
		Tap(Find("13"));
		Wait(0.2f);
		Assert.Equal(Util.SCENE.menu, Engine.currentScene);

		// Four levels at three stars give page 0 twelve stars. checkUnlocked then opens page 1
		// (page 3 stays locked), and level 13 launches the game with CURRENT_MAP 13.
		for (int i = 1; i <= 4; i++) PlayerPrefs.SetInt("STARS_" + i, 3);
		Run("call MenuController MenuController checkUnlocked");
		Wait(0.1f);
		Assert.False(Padlocked(1));
		Assert.True(Padlocked(3));
		Tap(Find("13"));
		Wait(0.1f);
		Assert.Equal(Util.SCENE.game, Engine.currentScene);
		Assert.Equal(13, Util.CURRENT_MAP);
	}

	[Fact]
	public void ScrollsByDragArrowsAndIndicatorsAndCountsWhenItStops()
	{
		// A 600-pixel left drag on level 6 moves to page 1. The counter reads 0 while scrolling
		// and 2 (level 13) once the page is centred.
		Launch(("Page1Unlocked", 1), ("STARS_13", 2), ("STARS_40", 3));
		Swipe(Find("6"), -600);
		Assert.Equal("0", Counter());
		Wait(1);
		Assert.Equal(1, Scroll().menuPosition);
		Assert.Equal(1f, Scroll().scrollPosition);
		Assert.Equal(Screen.width / 2f, ScreenOf(Find("Page1")).x, 1);
		Assert.Equal("2", Counter());

		// indicator3 jumps to page 3 (level 40, three stars) and turns white while the others
		// don't. backArrow then returns to page 2, where the counter reads 0, and nextArrow goes
		// back to 3.
		Tap(Find("indicator3"));
		Wait(1);
		Assert.Equal(Screen.width / 2f, ScreenOf(Find("Page3")).x, 1);
		Assert.Equal("3", Counter());
		Assert.Equal(Color.white, Find<SpriteRenderer>("indicator3").color);
		Assert.NotEqual(Color.white, Find<SpriteRenderer>("indicator0").color);
		Tap(Find("backArrow"));
		Wait(1);
		Assert.Equal(2, Scroll().menuPosition);
		Assert.Equal("0", Counter());
		Tap(Find("nextArrow"));
		Wait(1);
		Assert.Equal(Screen.width / 2f, ScreenOf(Find("Page3")).x, 1);
		NoErrors();
	}

	[Fact]
	public void OpensOnTheWorldOfTheLastLevelPlayed()
	{
		// Level 30 is on page 2 (levels 25 to 36), so the menu opens centred there. Both arrows
		// show, and the counter reads level 26's 3.
		Launch(("LAST_LEVEL_PLAYED", 30), ("STARS_26", 3));
		Assert.Equal(2, Scroll().menuPosition);
		Assert.Equal(Screen.width / 2f, ScreenOf(Find("Page2")).x, 1);
		Assert.Equal("3", Counter());
		Assert.True(Find("backArrow").activeSelf && Find("nextArrow").activeSelf);
		NoErrors();
	}

	[Fact]
	public void OldSavesHaveTheirStarsMovedOnce()
	{
		// Migrating a version 4 save leaves stars at levels 1, 2, 3, 4, 25 and 32 as 0, 0, 3, 2,
		// 1, 1. It sets Page2Unlocked but not Page1Unlocked, and writes VERSION 5.
		Launch(("VERSION", 4), ("STARS_1", 3), ("STARS_2", 2), ("STARS_13", 1), ("STARS_20", 1));
		Assert.Equal(5, PlayerPrefs.GetInt("VERSION"));
		Assert.Equal(new[] { 0, 0, 3, 2, 1, 1 }, new[] { 1, 2, 3, 4, 25, 32 }.Select(Data.getStars));
		Assert.Equal(0, PlayerPrefs.GetInt("Page1Unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("Page2Unlocked"));

		// Booting again with firstTime reset finds VERSION 5 and leaves the moved stars as they
		// are.
		MenuController.firstTime = true;
		Host.Boot();
		Assert.Equal(new[] { 0, 0, 3, 2, 1, 1 }, new[] { 1, 2, 3, 4, 25, 32 }.Select(Data.getStars));
		NoErrors();
	}

	[Fact]
	public void BackKeyOpensASpanishExitDialogThatBackAndCancelCloseAndExitQuits()
	{
		Launch();
		// A Catalan system language gets the Spanish texts. While the exit dialog is open, a drag
		// leaves scrollPosition at 0.
		Run("lang Catalan", "key escape");
		Assert.Single(Engine.FindAll("ExitMenu(Clone)"));
		Assert.Equal("cancelar", Find<UnityEngine.UI.Text>("cancelText").text);
		Assert.Equal("salir", Find<UnityEngine.UI.Text>("exitText").text);
		Swipe(Find("6"), -600);
		Wait(1);
		Assert.Equal(0f, Scroll().scrollPosition);

		// Escape again closes the dialog, and the same drag now scrolls to 1.
		Run("key escape");
		Assert.Null(Find("ExitMenu(Clone)"));
		Swipe(Find("6"), -600);
		Wait(1);
		Assert.Equal(1f, Scroll().scrollPosition);

		// cancel also closes the dialog. exit makes Host.Run return false, as quit does, and ends
		// the Flurry session.
		Run("key escape", "click cancel");
		Assert.Null(Find("ExitMenu(Clone)"));
		Run("key escape");
		Assert.False(Host.Run("click exit"));
		Assert.True(Printed("Flurry: session ended"));
		NoErrors();
	}

	[Fact]
	public void SettingsMenuShowsAndSetsTheDeviceVolumeAndCloses()
	{
		// A device volume of 10 out of a maximum of 15 shows as 10/15. Setting the slider to 0.4
		// gives 0.4 × 15 = 6, logged once.
		pelrorix.VolumeManager.volume = 10;
		Launch();
		Tap(Find("settings"));
		Wait(0.1f);
		Assert.Equal(10 / 15f, Find<UnityEngine.UI.Slider>("volumeSlider").value);
		Run("set volumeSlider Slider value 0.4");
		Assert.Equal(6, pelrorix.VolumeManager.volume);
		Assert.Equal("Volume: 10 -> 6", Debug.lines.Single(l => l.StartsWith("Volume")));
		Run("click close");
		Assert.Null(Find("SettingsMenu(Clone)"));
		Tap(Find("settings"));
		Wait(0.1f);
		// Reopening the settings shows the slider still at 0.4.
		Assert.Equal(0.4f, Find<UnityEngine.UI.Slider>("volumeSlider").value);
		NoErrors();
	}

	[Fact]
	public void EditorButtonOpensTheEditor()
	{
		Launch();
		Tap(Find("editor"));
		Wait(0.1f);
		Assert.Equal(Util.SCENE.editor, Engine.currentScene);
	}

	[Fact]
	public void SecretIndicatorTapsUnlockEveryPageAndKeepThemOpen()
	{
		Launch();
		// Taps on indicators 3, 0, 1, 0, 1 don't enable hacks yet. A final tap on 2 does, and
		// every page unlocks.
		foreach (int i in new[] { 3, 0, 1, 0, 1 }) Tap(Find("indicator" + i));
		Assert.False(Hack.hacksEnabled);
		Tap(Find("indicator2"));
		Wait(0.1f);
		Assert.True(Hack.hacksEnabled && MenuController.unlockHack);
		Assert.All(Enumerable.Range(0, 7), p => Assert.False(Padlocked(p)));
		NoErrors();

		// After another boot all pages stay open, and level 80 on the last page launches.
		Host.Boot();
		Assert.All(Enumerable.Range(0, 7), p => Assert.False(Padlocked(p)));
		Tap(Find("indicator6"));
		Wait(2);
		Tap(Find("80"));
		Wait(0.1f);
		Assert.Equal(80, Util.CURRENT_MAP);
	}

	[Fact]
	public void TurningTheScreenLaysThePagesOutAgain()
	{
		Launch();
		// Page 1 is laid out 2 by 6 in the default 1080 by 1920 portrait screen.
		Tap(Find("nextArrow"));
		Wait(1);
		var page = Find<MenuPage>("Page1");
		Assert.Equal((2, 6), (page.WIDTH, page.HEIGHT));
		var indicators = Find("indicators").transform;
		var title = Find<UnityEngine.UI.CanvasScaler>("TitleCanvas");
		var background = Find("background").transform;
		var portraitScale = background.localScale.x;

		// In 1920 by 1080 the page becomes 4 by 3 and is centred at x 960. Levels 13 and 17 share
		// a column, with 13 above.
		Run("screen 1920 1080");
		Wait(0.1f);
		Assert.Equal((4, 3), (page.WIDTH, page.HEIGHT));
		Assert.Equal(3, Camera.main.orthographicSize);
		Assert.Equal(-2.45f, indicators.position.y, 3);
		Assert.Equal(0.75f, title.matchWidthOrHeight);
		Assert.NotEqual(portraitScale, background.localScale.x);
		Assert.Equal(960, ScreenOf(page.gameObject).x, 1);
		var first = ScreenOf(Find("13"));
		var fifth = ScreenOf(Find("17"));
		Assert.True(first.y > fifth.y && first.x == fifth.x);
		Assert.True(ScreenOf(Find("indicator6")).x < 1920);

		// In 1200 by 1500 the page becomes 3 by 4 and is centred at x 600, so levels 13 and 16
		// share a column.
		Run("screen 1200 1500");
		Wait(0.1f);
		Assert.Equal((3, 4), (page.WIDTH, page.HEIGHT));
		Assert.Equal(-3.65f, indicators.position.y, 3);
		Assert.Equal(0.25f, title.matchWidthOrHeight);
		Assert.Equal(600, ScreenOf(page.gameObject).x, 1);
		Assert.Equal(ScreenOf(Find("13")).x, ScreenOf(Find("16")).x, 1);
		NoErrors();
	}
}
