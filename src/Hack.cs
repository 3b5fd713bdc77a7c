using UnityEngine;

/// <summary>
/// Tapping the page indicators in a secret order unlocks every page.
/// </summary>
public class Hack : MonoBehaviour
{
	public static Hack instance;
	public static bool hacksEnabled = false;

	/// <summary>
	/// The secret: indicators 0, 1, 0, 1, 2 tapped in a row.
	/// </summary>
	static readonly int[] SEQUENCE = { 0, 1, 0, 1, 2 };

	int[] taps = new int[SEQUENCE.Length];

	void Awake()
	{
		instance = this;
		// No page is -1, so earlier taps must all be made.
		for (int i = 0; i < taps.Length; ++i)
			taps[i] = -1;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Keeps the last taps, newest at the end, and compares them with the secret.
	/// </summary>
	public void hack(int page)
	{
		for (int i = 1; i < taps.Length; ++i)
			taps[i - 1] = taps[i];
		taps[taps.Length - 1] = page;

		for (int i = 0; i < taps.Length; ++i) {
			if (taps[i] != SEQUENCE[i])
				return;
		}

		hacksEnabled = true;
		MenuController.unlockHack = true;
		unlockAllPages();
	}

	public void unlockAllPages()
	{
		foreach (var page in MenuController.instance.pages)
			page.forceUnlockWhenBlocked();
	}
}
