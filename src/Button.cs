/*
 * Passes a touch on to listener by SendMessage, either on press or on release inside the button,
 * as onButtonDown chooses. MultiTouchButtonController sends the buttonDown and buttonUpInside
 * messages.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public GameObject listener;
	public string message = null;
	public int[] intParameters;
	public bool onButtonDown;
	public bool sendFingerId = false;
	public bool allowMultitouch = true;
	
	public void buttonDown(int fingerId) {
		if (!onButtonDown) return;
		action(fingerId);
	}
	public void buttonUp() {
	}
	public void buttonUpInside(int fingerId) {
		if (onButtonDown) return;
		action(fingerId);
	}
	
	private void action(int fingerId) {
		if (listener == null) return;

		// The argument is chosen in this order: the finger id, then no argument, then the single
		// int, then the whole array.
		if (sendFingerId) {
			listener.SendMessage(message, fingerId);
		} else {
			if (intParameters.Length == 0) {
				listener.SendMessage(message);
			} else if (intParameters.Length == 1) {
				listener.SendMessage(message, intParameters[0]);
			} else {
				listener.SendMessage(message, intParameters);
			}
		}
	}
}
