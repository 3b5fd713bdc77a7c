/*
 * Runs an exit confirmation dialog, and instantiate together with the static created flag keeps
 * only one open at a time. While the dialog is open the menu scroll is disabled so swipes don't
 * move pages. Cancel or the back button destroys it, re-enables scrolling and clears the flag, and
 * exit quits the application.
 */
using UnityEngine;

public class MenuExit : MonoBehaviour {

	public static bool created = false;

	public UnityEngine.UI.Text cancelText;
	public UnityEngine.UI.Text cancelTextBack;

	public UnityEngine.UI.Text exitText;
	public UnityEngine.UI.Text exitTextBack;

	void Awake(){
		created = true;

		cancelText.text = cancelTextBack.text = Lang.getTraslation(Lang.LangKey.cancel);
		exitText.text = exitTextBack.text = Lang.getTraslation(Lang.LangKey.exit);
	}

	void Start(){
		MenuController.instance.menuScroll.enabled = false;
		MenuController.instance.menuScroll._genericScroll.enabled = false;

		// Uses 0 to match width in landscape and 1 to match height in portrait.
		GetComponentInChildren<UnityEngine.UI.CanvasScaler> ().matchWidthOrHeight = Util.landscape ? 0 : 1;
	}

	void Update()
	{
		if (Util.clickBackButton()) 
		{
			cancelButton ();
		}
	}

	public void exitButton(){
		Application.Quit ();
	}

	public void cancelButton(){
		Destroy (gameObject);

		MenuController.instance.menuScroll.enabled = true;
		MenuController.instance.menuScroll._genericScroll.enabled = true;

		created = false;
	}

	public static void instantiate(){
		if (created) {
			return;
		}

		Instantiate (Resources.Load< GameObject > ("Prefabs/Menu/ExitMenu"));
	}
}
