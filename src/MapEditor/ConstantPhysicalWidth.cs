/*
 * At play start, sizes this panel's width from the screen's aspect ratio and physical width, then
 * scales and places the show/hide handle and its collider to match, and tells SavePanelAppear how
 * far to slide to hide.
 */
namespace MapEditor {
using UnityEngine;
	


[ExecuteInEditMode]
public class ConstantPhysicalWidth : MonoBehaviour {

	public const float COMPUTER_DPI = 91f;
 	private const float DESIGNED_DPI = 91.79f;

	public RectTransform showHide;
	public float width;

	void Start () {
		if(Application.isPlaying){
			updateWidth();
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	void updateWidth() {
		// Screen.dpi is 0 when the platform cannot report it, and COMPUTER_DPI is used then so
		// widthInches stays finite.
		float dpi = Screen.dpi > 0 ? Screen.dpi : COMPUTER_DPI;
		float widthInches = Screen.width / dpi;
		float constantWidth = 8.715547f;
		RectTransform _rectTransform = GetComponent<RectTransform>();
		int totalWidth = Mathf.RoundToInt((float)Screen.width/Screen.height * 3f/4f * width * 800 * constantWidth / widthInches);
		_rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, totalWidth);
		showHide.localPosition = new Vector3(totalWidth, showHide.localPosition.y);
		int widthShowHide = Mathf.RoundToInt(totalWidth * 0.1f);
		showHide.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthShowHide);
		showHide.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, widthShowHide*3.88f);
		// Hiding moves the panel left by its full width.
		GetComponent<SavePanelAppear>().hidePosX = -totalWidth;
        BoxCollider2D box = showHide.GetComponent<BoxCollider2D>();
        box.size = new Vector2(widthShowHide*1.5f, widthShowHide*3.88f*1.5f);
        box.offset = new Vector2(widthShowHide / 2f*1, 0);
	}
}
}
