// Stand-in for Unity's UI: Canvas and CanvasGroup, UnityEngine.Events (UnityEvent), UnityEngine.UI (CanvasScaler, Text, Image, Button, Slider, InputField).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Canvas and CanvasGroup live in UnityEngine itself, as in Unity.
	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<Delegate> m_listeners = new List<Delegate>();

		// A copy of the event for an instantiated object: a listener whose target maps to another
		// object is bound to that object with the same method; other listeners are kept as they are.
		internal abstract UnityEventBase CloneRemapped(Func<object, object> remap);

		internal T CopyListenersTo<T>(T copy, Func<object, object> remap) where T : UnityEventBase
		{
			foreach (var d in m_listeners)
			{
				object target = d.Target;
				object mapped = target == null ? null : remap(target);
				if (mapped != null && !ReferenceEquals(mapped, target))
					copy.m_listeners.Add(Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
				else
					copy.m_listeners.Add(d);
			}
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_listeners.Add(call); }

		public void Invoke()
		{
			foreach (var d in m_listeners.ToArray()) ((UnityAction)d)();
		}

		internal override UnityEventBase CloneRemapped(Func<object, object> remap)
		{
			var copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
			return CopyListenersTo(copy, remap);
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (var d in m_listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
		}

		internal override UnityEventBase CloneRemapped(Func<object, object> remap)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			return CopyListenersTo(copy, remap);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class CanvasScaler : Behaviour
	{
		public float matchWidthOrHeight { get; set; }
	}

	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class Selectable : Behaviour { }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// Host: a tap on the button; a disabled or inactive button does nothing.
		public void Press()
		{
			if (enabled && gameObject.activeInHierarchy) onClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_value;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		// Setting a different value, as a drag does, fires onValueChanged with it.
		public float value
		{
			get { return m_value; }
			set
			{
				if (value == m_value) return;
				m_value = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }

		string m_text = "";

		// The child Text showing the value; kept in step when set.
		public Text textComponent { get; set; }

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		// Setting a different value fires onValueChanged with it; the same value fires nothing.
		public string text
		{
			get { return m_text; }
			set
			{
				string v = value ?? "";
				if (v == m_text) return;
				m_text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
