using UnityEngine;

/// <summary>
/// Stars won per map, kept in PlayerPrefs under "STARS_" + map. Twelve maps make a world: world 0
/// holds maps 1 to 12.
/// </summary>
public class Data
{
	const string STARS_KEY = "STARS_";

	/// <summary>
	/// Nothing to prepare: a missing key reads as 0 stars.
	/// </summary>
	public static void init()
	{
	}

	public static int getStars(int map)
	{
		return PlayerPrefs.GetInt(STARS_KEY + map);
	}

	/// <summary>
	/// With onlyIfHigher a lower count never replaces a better one.
	/// </summary>
	public static void setStars(int map, int stars, bool onlyIfHigher)
	{
		if (onlyIfHigher && stars <= getStars(map))
			return;
		setStarsAbsolut(map, stars);
	}

	public static void setStarsAbsolut(int map, int stars)
	{
		PlayerPrefs.SetInt(STARS_KEY + map, stars);
	}

	public static int getWorldStars(int world)
	{
		int total = 0;
		for (int i = world * 12 + 1; i <= world * 12 + 12; i++)
			total += getStars(i);
		return total;
	}
}
