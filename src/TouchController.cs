/*
 * Finds, by finger id, the touches that began and ended this frame by comparing Input.touches with
 * the previous frame's set, which LateUpdate saves. Results go into newTouches and loseTouches for
 * other scripts to read. Any later instance destroys itself.
 */
using System;
using UnityEngine;

public class TouchController : MonoBehaviour {
    public static TouchController instance;

    public Touch[] lastTouches { get; set; }
    public Touch[] newTouches { get; set; }
    public Touch[] loseTouches { get; set; }

	// Use this for initialization
	void Awake () {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;

        lastTouches = Input.touches;
    }

    void Update() {
        newTouches = getNewTouches();
        loseTouches = getLoseTouches();
    }


    Touch[] getNewTouches() {
        // Only the net change in count is used, so a frame where one finger lifts and another
        // lands gives 0 and returns null.
        int numeroNuevosToques = Input.touches.Length - lastTouches.Length;
        if (numeroNuevosToques <= 0) {
            // No new touches gives null rather than an empty array, so readers must check for
            // null.
            return null;
        }
        Touch[] nuevosToques = new Touch[numeroNuevosToques];

        int indiceNuevoToque = 0;
        foreach (Touch toque in Input.touches) {
            if (indiceNuevoToque >= numeroNuevosToques) {
                break;
            }
            // A touch is new when its finger id was not in the previous frame, and the loop stops
            // once the array is full.
            if (!Array.Exists(lastTouches, x => x.fingerId == toque.fingerId)) {
                nuevosToques[indiceNuevoToque++] = toque;
            }
        }
        return nuevosToques;
    }

    Touch[] getLoseTouches() {
        int numeroToquesPerdidos = lastTouches.Length - Input.touches.Length;
        if (numeroToquesPerdidos <= 0) {
            return null;
        }
        Touch[] loseToques = new Touch[numeroToquesPerdidos];

        int indiceToquePerdido = 0;
        foreach (Touch lastTouch in lastTouches) {
            if (indiceToquePerdido >= numeroToquesPerdidos) {
                break;
            }
            // A previous touch counts as ended when its finger id is no longer present, which
            // gives its last known data.
            if (!Array.Exists(Input.touches, x => x.fingerId == lastTouch.fingerId)) {
                loseToques[indiceToquePerdido++] = lastTouch;
            }
        }
        return loseToques;
    }

    void OnDestroy() {
        if (instance == this) {
            instance = null;
        }
    }

    void LateUpdate() {
        // Saving the touches after every Update has run means the next frame's comparison uses
        // this frame's set.
        lastTouches = Input.touches;
    }

    public static Vector2 getFingerPosition(int fingerID, out bool error) {
        int index = Array.FindIndex(Input.touches, x => x.fingerId == fingerID);
        // The assignment sets error to true when the finger is not down, and the position is then
        // zero.
        if (error = (index == -1)) {
            return Vector2.zero;
        }
        return Input.touches[index].position;
    }
}
