using System;
using System.Collections.Generic;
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
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		// set lines before any other command are the menu scene's inspector values.
		var inspector = new List<string>();
		string line;
		while ((line = input.ReadLine()) != null && line.TrimStart().StartsWith("set ")) inspector.Add(line);
		Host.Boot(inspector.ToArray());
		for (; line != null; line = input.ReadLine())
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
