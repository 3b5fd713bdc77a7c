using System;
using UnityEngine;

public class Util2 
{
	/// <summary>
	/// Values returned for 'a' to 'z'. intToChar rounds up to the first entry not below the value,
	/// so above 35 the mapping is lossy. 37 becomes 'b', which reads back as 38, and anything over
	/// 160 becomes 'z'.
	/// </summary>
	public static int[] lowercaseIntValue = new int[] { 36, 38, 40, 42, 44, 46, 48, 50, 52, 54, 56, 58, 60, 64, 68, 72, 76, 80, 85, 90, 95, 100, 110, 120, 140, 160};

	/// <summary>
	/// Convert a int value into a char.
	/// 0-9 = '0'-'9'
	/// 10-35 = 'A'-'Z'
	/// >35 = 'a'-'z'
	/// </summary>
	/// <returns>The to char.</returns>
	/// <param name="value">Value.</param>
	public static char intToChar(int value)
	{
		if (value <= ('9'-'0'))
			return (char)('0'+value);
		if (value <= ('Z'-'A'+('9'-'0'+1)))
			return (char)(value-('9'-'0')+'A'-1);
		for (int i = 0; i < 26; i++)
		{
			if (value <= lowercaseIntValue[i])
				return (char)('a'+i);
		}
		return 'z';
	}

	/// <summary>
	/// Convert a string(Ex:AA,Aa or aa) to its int value
	/// Important!: is used only for custom String to int conversion.
	/// Each char [0-9][A-Z][a-z] is converted to int with charToInt
	/// then is combined like this: first*36 + second
	/// </summary>
	/// <returns>The to int.</returns>
	/// <param name="s">S.</param>
	public static int stringToInt(string s)
	{
		return charToInt(s[0])*36 + charToInt(s[1]);
	}

	public static string intToString(int value)
	{
		// The second char is always 0-35, so it is never lowercase. For example, 100 gives 2 and
		// 28, which is "2S".
		int char1 = value / 36;
		int char2 = value % 36;
		return ""+intToChar(char1)+intToChar(char2);
	}

	/// <summary>
	/// Convert a char ([0-9][A-Z][a-z]) to int as 36-base system.
	/// 0-9 = '0'-'9'
	/// 10-35 = 'A'-'Z'
	/// >35 = 'a'-'z'
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="value">Value.</param>
	public static int charToInt(char value)
	{
		if (value >= '0' && value <= '9')
			return value-'0';
		if (value >= 'A' && value <= 'Z')
			return (value - 'A') + ('9' - '0') + 1;
		return lowercaseIntValue[value - 'a'];
	}

	/// <summary>
	/// Moves at a constant 1/time units per second and stops exactly on target. A time of 0.5 means
	/// 2 units per second.
	/// </summary>
	public static void floatLerp(ref float value, float target, float time){
		if (value != target) {	
			if (value > target) {
				value -= Time.deltaTime / time;
				if (value < target)
					value = target;
			} else {
				value += Time.deltaTime / time;
				if (value > target)
					value = target;
			}
		}
	}
}
