/*
 * Reuses GameTests' Open, Tile, Cell and Move through using static. Covers the solution menu the
 * bulb opens: it blocks swipes, watch restarts and plays a stored solution without saving results,
 * and levels with no solution show a message. A move string taken from saveReplay also replays
 * through startReplay to the same clear.
 */
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>The bulb's solution menu and the replay mode that plays a move list on the board.</summary>
public class SolutionTests : Play
{
	[Fact]
	public void TheBulbOpensTheSolutionMenuWhichBlocksTouchesUntilClosed()
	{
		Open(1);
		var a = Tile("A");
		Run("click bulb");
		// With the menu open the swipe neither selects A nor counts a movement.
		Move(a, 1, 0.5f);
		Assert.NotNull(SolutionMenu.instance);
		Assert.Null(Find("SelectedRelic"));
		Assert.Equal(0, GameController.instance.marker.currentMovement);
		Run("click close");
		Assert.Null(SolutionMenu.instance);
		// Closing removes the watch button, and the same swipe then clears the level.
		Assert.Null(Find("watch"));
		Move(a, 1);
		Assert.True(CompleateMenu.exits);
		NoErrors();
	}

	[Fact]
	public void WatchRestartsTheBoardAndPlaysTheSolutionWithoutRecords()
	{
		Open(3);
		// The move made first is discarded: watch restarts the board and the replay clears in 2
		// movements. It saves no stars or record and sends no EndGame_ event.
		Move(Tile("A", 1), 1);
		Run("click bulb", "click watch");
		Wait(6);
		Assert.True(CompleateMenu.exits);
		Assert.Equal("Movements: 2", Object.FindObjectOfType<CompleateMenu>().movementsText.text);
		Assert.Equal(0, Data.getStars(3));
		Assert.Equal(0, PlayerPrefs.GetInt("55ea1AC1aZ2b3aA3*3"));
		Assert.False(Printed("EndGame_"));
		// With hacks enabled, watching level 4 ends on the menu scene within 4 s.
		Hack.hacksEnabled = true;
		Open(4);
		Run("click bulb", "click watch");
		Wait(4);
		Assert.Equal(Util.SCENE.menu, Engine.currentScene);
		NoErrors();
	}

	[Fact]
	public void ALevelWithoutASolutionSaysSoAndPlaysNothing()
	{
		Open(99);
		Run("click bulb", "click watch");
		Wait(2);
		Assert.Equal("No solution for this level", Find<UnityEngine.UI.Text>("messageText").text);
		// The message follows the language at the next click. The mode stays normal and A stays at
		// x 4.
		Run("lang Spanish", "click watch");
		Assert.Equal("No hay solución para este nivel", Find<UnityEngine.UI.Text>("messageText").text);
		Assert.Equal(ModeManager.EMode.normal, ModeManager.instance.mode);
		Assert.Equal(4, Cell(Tile("A")).x);
		NoErrors();
	}

	[Fact]
	public void MovesRecordedInAGameReplayToTheSameClear()
	{
		Open(1);
		var a = Tile("A");
		Move(a, -1);
		Move(a, 1);
		Move(a, 1);
		// Three moves record this string, which startReplay plays back after a restart to a
		// 3-movement clear.
		string moves = ModeManager.instance.saveReplay.ToString();
		Assert.Equal("CClBCrCCr", moves);
		Run("click restart");
		Wait(0.5f);
		Run("call ModeManager ModeManager startReplay " + moves);
		Wait(6);
		Assert.True(CompleateMenu.exits);
		Assert.Equal("Movements: 3", Object.FindObjectOfType<CompleateMenu>().movementsText.text);
		NoErrors();
	}
}
