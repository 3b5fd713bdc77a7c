/*
 * Drives the level-select scene. On first load it initialises saved data, migrates star records
 * from older saves and preloads sounds, then lays out the camera, pages, indicators and background
 * for the current orientation. Update opens the exit dialog on the back button and redoes the
 * layout when the screen rotates. Pages, the scroll and the star counter reach it through the
 * static instance, which is cleared on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
	public static MenuController instance;
	public static bool unlockHack = false;

	/// <summary>
	/// This flag is static, so it survives scene reloads; data setup, migration and sound loading
	/// happen only on the first menu load.
	/// </summary>
	public static bool firstTime = true;

	public MenuPage[] pages;
	public MenuScroll menuScroll;
	public Transform background;
	public UnityEngine.UI.Text starsText;
	public UnityEngine.UI.Image starsImage;
	public Transform indicators;

	public Canvas titleCanvas;



	void Awake()
	{
		instance = this;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Util.landscape = Screen.width > Screen.height;

		Time.timeScale = 1;

		if (firstTime) {
			Data.init ();

			// A missing key reads as 0, so saves without a version also go through the migration.
			int oldVersion = PlayerPrefs.GetInt ("VERSION");
			PlayerPrefs.SetInt ("VERSION", 5);

			if (oldVersion < 5) {
				reasignStars ();
			}
		}
	}
	void Start(){
		if (firstTime) { 

			firstTime = false;

			Sounds.loadSound (Sounds.ESound.die);
			Sounds.loadSound (Sounds.ESound.alert);
			Sounds.loadSound (Sounds.ESound.breakable);
			Sounds.loadSound (Sounds.ESound.drag);
			Sounds.loadSound (Sounds.ESound.compleate);
		}

		updateCounter ();
		changeOrientation ();

		if (unlockHack) {
			Hack.instance.unlockAllPages ();
		}
	}


	/// <summary>
	/// Moves star records to a new level numbering; nothing changes when world 0 has no stars.
	/// </summary>
	void reasignStars(){
		int worldStars = Data.getWorldStars (0);

		if (worldStars == 0) {
			return;
		}

		// The loop runs in descending order so that each source slot i-12 is read before it is
		// overwritten; levels 13–72 move to 25–84.
		for (int i = 84; i >= 25; i--) {
			Data.setStarsAbsolut (i, Data.getStars (i - 12));
		}
		// Each source is read before its own slot is written, for example 10 goes to 20 before 4
		// goes to 10.
		Data.setStarsAbsolut (22, Data.getStars (12));
		Data.setStarsAbsolut (20, Data.getStars (10));
		Data.setStarsAbsolut (15, Data.getStars (9));
		Data.setStarsAbsolut (18, Data.getStars (8));
		Data.setStarsAbsolut (16, Data.getStars (7));
		Data.setStarsAbsolut (13, Data.getStars (5));
		Data.setStarsAbsolut (10, Data.getStars (4));
		Data.setStarsAbsolut (5, Data.getStars (3));
		Data.setStarsAbsolut (4, Data.getStars (2));
		Data.setStarsAbsolut (3, Data.getStars (1));
		Data.setStarsAbsolut (1, 0);
		Data.setStarsAbsolut (2, 0);
		Data.setStarsAbsolut (7, 0);
		Data.setStarsAbsolut (8, 0);
		Data.setStarsAbsolut (9, 0);
		Data.setStarsAbsolut (12, 0);
		Data.setStarsAbsolut (14, 0);
		Data.setStarsAbsolut (17, 0);
		Data.setStarsAbsolut (19, 0);
		Data.setStarsAbsolut (21, 0);
		Data.setStarsAbsolut (23, 0);
		Data.setStarsAbsolut (24, 0);


		// Pages 1 and 2 stay open when their worlds already hold stars, through the flags that
		// MenuPage.isLocked checks.
		if (Data.getWorldStars (1) > 0) {
			PlayerPrefs.SetInt ("Page1Unlocked", 1);
		}
		if (Data.getWorldStars (2) > 0) {
			PlayerPrefs.SetInt ("Page2Unlocked", 1);
		}
	}


	void Update()
	{
		// With the exit dialog open the press is left to the dialog, which closes.
		if (!MenuExit.created && Util.clickBackButton()) 
		{
			MenuExit.instantiate ();
		}
		if (Util.screenChangeRotation()) {
			changeOrientation ();
		}
	}

	void changeOrientation(){
		// This size is set first because the page width, layout and background below all read it.
		Camera.main.orthographicSize = Util.landscape ? 3 : 4;

		indicators.transform.position = new Vector3(0, Util.landscape ? -2.45f : -3.65f , 0);

		foreach (var page in pages) {
			page.updatePositions ();
		}

		setPagesWidth ();

		updateBackground ();

		titleCanvas.GetComponent<UnityEngine.UI.CanvasScaler> ().matchWidthOrHeight = Util.landscape ? 0.75f :  0.25f;

		indicatorsChangeSeparation ();

	}
	void indicatorsChangeSeparation(){
		
		// In portrait the spacing shrinks by aspect^0.75. The row is centred, so three indicators
		// in landscape sit at -0.8, 0 and 0.8.
		float DISTANCE = 0.8f;
		if (!Util.landscape) {
			float screenPropotions = (float)Screen.width / Screen.height;
			DISTANCE *= Mathf.Pow (screenPropotions, 0.75f);
		}

		var indicators = this.indicators.GetComponent<GenericScrollIndicator> ().indicators;
		float startPos = -DISTANCE * (indicators.Length - 1) / 2;
		for (int i = 0; i < indicators.Length; ++i) {
			var pos = indicators [i].transform.localPosition;
			pos.x = startPos + DISTANCE * i;

			indicators [i].transform.localPosition = pos;
		}

	}

	public void clickGame(int numGame)
	{
		// Stores the chosen map in the static Util.CURRENT_MAP, which outlives the scene switch.
		Util.CURRENT_MAP = numGame;
		SceneManager.LoadScene (Util.SCENE.game);
	}

	public void openEditor()
	{
		SceneManager.LoadScene (Util.SCENE.editor);
	}

	void setPagesWidth(){
		// This is the visible world width: 1920x1080 with a size of 3 gives about 10.67, and page
		// i is placed at i times that.
		float width = Camera.main.orthographicSize * Screen.width/Screen.height * 2;

		for (int i = 0; i < pages.Length; ++i) {
			var pos = Vector3.zero;
			pos.x = i * width;
			pages [i].transform.localPosition = pos;
		}

		// Keeps the scroll's page step equal to this width.
		menuScroll.updateTabsDistance ();
	}

	void OnDestroy(){
		instance = null;
	}

	public void updateBackground()
	{
		// Screens more than twice as tall as wide scale from their height, and all others scale
		// from their width.
		if (Screen.height > Screen.width * 2) {
			float s = Camera.main.orthographicSize * Screen.height / Screen.width / 2;
			background.localScale = new Vector3 (s, s, s);
		} else {
			float s = Camera.main.orthographicSize * Screen.width / Screen.height * 2f;
			background.localScale = new Vector3 (s, s, s);
		}

		var viewHeight = Camera.main.orthographicSize*2;
		// The 1600/800 ratio makes the background twice as tall as the view is wide. The random y
		// offset stays within 99% of half the overhang, so a size of 3 at 16:9 gives about ±7.59.
		var backgroundHeight = Camera.main.orthographicSize*2 * Screen.width/Screen.height * 1600/800f;
		var range = (backgroundHeight - viewHeight) / 2 * 0.99f;
		background.position = new Vector3 (0, Random.Range (-range, range), background.position.z);

		// The integer Random.Range excludes its maximum, so this picks background1, background2 or
		// background3.
		background.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/General/background" + Random.Range (1, 4));
	}

	public void updateCounter()
	{
		// Shows the star total and star sprite of the world the scroll currently rests on.
		int menu = this.menuScroll._genericScroll.menuPosition;
		starsText.text = Data.getWorldStars (menu).ToString ();

		starsImage.sprite = Resources.Load<Sprite>("Sprites/Menu/star" + menu);
	}

	public void openSettings(){
		Instantiate (Resources.Load<GameObject> ("Prefabs/Menu/SettingsMenu"));
	}

	public void checkUnlocked(){

		// The layout is refreshed first. Then pages that isLocked now reports open drop their
		// padlock and regain their buttons, and every page rereads its star counts.
		updateCounter ();
		changeOrientation ();

		for (int i = 0; i < pages.Length; ++i) {
			if (!pages [i].isLocked ()) {
				pages [i].forceUnlockWhenBlocked ();
			}

			pages [i].reloadStars ();
		}
	}
}
