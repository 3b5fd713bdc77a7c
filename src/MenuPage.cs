/*
 * Handles one page of level tiles. Start arranges the tiles for the current screen shape, then
 * locks or unlocks the page. Locking dims the tiles, strips their Button and collider so taps do
 * nothing, and adds a padlock; forceUnlockWhenBlocked reverses this by rebuilding buttons wired to
 * MenuController.clickGame. MenuController calls updatePositions on rotation and calls the unlock
 * and star-reload methods from checkUnlocked.
 */
using UnityEngine;

public class MenuPage : MonoBehaviour
{
	public int WIDTH = 4;
	public int HEIGHT = 3;

	float START_POS_Y = 0.9f;
	float MARGIN_Y = 1.2f;

	public int numPage;

	//Todos los menus de esta pagina
	public GameObject[] menuElements;

	public GameObject padlockObj;

	bool locked;

	void Start(){
		updatePositions ();
		if (isLocked ()) {
			lockPage ();
		} else {
			unlockPage ();
		}
	}

	void lockPage(){
		foreach (var menu in menuElements) {

			var menuData = menu.GetComponent<MenuElement> ();
			menuData.setLocked (true);
			Destroy (menuData.GetComponent<Button> ());
			Destroy (menuData.GetComponent<Collider2D> ());
		}
		padlockObj = Resources.Load<GameObject> ("Prefabs/Menu/padlock");
		padlockObj = Instantiate (padlockObj);
		padlockObj.transform.parent = gameObject.transform;
		padlockObj.transform.localPosition = new Vector3 (0, -0.3f, -1);
		// The padlock shows the star of the previous world, whose total decides the lock.
		padlockObj.transform.Find ("star").GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/Menu/star" + (numPage - 1));

		locked = true;
	}
	public void unlockPage(){
		foreach (var menu in menuElements) {

			var menuData = menu.GetComponent<MenuElement> ();
			menuData.setLocked (false);
		}

		locked = false;
	}

	public bool isLocked(){
		
		return isLocked (numPage);
	}

	/// <summary>
	/// Page 0 is always open, and other pages need 12 stars in the previous world. Pages 1 and 2
	/// can also be opened by the flags the star migration sets.
	/// </summary>
	public static bool isLocked(int numPage){
		if (numPage == 0) {
			return false;
		}

		int worldStars = Data.getWorldStars (numPage - 1);
		if (worldStars < 12) {

			if (numPage == 1 && PlayerPrefs.GetInt ("Page1Unlocked") > 0) {
				return false;
			}
			if (numPage == 2 && PlayerPrefs.GetInt ("Page2Unlocked") > 0) {
				return false;
			}

			return true;
		}
		return false;
	}

	public void updatePositions()
	{
		float scale = 1;

		if (Screen.width > Screen.height) {
			WIDTH = 4;
			HEIGHT = 3;
			START_POS_Y = 0.9f;
			MARGIN_Y = 1.2f;
		} else if (Screen.height > Screen.width * 1.4f) {
			WIDTH = 2;
			HEIGHT = 6;
			MARGIN_Y = 1.2f;
			START_POS_Y = MARGIN_Y*2.5f - 0.1f;

			scale = 0.9f;
		} else {
			WIDTH = 3;
			HEIGHT = 4;
			START_POS_Y = 2f;
			MARGIN_Y = 1.5f;
		}

		transform.localScale = new Vector3 (scale, scale, 1);

		float width = Camera.main.orthographicSize * Screen.width/Screen.height * 2;

		// Here width = (WIDTH+0.3)*MARGIN_X, which leaves 0.65 of a gap at each edge. A width of
		// 10.67 with 4 columns gives a gap of about 2.48 and a first x of about -3.72.
		float MARGIN_X = width / (WIDTH-1 + 1.3f);
		float START_POS_X = -width/2  + MARGIN_X * 0.65f;

		for (int i = 0; i <  WIDTH*HEIGHT ; ++i) {

			var pos = Vector3.zero;


			int y = i / WIDTH;
			int x = i - y * WIDTH;

			pos.x = START_POS_X + MARGIN_X * x;
			pos.y = START_POS_Y - MARGIN_Y * y; 

			// Grid slots beyond the tile array are skipped.
			if (i >= menuElements.Length) {
				break;
			}
			menuElements [i].transform.localPosition = pos;
		}
	}
		
	public void forceUnlockWhenBlocked (){
		if (!locked) {
			return;
		}

		// Finds the padlock by the name Instantiate gives its clone.
		var p = transform.Find ("padlock(Clone)");
		if (p) {
			Destroy (p.gameObject);
		}

		foreach (var menu in menuElements) {
			var menuData = menu.GetComponent<MenuElement> ();
			menuData.setLocked (false);

			var button = menuData.gameObject.AddComponent<Button> ();
			menuData.gameObject.AddComponent<BoxCollider2D> ();
			button.message = "clickGame";
			button.listener = MenuController.instance.gameObject;
			button.intParameters = new int[]{ menuData.numMap };

		}
	}

	public void reloadStars(){

		foreach (var menu in menuElements) {
			var men = menu.GetComponent<MenuElement> ();
			men.Start ();
		}
	}
}
