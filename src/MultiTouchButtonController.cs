/*
 * Turns touches from TouchController into button messages. Each new touch is raycast against
 * buttonLayer; on a hit, the button, finger and position are recorded and the button gets
 * buttonDown. When a finger lifts, its record is removed and the button gets buttonUp. It also
 * gets buttonUpInside if the finger ends on the same button within MOVEMENT_ERROR pixels of where
 * it began. If several touches begin or end in the same frame, buttonDown and buttonUpInside go
 * only to buttons whose Button allows multitouch.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiTouchButtonController : MonoBehaviour {
	public static MultiTouchButtonController instance = null;

	private const float RAYCAST_MAX_DISTANCE = 999;
	/// <summary>
	/// Worked out once from the screen size when the class is first used: 1920x1080 gives 96 + 54 =
	/// 150 pixels.
	/// </summary>
	private static float MOVEMENT_ERROR = (0.05f*Screen.width + 0.05f*Screen.height);
	private static Vector3 RAYCAST_DIRECTION = new Vector3(0, 0, 1f);

	//Capa de los objetos que cuelgan de la escena
	public LayerMask buttonLayer;
	
	private struct ButtonSeleced{
		public GameObject button;
		public int fingerId;
		public Vector2 touchPosition;
	}
	/// <summary>
	/// One entry per finger that started on a button, kept until that finger lifts.
	/// </summary>
	private List<ButtonSeleced> listButtonsPressed;

	void Awake() {
		if (instance == null) {
			listButtonsPressed = new List<ButtonSeleced>();
			instance = this;
		} else {
			Destroy(gameObject);
		}

	}
	
	void Update () {
		if (TouchController.instance.newTouches != null) {
			bool multiTouch = TouchController.instance.newTouches.Length > 1;
			foreach (Touch oneTouch in TouchController.instance.newTouches) {
				fingerDown(oneTouch.position, oneTouch.fingerId, multiTouch);
			}
		}

		if (TouchController.instance.loseTouches != null) {
			bool multiTouch = TouchController.instance.loseTouches.Length > 1;
			foreach (Touch oneTouch in TouchController.instance.loseTouches) {
				fingerUp(oneTouch.position, oneTouch.fingerId, multiTouch);
			}
		}

	}

	void fingerDown(Vector2 pos, int fingerId, bool multitouch) {
		// The Vector2 becomes a screen point with z 0, so the ray starts at the camera's depth and
		// runs along +z for up to 999 units.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, buttonLayer);
		if (!hit) return;

		ButtonSeleced bs;
		bs.button = hit.collider.gameObject;
		bs.fingerId = fingerId;
		bs.touchPosition = pos;
		// Recorded even when buttonDown is held back, so the button still gets buttonUp when the
		// finger lifts.
		listButtonsPressed.Add(bs);

		Button button = bs.button.GetComponent<Button>();
		//Si no es multitouch o el boton es multitouch
		if (!multitouch || (button && button.allowMultitouch)) {
			bs.button.SendMessage("buttonDown", fingerId, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void fingerUp(Vector2 pos, int fingerID, bool multitouch) {
		//Buscando con que boton del dedo se ha pulsado
		int index = listButtonsPressed.FindIndex(pressed => pressed.fingerId == fingerID);
		if (index == -1) return;
		ButtonSeleced bs = listButtonsPressed[index];
		listButtonsPressed.RemoveAt(index);
		
		// A button destroyed since the press counts as false, so it gets no message.
		if (bs.button) bs.button.SendMessage("buttonUp", SendMessageOptions.DontRequireReceiver);

		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos), RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, buttonLayer);
		if (!hit) return;
		
		//Si fuera el mismo boton
		if (bs.fingerId == fingerID && hit.collider.gameObject == bs.button) {
			Button button = bs.button.GetComponent<Button>();
			//Si no es multitouch o el boton es multitouch
			if (!multitouch || (button && button.allowMultitouch)) {
				// The finger must end within MOVEMENT_ERROR of its starting point, so a drag that
				// ends over the same button still gets no buttonUpInside.
				if((pos-bs.touchPosition).magnitude < MOVEMENT_ERROR){
					bs.button.SendMessage("buttonUpInside", fingerID, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	void OnDestroy() {
		// Clears the static reference only when this object owns it, so a destroyed duplicate
		// leaves the live instance in place.
		if (instance == this) {
			instance = null;
		}
	}
}
