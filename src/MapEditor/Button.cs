using UnityEngine;

namespace MapEditor
{
	public class Button : MonoBehaviour
	{
		public GameObject listener; //A quien enviarle el mensaje
		public string message; //Mensaje a enviar
		public int[] args; //argumentos a enviar
		public bool onButtonDown; //crear un button Down?
		public bool allowMultitouch = true; //permitir hacer este boton algo *html5* aunque se estan pulsando otros botones
		public bool sendFingerId;
		public bool pressing;


		/// <summary>
		/// There are three modes. onButtonDown acts on touch down, pressing acts every frame the
		/// controller reports the touch, and with neither set the button acts on release inside.
		/// </summary>
		public void buttonDown(int fingerId)
		{
			if (!onButtonDown)
				return;
			action(fingerId);
		}

		public void buttonUp()
		{
		}

		public void buttonPressing(int fingerId)
		{
			if (!pressing)
				return;
			action(fingerId);
		}
		
		public void buttonUpInside(int fingerId)
		{
			if (onButtonDown)
				return;
			if (pressing)
				return;
			action(fingerId);
		}

		void action(int fingerId)
		{
			if (listener == null)
				return;
			// sendFingerId takes precedence over args. A single arg is sent as an int, and several
			// are sent as the whole array.
			if (sendFingerId)
				listener.SendMessage(message, fingerId);
			else if (args == null || args.Length == 0)
				listener.SendMessage(message);
			else if (args.Length == 1)
				listener.SendMessage(message,args[0]);
			else
				listener.SendMessage(message,args);
		}
	}

}
