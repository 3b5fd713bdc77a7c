using UnityEngine;

namespace MapEditor
{
	public class EditorCameraScale : MonoBehaviour
	{
		private const float INTERFACE_SIZE = 0.11f;

		public float cameraScaleMaxZoom { get; set; }


		public const float CAMERA_SCALE_MIN_ZOOM = 4;

		public EditorGenerateMap editorGenerateMap;

		EditorControls controls;
		ScrollCamera scrollCamera;

		public PaletteController palettes;

		void Awake()
		{
			controls = GetComponent<EditorControls>();
			scrollCamera = GetComponent<ScrollCamera>();
		}

		void Start()
		{		
			updateZoomLimits();
		}
		
		
		/// <summary>
		/// Updates the zoom limits acording to the map size.
		/// </summary>
		public void updateZoomLimits()
		{
			// g is the fraction of the screen the interface covers, larger with the paint palette.
			// max1 is (height+0.2)/(1-g): height 10 with g 0.11 gives about 11.46. On 1080x1920,
			// width 10 gives max2 of 10.2*1.78, about 18.13, so the max zoom is about 9.07.
			float g = EditorController.instance.paletteController.paintPaletteActive?
				0.21f
				:
				INTERFACE_SIZE;

			//Limite para un MapWidth ideal
			float max1 = (editorGenerateMap.height+0.2f)*(1+(g/(1-g)));
			//Limite para un MapHeight ideal
			float max2 = (editorGenerateMap.width+0.2f)*Screen.height/Screen.width;
			//El limite es el mas grande de los dos
			float max = (max1 > max2)?max1:max2;
			
			//escogemos el mas grande y lo dividimos entre 2
			cameraScaleMaxZoom = max/2; //La mitad, ya que Orthographic size son los metros a ver solo a un lado. Lo divido por 2;
		}
		
		/// <summary>
		/// Checks the camera zoom limits.
		/// </summary>
		void checkZoomLimits()
		{
			if (Camera.main.orthographicSize > cameraScaleMaxZoom) //Limite abajo
				Camera.main.orthographicSize = cameraScaleMaxZoom;
			// This check runs after the max check, so for maps whose max is below 4 the size ends
			// at 4.
			if (Camera.main.orthographicSize < CAMERA_SCALE_MIN_ZOOM) //Limite arriba
				Camera.main.orthographicSize = CAMERA_SCALE_MIN_ZOOM;
		}
		
		/// <summary>
		/// While scaling, one coroutine starts per frame and divides the size by 1+scale at end of
		/// frame. A scale of 0.1 turns size 10 into about 9.09.
		/// </summary>
		void Update()
		{
			if (controls.scaling) {
				StartCoroutine(update2());
			}
		}
		
		System.Collections.IEnumerator update2() {
			yield return new WaitForEndOfFrame();
			// The size is clamped before the scroll limits and palettes are updated.
			Camera.main.orthographicSize /= (1+controls.scale);
			checkZoomLimits();
			scrollCamera.updateLimits();
			scrollCamera.checkLimits();
			palettes.updatePositionAndScale();
		}
	}
}
