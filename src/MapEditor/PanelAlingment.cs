/*
 * At play start, splits a fixed 480-unit height: the top panel gets 320 divided by the screen's
 * height in inches and the bottom panel the rest; e.g. a 4-inch screen gives 80 and 400.
 */
using UnityEngine;

namespace MapEditor {
[ExecuteInEditMode]
public class PanelAlingment : MonoBehaviour {

	public RectTransform topPanel;
	public RectTransform downPanel;
	void Start () {
		if(!Application.isPlaying){
			return;
		}
		updatePanels();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void updatePanels() {
		float dpi = Screen.dpi;

		int totalHeight = 480;

		float heightInches = Screen.height / dpi;
		int heightCentralPanel = Mathf.RoundToInt(320.00003f/heightInches);
		topPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightCentralPanel);
		downPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalHeight - heightCentralPanel);

	}
}
}
