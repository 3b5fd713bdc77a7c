/*
 * Works out each frame which touches began and which ended by comparing Input.touches with the
 * array saved from the previous frame. Update fills newTouches and loseTouches, then LateUpdate
 * stores the current touches as lastTouches. Scripts that read these properties during Update
 * therefore see this frame's changes. Either property is null when the touch count did not move in
 * its direction.
 */
using UnityEngine;

namespace MapEditor
{
	public class TouchController : MonoBehaviour
	{
		public static TouchController instance;
		public Touch[] lastTouches {get;set;}
		public Touch[] newTouches {get;set;}
		public Touch[] loseTouches {get;set;}

		void Awake()
		{
			if (instance != null)
			{
				Destroy(gameObject);
				return;
			}
			instance = this;

			lastTouches = Input.touches;
		}

		void Update()
		{
			newTouches = getNewTouches();
			loseTouches = getLoseTouches();
		}

		private Touch[] getNewTouches()
		{
			// Only the change in length is counted. If fingers 0 and 1 become fingers 1 and 2 in
			// one frame, newCount is 0 and the new touch is not reported.
			int newCount = Input.touches.Length - lastTouches.Length;
			if (newCount <= 0)
				return null;
			Touch[] ret = new Touch[newCount];
			int i = 0;
			foreach (Touch t in Input.touches)
			{
				// Stops once newCount touches have been collected.
				if (i >= newCount)
					break;
				if (System.Array.Exists(lastTouches,x => x.fingerId == t.fingerId))
					continue;
				ret[i++]=t;
			}
			return ret;
		}

		private Touch[] getLoseTouches()
		{
			int lostCount = lastTouches.Length - Input.touches.Length;
			if (lostCount <= 0)
				return null;
			Touch[] ret = new Touch[lostCount];
			int i = 0;
			foreach (Touch lastTouch in lastTouches)
			{
				if (i >= lostCount)
					break;
				if (System.Array.Exists(Input.touches,x => x.fingerId == lastTouch.fingerId))
					continue;
				ret[i++]=lastTouch;
			}
			return ret;

		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}

		public static Vector2 getFingerPosition (int fingerID, out bool error)
		{
			int i = System.Array.FindIndex(Input.touches, x => x.fingerId == fingerID);
			// Sets error to true and returns Vector2.zero when no current touch has this fingerId.
			if ((error = i == -1))
				return Vector2.zero;
			return Input.touches[i].position;
		}

		void LateUpdate ()
		{
			lastTouches = Input.touches;
		}

	}
}
