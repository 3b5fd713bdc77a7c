using UnityEngine;

/// <summary>
/// Offers to play the level's stored solution, Solutions/map N, through ModeManager.
/// </summary>
public class SolutionMenu : MonoBehaviour
{
	/// <summary>
	/// Set while the menu is open; relics ignore touches then.
	/// </summary>
	public static SolutionMenu instance;

	/// <summary>
	/// Tells the player when the level has no solution.
	/// </summary>
	public UnityEngine.UI.Text messageText;

	void Awake(){
		instance = this;
	}

	public static void loadMenu(){
		Instantiate (Resources.Load<GameObject> ("Prefabs/Menu/SolutionMenu"));
	}

	public void watchButton(){
		TextAsset solution = Resources.Load<TextAsset> ("Solutions/map" + Util.CURRENT_MAP);
		if (solution == null) {
			messageText.text = Lang.getTraslation (Lang.LangKey.noSolution);
			return;
		}

		closeButton ();
		ModeManager.instance.startReplay (solution.text);
	}

	public void closeButton(){
		Destroy (gameObject);
	}

	void OnDestroy(){
		if (instance == this) {
			instance = null;
		}
	}
}
