using UnityEngine;

/// <summary>
/// Horizontal paging: scrollPosition counts pages, 1.5 being halfway between pages 1 and 2. A
/// one-finger drag moves it and on release it slides to the nearest page. ScrollStartMoving and
/// ScrollFinishMoving are sent to this object around every movement.
/// </summary>
public class GenericScroll : MonoBehaviour
{
	public int NUM_MENUS = 7;
	public int menuPosition;
	public float scrollPosition;

	/// <summary>
	/// Seconds a slide takes per page.
	/// </summary>
	const float SLIDE_TIME = 0.25f;
	/// <summary>
	/// Part of the screen width a finger must travel before the touch counts as a drag.
	/// </summary>
	const float DRAG_START = 0.03f;

	int fingerId = -1;
	bool dragging;
	float touchStartX;
	float touchStartScroll;
	bool moving;

	int clamp(int n)
	{
		return Mathf.Clamp(n, 0, NUM_MENUS - 1);
	}

	public void setNumMenu(int n)
	{
		menuPosition = clamp(n);
		scrollPosition = menuPosition;
	}

	public void scrollToMenu(int n)
	{
		menuPosition = clamp(n);
		startMoving();
	}

	void startMoving()
	{
		if (moving)
			return;
		moving = true;
		gameObject.SendMessage("ScrollStartMoving", SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		updateTouch();

		if (!moving || dragging)
			return;

		Util2.floatLerp(ref scrollPosition, menuPosition, SLIDE_TIME);
		if (scrollPosition == menuPosition) {
			moving = false;
			gameObject.SendMessage("ScrollFinishMoving", SendMessageOptions.DontRequireReceiver);
		}
	}

	void updateTouch()
	{
		if (fingerId == -1) {
			if (Input.touchCount != 1)
				return;
			Touch touch = Input.touches[0];
			fingerId = touch.fingerId;
			dragging = false;
			touchStartX = touch.position.x;
			touchStartScroll = scrollPosition;
			return;
		}

		bool found = false;
		float x = 0;
		foreach (Touch t in Input.touches) {
			if (t.fingerId == fingerId) {
				found = true;
				x = t.position.x;
			}
		}

		if (found) {
			float pages = (x - touchStartX) / Screen.width;
			if (!dragging && Mathf.Abs(pages) > DRAG_START) {
				dragging = true;
				startMoving();
			}
			if (dragging)
				scrollPosition = Mathf.Clamp(touchStartScroll - pages, 0, NUM_MENUS - 1);
			return;
		}

		// Released: a tap does nothing, a drag settles on the nearest page.
		fingerId = -1;
		if (!dragging)
			return;
		dragging = false;

		menuPosition = clamp(Mathf.RoundToInt(scrollPosition));
	}
}
