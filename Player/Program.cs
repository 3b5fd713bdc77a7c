using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The console player: boots the game on the menu scene and reads commands, one a line, from standard
/// input or from the file named as the argument. PLAYER_PREFS names the file that keeps PlayerPrefs
/// between runs (default playerprefs.json in the working folder).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		PlayerPrefs.filePath = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "playerprefs.json";
		Host.Boot();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			try
			{
				if (!Host.Run(line)) break;
			}
			catch (Exception e)
			{
				Console.WriteLine("Command failed: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}
}
