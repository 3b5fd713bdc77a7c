/*
 * Switches between the paint and settings palettes and keeps the palette bar pinned to the bottom
 * of the camera view. changePalette hides both palettes at once and sets a pending flag. Update
 * then waits until no touch and no left mouse button is held before it shows the chosen palette.
 * At that point it turns press checking on for paint and camera movement on for settings.
 */
using UnityEngine;
using MapEditor;
using UnityEngine.UI;

namespace MapEditor
{
    /**
     * Cambia la visibilidad de la paleta de pintar o settings
     * Además centra la paleta y la coloca en la base de la pantalla
     */
    public class PaletteController : MonoBehaviour
    {
        public PaintPalette paintPalette { get; set; }
        public SettingsPalette settingsPalette { get; set; }
        public bool paintPaletteActive { get; set; }
        /// <summary>
        /// Palette widths in palette units: 8 for the paint palette and 12 for settings.
        /// </summary>
        private int _palettePaintMinWidth = 8;
        private int _paletteEditorMinWidth = 12;
        bool changeWhenMouseUp;
        private const float MARGIN = 0.1f;

        public SavePanelController savePanelController;

        void Awake()
        {
            paintPalette = GetComponentInChildren<PaintPalette>();
            settingsPalette = GetComponentInChildren<SettingsPalette>();
        }

        void Start()
        {
            transform.parent = Camera.main.transform;
            updatePositionAndScale();
            paintPalette.gameObject.SetActive(false);
            settingsPalette.gameObject.SetActive(true);
            MultiTouchButtonController.instance.checkPressing = false;
            EditorController.instance.enableCameraMovement(true);
        }

        public void updatePositionAndScale()
        {
            var height = Camera.main.orthographicSize / 5f;
            var widthPalette = paintPaletteActive ? _palettePaintMinWidth : _paletteEditorMinWidth;

            // This is the visible width in palette units. The view is 2*orthographicSize*aspect
            // world units wide and one palette unit is orthographicSize/5, which gives 10*aspect.
            // If the palette plus its margins is wider, only x is squeezed; on a 9:16 screen the
            // paint palette is scaled by 5.625/8.2, about 0.69.
            var maxWidth = 10f * Screen.width / Screen.height;
            transform.localScale = new Vector3(
                height * (maxWidth < widthPalette + MARGIN * 2 ? maxWidth / (widthPalette + MARGIN * 2) : 1f),
                height,
                height);
            // Puts the palette's centre half a palette unit above the camera's bottom edge.
            transform.localPosition = new Vector3(0f, -Camera.main.orthographicSize + height / 2f, transform.localPosition.z);
        }

        void Update()
        {
            if (!changeWhenMouseUp || Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                return;
            }
            changeWhenMouseUp = false;
            paintPalette.gameObject.SetActive(paintPaletteActive);
            settingsPalette.gameObject.SetActive(!paintPaletteActive);
            MultiTouchButtonController.instance.checkPressing = paintPaletteActive;
            EditorController.instance.enableCameraMovement(!paintPaletteActive);
        }

        public void changePalette()
        {
            changeWhenMouseUp = true;
            // Flips the choice: if settings was showing, paint comes next.
            paintPaletteActive = settingsPalette.gameObject.activeSelf;
            paintPalette.gameObject.SetActive(false);
            settingsPalette.gameObject.SetActive(false);
            MultiTouchButtonController.instance.checkPressing = false;
            EditorController.instance.enableCameraMovement(false);
            // The save panel and the movement buttons are shown only with the settings palette.
            savePanelController.activate(!paintPaletteActive);
            EditorController.instance.eventListener.SendMessage
                ("changePalette", !paintPaletteActive);

            updatePositionAndScale();
            EditorController.instance.rPEditorController.movementButtons.SetActive(!paintPaletteActive);
        }
    }
}
