namespace MapEditor {
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.SceneManagement;

	/// <summary>
	/// Star thresholds of the edited map and the button that plays it. They are stored at the end of
	/// the map string: one char for lastStartMovs and two for firstStartMovs.
	/// </summary>
	public class RPEditorController : MonoBehaviour {
		/// <summary>
		/// Moves beyond firstStartMovs that still give two stars; one char holds up to 35.
		/// </summary>
		public int lastStartMovs;
		/// <summary>
		/// Moves that give three stars; two chars hold up to 1295.
		/// </summary>
		public int firstStartMovs;

		public Text lastStartMovsText;
		public Text firstStartMovsText;

		/// <summary>
		/// The buttons that raise and lower both values, shown with the settings palette.
		/// </summary>
		public GameObject movementButtons;

		const int MAX_LAST = 35;
		const int MAX_FIRST = 36 * 36 - 1;

		public void updateStarsText() {
			lastStartMovsText.text = lastStartMovs.ToString();
			firstStartMovsText.text = firstStartMovs.ToString();
		}

		public void incLastStartMovs() {
			lastStartMovs = Mathf.Clamp(lastStartMovs + 1, 1, MAX_LAST);
			updateStarsText();
		}

		public void decLastStartMovs() {
			lastStartMovs = Mathf.Clamp(lastStartMovs - 1, 1, MAX_LAST);
			updateStarsText();
		}

		public void incFirstStartMovs() {
			firstStartMovs = Mathf.Clamp(firstStartMovs + 1, 1, MAX_FIRST);
			updateStarsText();
		}

		public void decFirstStartMovs() {
			firstStartMovs = Mathf.Clamp(firstStartMovs - 1, 1, MAX_FIRST);
			updateStarsText();
		}

		/// <summary>
		/// Sent by PaletteController when the palettes switch; the zoom makes room for the palette
		/// shown and the star texts stay up to date.
		/// </summary>
		void changePalette(bool settingsActive) {
			EditorController.instance.changeToPaintZoom();
			updateStarsText();
		}

		/// <summary>
		/// Saves the map and plays it; CURRENT_MAP -1 makes the game load EDITOR_MAP and go back to
		/// the editor.
		/// </summary>
		public void play() {
			global::Util.EDITOR_MAP = EditorController.instance.savePanelController.save();
			global::Util.CURRENT_MAP = -1;
			SceneManager.LoadScene(global::Util.SCENE.game);
		}
	}
}
