using UnityEngine;
using System.Collections.Generic;

namespace MapEditor
{
	public class MultiTouchButtonController : MonoBehaviour
	{
		public static MultiTouchButtonController instance = null;
		public LayerMask buttonLayer;
		/// <summary>
		/// Computed once when the class loads as 5% of width plus 5% of height. On 1080x1920 that
		/// is 54+96=150 pixels, and the sum is the same after rotation.
		/// </summary>
		private static float MOVEMENT_ERROR = 0.05f*Screen.width + 0.05f*Screen.height;

		/// <summary>
		/// Pressing messages are sent only while this is set.
		/// </summary>
		public bool checkPressing { get; set;}

		private const float RAYCAST_MAX_DISTANCE = 999;
		private static Vector3 RAYCAST_DIRECTION = new Vector3(0,0,1);
		
		struct ButtonSeleced {
			public GameObject button;
			public int fingerId;
			public Vector2 touchPosition;
		}

		List<ButtonSeleced> listButtonsPressed;

		/// <summary>
		/// Keeps the first instance; later copies destroy their own object.
		/// </summary>
		void Awake()
		{
			if (instance == null)
			{
				listButtonsPressed = new List<ButtonSeleced>();
				instance = this;
			}
			else
				Destroy(gameObject);
		}

		/// <summary>
		/// Only one phase is handled per frame, in this order: new touches, then lost touches, then
		/// held touches. A frame with new touches sends no release or pressing messages.
		/// </summary>
		void Update()
		{
			//Down:
			if (TouchController.instance.newTouches != null)
			{
				// When several fingers land in the same frame, only buttons with allowMultitouch
				// react. An object without a Button component then gets nothing.
				bool multitouch = TouchController.instance.newTouches.Length > 1;
				foreach (Touch t in TouchController.instance.newTouches)
					fingerDown(t.position, t.fingerId, multitouch);
			}
			//Up:
			else if (TouchController.instance.loseTouches != null)
			{
				bool multitouch = TouchController.instance.loseTouches.Length > 1;
				foreach (Touch t in TouchController.instance.loseTouches)
					fingerUp(t.position, t.fingerId, multitouch);
			}
			//Pressing:
			else if (checkPressing && Input.touches != null)
			{
				bool multitouch = Input.touches.Length > 1;
				foreach (Touch t in Input.touches)
					fingerPressing(t.position, t.fingerId, multitouch);
			}
		}

		void fingerPressing (Vector2 pos, int fingerId, bool multitouch)
		{
			RaycastHit2D rch = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos) ,RAYCAST_DIRECTION,RAYCAST_MAX_DISTANCE,buttonLayer);
			if (!rch)
				return;
			ButtonSeleced tempButton = new ButtonSeleced();
			tempButton.button = rch.collider.gameObject;
			tempButton.fingerId = fingerId;
			tempButton.touchPosition = pos;
			listButtonsPressed.Add(tempButton);
			//Enviamos mensaje al boton:
			Button b = tempButton.button.GetComponent<Button>();
			if (!multitouch || (b && b.allowMultitouch)) //Si se permite multitouch...
				tempButton.button.SendMessage("buttonPressing",fingerId,SendMessageOptions.DontRequireReceiver);
		}

		void fingerDown (Vector2 pos, int fingerId, bool multitouch)
		{
			RaycastHit2D rch = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos) ,RAYCAST_DIRECTION,RAYCAST_MAX_DISTANCE,buttonLayer);
			if (!rch)//Si no toca ningun boton, nos olvidamos;
				return;
			ButtonSeleced tempButton = new ButtonSeleced();
			tempButton.button = rch.collider.gameObject;
			tempButton.fingerId = fingerId;
			tempButton.touchPosition = pos;
			listButtonsPressed.Add(tempButton);
			//Enviamos mensaje al boton:
			Button b = tempButton.button.GetComponent<Button>();
			if (!multitouch || (b && b.allowMultitouch)) //Si se permite multitouch...
				tempButton.button.SendMessage("buttonDown",fingerId,SendMessageOptions.DontRequireReceiver);
		}

		void fingerUp (Vector2 pos, int fingerID, bool multitouch)
		{
			//Buscamos la posicion del boton pulsado:
			int index = listButtonsPressed.FindIndex(pressed=>pressed.fingerId == fingerID);
			//Si no se encuentra...
			if (index == -1)
				return;
			
			// The first record for this finger is taken, and every record of the finger (pressing
			// adds one a frame) is dropped, whatever the release position. buttonUp goes to its
			// button if that object still exists.
			ButtonSeleced bs = listButtonsPressed[index];
			listButtonsPressed.RemoveAll(pressed=>pressed.fingerId == fingerID);
			
			//Enviamos mensaje hacia el boton:

			if (bs.button)
				bs.button.SendMessage("buttonUp",SendMessageOptions.DontRequireReceiver);
			
			//Mandamos comprobar la posicion:
			RaycastHit2D rch = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos) ,RAYCAST_DIRECTION,RAYCAST_MAX_DISTANCE,buttonLayer);
			if (!rch)//Si no toca ningun boton, nos olvidamos;
				return;
			// buttonUpInside needs the release to be over the same collider and within
			// MOVEMENT_ERROR pixels of where the press started.
			if (bs.fingerId == fingerID && rch.collider.gameObject == bs.button)
			{
				Button b = bs.button.GetComponent<Button>();
				if (!multitouch || (b && b.allowMultitouch))
				{
					if ((pos-bs.touchPosition).magnitude < MOVEMENT_ERROR)
						bs.button.SendMessage("buttonUpInside",fingerID,SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}
	}

}
