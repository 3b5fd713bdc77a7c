using UnityEngine;

/// <summary>
/// Level cleared dialog: stars won, moves used and the next, restart and back buttons.
/// </summary>
public class CompleateMenu : MonoBehaviour
{
	/// <summary>
	/// True while a dialog is open, so back leaves at once.
	/// </summary>
	public static bool exits;

	/// <summary>
	/// One image per star; the first ones up to the stars won are shown.
	/// </summary>
	public UnityEngine.UI.Image[] stars;

	public UnityEngine.UI.Text levelClearedText;
	public UnityEngine.UI.Text movementsText;

	void Awake(){
		exits = true;
	}

	public void init(int stars, int movements){
		for (int i = 0; i < this.stars.Length; ++i) {
			this.stars [i].enabled = i < stars;
		}

		levelClearedText.text = Lang.getTraslation (Lang.LangKey.levelCleared);
		movementsText.text = Lang.getTraslation (Lang.LangKey.movments) + ": " + movements;

		Sounds.playSound (Sounds.ESound.compleate);
	}

	public void nextButton(){
		GameController.instance.nextButton ();
	}

	public void restartButton(){
		GameController.instance.restarButton ();
	}

	public void backButton(){
		GameController.instance.goBack ();
	}

	void OnDestroy(){
		exits = false;
	}
}
