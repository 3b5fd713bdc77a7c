/*
 * Checks that boot lands on the menu scene, that dump and prefs print to the console, and that
 * quit makes Host.Run return false and ends the Flurry session.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The Player starts on the menu scene and answers its commands.</summary>
public class PlayerTests : Play
{
	[Fact]
	public void StartsOnTheMenuAndAnswersDumpPrefsAndQuit()
	{
		Assert.Equal(Util.SCENE.menu, Engine.currentScene);
		Assert.True(Printed("Scene loaded: menu"));
		var output = new StringWriter();
		var old = Console.Out;
		// Console.Out is captured only around the commands and restored in finally, so later
		// output goes back to the real console even when an assert fails.
		Console.SetOut(output);
		try
		{
			Run("dump", "prefs");
			Assert.False(Host.Run("quit"));
		}
		finally { Console.SetOut(old); }
		Assert.Contains("levelText @", output.ToString());
		Assert.Contains("VERSION = 5", output.ToString());
		Assert.True(Printed("Flurry: session ended"));
		NoErrors();
	}
}
