// Stand-in for the Java class com.unity3d.player.UnityPlayer, reached through the Java bridge: the current activity.
namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}
