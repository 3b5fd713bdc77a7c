/*
 * Exposes the editor's shared components through a static instance set in Awake and cleared in
 * OnDestroy. It coordinates zoom changes across camera scale, scroll limits and palette, in that
 * order, because the scroll limits read the camera's orthographic size.
 */
namespace MapEditor {
	using UnityEngine;

	using UnityEngine.UI;

    public class EditorController : MonoBehaviour {
		public static EditorController instance;

		public MEData data;
		public ScrollCamera scrollCamera;
		public EditorControls editorControls;
		public EditorCameraScale editorCameraScale;
		public EditorGenerateMap editorGenerateMap;
		public PaletteController paletteController;
        public SavePanelController savePanelController;
        public Text diamondsText;
		public GameObject eventListener;
        public RPEditorController rPEditorController;
		// Use this for initialization
		void Awake () {

			instance = this;
		}
		public void enableCameraMovement(bool enable){
			editorControls.enabled = scrollCamera.enabled = enable;
		}
		void OnDestroy(){
			instance = null;
		}
		public void adjustZoom() {
			editorCameraScale.updateZoomLimits();
			Camera.main.orthographicSize = EditorController.instance.editorCameraScale.cameraScaleMaxZoom;
			scrollCamera.updateLimits();
			scrollCamera.checkLimits();
			paletteController.updatePositionAndScale();
		}
		public void changeToPaintZoom() {
			// Records the camera's vertical position as a fraction of its allowed range so it can
			// be restored after the zoom change; e.g. min 2, max 10 and y 6 give 0.5, which maps
			// to 5 if the new range is 3 to 7.
			float porcent = (Camera.main.transform.position.y - scrollCamera._minYdistanceCamera) / (scrollCamera._maxYdistanceCamera - scrollCamera._minYdistanceCamera);
			float antZoom = EditorController.instance.editorCameraScale.cameraScaleMaxZoom;
			editorCameraScale.updateZoomLimits();
			float multiplicarZoom = EditorController.instance.editorCameraScale.cameraScaleMaxZoom/antZoom;
			Camera.main.orthographicSize *= multiplicarZoom;
			scrollCamera.updateLimits();
			scrollCamera.checkLimits();
			paletteController.updatePositionAndScale();
			Vector3 camtransform = Camera.main.transform.position;
			porcent = scrollCamera._minYdistanceCamera + (scrollCamera._maxYdistanceCamera - scrollCamera._minYdistanceCamera)*porcent;
			// When the old range was zero the fraction is NaN or infinite, and the clamped
			// position is kept.
			if(!float.IsNaN(porcent) && !float.IsInfinity(porcent)) {
				camtransform.y = porcent;
			}

			Camera.main.transform.position = camtransform;
		}
        public int lastPlaterX = -1;
        public int lastPlaterY = -1;
    }
}
