/*
 * Pans the main camera with a one-finger drag measured from where the finger first touched. Past
 * the limits the drag is damped with a square root, and once the finger lifts the camera eases
 * back inside. Limits come from the map size plus room below for the palette, and they are widened
 * to at least the visible area. Input is ignored while the centring timer runs or while
 * disableScroll calls outnumber enableScroll calls.
 */
using UnityEngine;

namespace MapEditor {
public class ScrollCamera : MonoBehaviour {

    #region Fields

    public bool _scrolling {
        get;
        set;
    }

    public Vector2 difference {
        get;
        set;
    }

    private Vector2 _firstTouch;
    private Vector3 _firstCameraPosition;

    public Rect limitesScroll;

    private Vector2 _posicionCamara;
    /// <summary>
    /// While positive, Update only counts it down and ignores input.
    /// </summary>
    private float _timeCenterCamera;

    [HideInInspector]
    public float _maxXdistanceCamera;
    [HideInInspector]
    public float _minXdistanceCamera;

    [HideInInspector]
    public float _maxYdistanceCamera;
    [HideInInspector]
    public float _minYdistanceCamera;

    private EditorControls controls;

    /// <summary>
    /// A counter, so nested disable and enable pairs balance; scrolling resumes only when it
    /// returns to 0.
    /// </summary>
    private int dontAllowScroll;

    public EditorGenerateMap editorGenerateMap;
    #endregion

    #region Unity Methods

    void Awake() {
        controls = GetComponent<EditorControls>();
        updateLimits();
        updateCameraLimits();
    }

    void Update() {
        if (_timeCenterCamera > 0) {
            _timeCenterCamera -= Time.deltaTime;
            return;
        }
        if (dontAllowScroll > 0) {
            _scrolling = false;
            return;
        }
        if (controls.numTouches == 1) {
            if (_scrolling) {

                // Offset in normalised screen units since the drag began. Multiplied by the view
                // height, and by the aspect ratio for x, it becomes world units, so the map
                // follows the finger. y is added because posicion's y grows downwards.
                difference = new Vector2(controls.posicion[0].x - _firstTouch.x, controls.posicion[0].y - _firstTouch.y);
                Vector3 destino = _firstCameraPosition;
                destino.x -= difference.x * Camera.main.orthographicSize * 2 * Screen.width / Screen.height;
                destino.y += difference.y * Camera.main.orthographicSize * 2;

                //Limits:

                if (destino.y > _maxYdistanceCamera) {
                    float dif = destino.y - _maxYdistanceCamera;
                    // Rubber band: an overshoot of 3 moves only (sqrt(4) - 1) / 5 = 0.2 past the
                    // limit.
                    destino.y = _maxYdistanceCamera + (Mathf.Sqrt(dif + 1) - 1) / 5f;
                }

                if (destino.y < _minYdistanceCamera) {
                    float dif = _minYdistanceCamera - destino.y;
                    destino.y = _minYdistanceCamera - (Mathf.Sqrt(dif + 1) - 1) / 5f;
                }

                if (destino.x > _maxXdistanceCamera) {
                    float dif = destino.x - _maxXdistanceCamera;
                    destino.x = _maxXdistanceCamera + (Mathf.Sqrt(dif + 1) - 1) / 5f;
                }

                if (destino.x < _minXdistanceCamera) {
                    float dif = _minXdistanceCamera - destino.x;
                    destino.x = _minXdistanceCamera - (Mathf.Sqrt(dif + 1) - 1) / 5f;
                }

                Camera.main.transform.position = destino;
            }
            else {

                // The first frame of a drag only records the anchor points and refreshes the
                // limits for the current zoom.
                _scrolling = true;
                _firstTouch = controls.posicion[0];
                _firstCameraPosition = Camera.main.transform.position;
                updateCameraLimits();
            }
        }
        else {
            //Rebote

            Vector3 camPos = Camera.main.transform.position;

            if (camPos.y > _maxYdistanceCamera) {
                float dif = camPos.y - _maxYdistanceCamera;
                // Each frame closes 6 * deltaTime of the gap, e.g. 10% at 60 fps.
                camPos.y -= dif*Time.deltaTime * 6;
            }

            if (camPos.y < _minYdistanceCamera) {
                float dif = _minYdistanceCamera - camPos.y;
                camPos.y += dif * Time.deltaTime * 6;
            }

            if (camPos.x > _maxXdistanceCamera) {
                float dif = camPos.x - _maxXdistanceCamera;
                camPos.x -= dif * Time.deltaTime * 6;
            }

            if (camPos.x < _minXdistanceCamera) {
                float dif = _minXdistanceCamera - camPos.x;
                camPos.x += dif * Time.deltaTime * 6;
            }

            Camera.main.transform.position = camPos;

            _scrolling = false;
        }
    }
    #endregion
    /// <summary>
    /// Limits on the camera centre, inset by half the view height (orthographicSize) and half the
    /// view width, so the view stays inside limitesScroll.
    /// </summary>
    private void updateCameraLimits() {
        _maxYdistanceCamera = limitesScroll.y + limitesScroll.height - Camera.main.orthographicSize;
        _minYdistanceCamera = limitesScroll.y + Camera.main.orthographicSize;
        _maxXdistanceCamera = limitesScroll.x + limitesScroll.width - Camera.main.orthographicSize * Screen.width / Screen.height;
        _minXdistanceCamera = limitesScroll.x + Camera.main.orthographicSize * Screen.width / Screen.height;
    }
    /// <summary>
    /// Hard clamp with no easing.
    /// </summary>
    public void checkLimits() {
        updateCameraLimits();
        Vector3 camPos = Camera.main.transform.position;
        if (camPos.y > _maxYdistanceCamera) {
            camPos.y = _maxYdistanceCamera;
        }

        if (camPos.y < _minYdistanceCamera) {
            camPos.y = _minYdistanceCamera;
        }

        if (camPos.x > _maxXdistanceCamera) {
            camPos.x = _maxXdistanceCamera;
        }

        if (camPos.x < _minXdistanceCamera) {
            camPos.x = _minXdistanceCamera;
        }

        Camera.main.transform.position = camPos;
    }
    public void disableScroll() {
        dontAllowScroll++;
    }
    public void enableScroll() {
        dontAllowScroll--;
    }
    public void updateLimits() {
        // Room below the map for the palette, larger while the paint palette is active and scaled
        // with zoom: size 5 gives 2.1 or 1.1.
        float OffSetBottom = (EditorController.instance.paletteController.paintPaletteActive ? 2.1f : 1.1f) * Camera.main.orthographicSize / 5;
        // Tiles are centred on integers, so their edges lie at -0.5, and 0.6 adds a 0.1 margin.
        limitesScroll.x = -0.6f;
        limitesScroll.y = -0.6f + (-OffSetBottom);
        limitesScroll.width = editorGenerateMap.width + 0.2f;
        limitesScroll.height = editorGenerateMap.height + OffSetBottom + 0.2f;
        float minWidthView = Camera.main.orthographicSize*2 * Screen.width / Screen.height;
        // A map narrower than the view is padded evenly on both sides; e.g. a view of 10 and a
        // limits width of 6.2 move x from -0.6 to -2.5, so min and max x coincide and the camera
        // is centred.
        if (limitesScroll.width < minWidthView) {
            float dif = minWidthView - limitesScroll.width;
            limitesScroll.width = minWidthView;
            limitesScroll.x -= dif / 2f;
        }
        float minHeightView = Camera.main.orthographicSize*2;
        if (limitesScroll.height < Camera.main.orthographicSize*2) {
            float dif = minHeightView - limitesScroll.height;
            limitesScroll.height = minHeightView;
            limitesScroll.y -= dif / 2f;
        }
    }
}
}
