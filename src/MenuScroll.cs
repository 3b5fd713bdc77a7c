/*
 * Slides the page strip to follow GenericScroll. Each frame its x becomes minus the scroll
 * position times one page width, and when the resting page changes the arrows are toggled. The
 * arrow buttons step one page within bounds, and finishing a scroll refreshes the star counter.
 */
using UnityEngine;

public class MenuScroll : MonoBehaviour
{	
	public GameObject nextArrow;
	public GameObject backArrow;

	float _tabsDistance;
	float _cameraWidth;
	float _scrollPosition;

	public GenericScroll _genericScroll;

	int lastMenuPos;

	void Awake()
	{
		_genericScroll = GetComponent<GenericScroll>();
		lastMenuPos = _genericScroll.menuPosition;

		// Opens on the world of the last played level: level 13 gives 1, and with no saved level
		// (0-1)/12 truncates to 0.
		int lastPlayedWorld =  (PlayerPrefs.GetInt ("LAST_LEVEL_PLAYED") - 1) / 12;

		_genericScroll.setNumMenu(lastPlayedWorld);
	}

	public void updateTabsDistance(){
		_tabsDistance = Camera.main.orthographicSize * Screen.width/Screen.height * 2;
	}

	void Start()
	{
		updateArrows();
		updateGems();
		updateTabsDistance();
	}

	void Update()
	{
		_scrollPosition = _genericScroll.scrollPosition;
		updatePosition();

		if (lastMenuPos != _genericScroll.menuPosition) {
			lastMenuPos = _genericScroll.menuPosition;
			updateArrows ();
			updateGems ();
		}
	}

	void updatePosition()
	{
		Vector3 pos = transform.localPosition;
		// A scroll position of 1.5 with a page width of 10.67 puts the strip at x ≈ -16.
		pos.x = -_scrollPosition * _tabsDistance;
		transform.localPosition = pos;
	}

	void ScrollFinishMoving()
	{
		MenuController.instance.updateCounter ();
	}

	void ScrollStartMoving()
	{
	}

	public void arrowNext(){
		int menuPos = _genericScroll.menuPosition + 1;
		if (menuPos >= _genericScroll.NUM_MENUS) {
			menuPos = _genericScroll.NUM_MENUS - 1;
		}

		_genericScroll.scrollToMenu (menuPos);
	}

	public void arrowBack(){
		int menuPos = _genericScroll.menuPosition - 1;
		if (menuPos < 0) {
			menuPos = 0;
		}

		_genericScroll.scrollToMenu (menuPos);
	}

	void updateArrows(){
		// The arrows hide on the first and last pages.
		nextArrow.SetActive (_genericScroll.menuPosition < (_genericScroll.NUM_MENUS - 1));
		backArrow.SetActive (_genericScroll.menuPosition > 0);
	}

	void indicatorTouch(int numInterface){
		_genericScroll.scrollToMenu (numInterface);

		Hack.instance.hack (numInterface);
	}

	void updateGems(){

	}
}
