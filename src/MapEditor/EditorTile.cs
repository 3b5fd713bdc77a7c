/*
 * One map cell. Awake makes sure the object has a sprite renderer and, when it has no collider
 * yet, a 1x1 collider and a Button configured with this object as listener and the message name
 * pressing. The private pressing method paints the palette's selected type onto the tile through
 * updateSprite.
 */
namespace MapEditor {
	using UnityEngine;
	using System.Linq;

	public class EditorTile : MonoBehaviour {
		
		public char type;
		public SpriteRenderer spriteRenderer;
		#region Unity Methods
		
		private MEData _data;
		void Awake() {
			spriteRenderer = GetComponent<SpriteRenderer>();
			if (spriteRenderer == null) {
				spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
			}
			if (GetComponent<BoxCollider2D>() == null) {
				BoxCollider2D boxCol = this.gameObject.AddComponent<BoxCollider2D>();
				boxCol.size = Vector2.one;
				Button btn = this.gameObject.AddComponent<Button>();
				btn.listener = this.gameObject;
				btn.message = "pressing";
				btn.pressing = true;
			}
			type = EditorController.instance.data.nothingType;
			gameObject.layer = 8;
			_data = EditorController.instance.data;
		}
		public void init() {
			GetComponent<Button>().onButtonDown = false;
		}
		void Update() {
			Input.GetMouseButtonUp(0);
		}
		#endregion
		
		public void updateSprite(char type) {
			transform.eulerAngles = Vector3.zero;
            this.type = type;
			
			if (type == EditorController.instance.data.nothingType) {
				spriteRenderer.sprite = null;
			}
			else {
				// An unrecognised type still becomes the tile's type but keeps the previous
				// sprite.
				Element element = _data.elements.Find(x => x.type == type);
				if (element != null) {
					spriteRenderer.sprite = element.sprite;
                }
			}
			GetComponent<Button>().onButtonDown = false;
		}
		/// <summary>
		/// Uppercases only the first character, e.g. "tile" to "Tile"; null and empty strings are
		/// returned unchanged.
		/// </summary>
		public static string FirstCharToUpper(string input) {
			if (string.IsNullOrEmpty(input))
				return input;
			char primerChar = input.First();
			return primerChar.ToString().ToUpper() + input.Substring(1);
		}
		#region Private Methods
		private void pressing() {
			if (EditorController.instance.paletteController.paintPaletteActive) {
				updateSprite(PaintPalette.typeSelected);
			}
			else {
			Debug.LogWarning("No Deberia entrar");
			}
		}
		#endregion
	}
}
