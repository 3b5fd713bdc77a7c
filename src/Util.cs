using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Util 
{
	public static float TOP_GAME_MARGIN;
	public static int CURRENT_MAP;
	public static string EDITOR_MAP;
	public static bool landscape = false;

	/// <summary>
	/// Scene build indices.
	/// </summary>
	public static class SCENE
	{
		public const int menu = 0;
		public const int game = 1;
		public const int editor = 2;
	}

	public static Dictionary<EDirection , EDirection> oppositeDirecction = new Dictionary<EDirection , EDirection>()
	{
		{EDirection.left,EDirection.right},
		{EDirection.up,EDirection.down},
		{EDirection.right,EDirection.left},
		{EDirection.down,EDirection.up}
	};


	/// <summary>
	/// Los valores para las direccione
	/// </summary>
	public static Dictionary<EDirection, int> dicDirX = new Dictionary<EDirection, int>()
	{
		{EDirection.left,-1},
		{EDirection.up,0},
		{EDirection.right,1},
		{EDirection.down,0}
	};
	/// <summary>
	/// Here up is +1 and down is -1, the reverse of what Point.move does to y.
	/// </summary>
	public static Dictionary<EDirection, int> dicDirY = new Dictionary<EDirection, int>()
	{
		{EDirection.left,0},
		{EDirection.up,1},
		{EDirection.right,0},
		{EDirection.down,-1}
	};
	
	public static float lastBackButtonClick;

	public static bool clickBackButton()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
			return false;
		
		// Time.time does not change within a frame, so a second caller in the same frame gets
		// false and only one handler reacts to each press.
		if (lastBackButtonClick == Time.time)
			return false;
		lastBackButtonClick = Time.time;
		
		return true;
	}

	/// <summary>
	/// Example: 918 pixels at the fallback 91.79 dpi is about 10 inches.
	/// </summary>
	public static float pixelsToInches(int pixels)
	{
		float dpi = Screen.dpi;
		
		//0 por motivos desconocidos en algunos dispsitivos
		//http://forum.unity3d.com/threads/81378-Device.dpi-returns-incorrect-0-value
		if (dpi == 0)
			dpi = 91.79f;
		
		return pixels/dpi;
		
	}

	/// <summary>
	/// landscape starts false, so the first call returns true when the screen starts wider than
	/// tall.
	/// </summary>
	public static bool screenChangeRotation()
	{
		bool isLandscape = Screen.width > Screen.height;
		if (landscape == isLandscape)
			return false;
		
		landscape = !landscape;
		return true;
	}

	/// <summary>
	/// Offsets each coordinate by 65 ('A') into one char, so (0,2) gives "AC". StringToPointAz
	/// reads back only the first two chars.
	/// </summary>
	public static string PointToStringAz(Point p)
	{
		return (((char)(p.x+65)) + "") + ((char)(p.y+65));
	}

	public static Point StringToPointAz(string s)
	{
		return new Point(s[0]-65,s[1]-65);
	}

	public static bool isNumber(char a)
	{
		return a >= '0' && a <= '9';
	}

	/// <summary>
	/// A IEnumerator to call a function that contains the remaining lines until the end of the frame.
	/// </summary>
	/// <param name="function">Function.</param>
	/// <param name="delayFrames">Delay frames.</param>
	public static IEnumerator functionDelayXFrames(Action function, int delayFrames)
	{
		// With delayFrames of zero or less, the function runs on the coroutine's first step.
		for (int i = 0; i < delayFrames; i++)
			yield return new WaitForEndOfFrame();
		function();
	}
	
	/// <summary>
	/// Check whether there is internect connection
	/// The function passed will receive true or false depending on if the connection was successful.
	/// </summary>
	/// <param name='action'>
	/// Action to execute after checking the connection.
	/// </param>
	public static IEnumerator checkInternetConnection(Action<bool> action){
		WWW www = new WWW("http://google.com");
		yield return www;
		// Any non-empty error counts as no connection. The callback runs once either way.
		if (!string.IsNullOrEmpty(www.error))
			action(false);
		else 
			action(true);
		www.Dispose();
	}
}
