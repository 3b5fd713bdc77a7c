/*
 * Shows the defeat screen. open spawns the screen and stops the map, Awake hides its canvas and
 * fills both restart labels, and Start fades it in while playing the death sound. The static
 * exists flag is true from Awake until the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class LoseMenu : MonoBehaviour
{
	public UnityEngine.UI.Text restartText;
	public UnityEngine.UI.Text restartTextBack;

	public static bool exists;

	CanvasGroup canvasGroup;

	void Awake(){
		canvasGroup = transform.GetChild (0).GetComponent<CanvasGroup> ();
		canvasGroup.alpha = 0;

		restartText.text = restartTextBack.text = Lang.getTraslation(Lang.LangKey.restart); 

		exists = true;
	}
	void Start(){
		StartCoroutine (FadeToBlack ()); 

		Sounds.playSound (Sounds.ESound.die);
	}

	public IEnumerator FadeToBlack()
	{
		while (canvasGroup.alpha < 1) {
			// Adds a fifth of the frame time per frame, so full opacity takes about five seconds
			// of game time.
			canvasGroup.alpha += Time.deltaTime / 5;

			yield return null;
		}
	} 

	public static void open(){
		Instantiate (Resources.Load<GameObject> ("Prefabs/Menu/LoseMenu"));

		Map.instance.stopAll ();
	}

	public void restart(){
		GameController.instance.restarButton ();
	}

	void OnDestroy(){
		exists = false;
	}
}
