// Stand-in for the Java class android.app.Activity: the game's activity, passed around as a handle only.
namespace android.app
{
	public class Activity { }
}
