// Stand-in for the Java class pelrorix.VolumeManager (the game's Android plugin): the device volume, 0-15.
using UnityEngine;

namespace pelrorix
{
	public class VolumeManager
	{
		public const int MAX = 15;

		// The device volume, kept between calls; the host may set it.
		public static int volume = 10;

		public static int getAndroidVolume(object activity) { return volume; }

		public static void setAndroidVolume(object activity, int value)
		{
			int v = value < 0 ? 0 : value > MAX ? MAX : value;
			Debug.Report("Volume: " + volume + " -> " + v);
			volume = v;
		}
	}
}
