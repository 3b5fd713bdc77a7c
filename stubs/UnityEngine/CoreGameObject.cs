// Stand-in for Unity's GameObject: components, activation, hierarchy search and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_keep;
		internal long m_order;
		Transform m_transform;

		public int layer;
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, whose tag setter throws for
		/// a tag not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_isAsset = Engine.buildingAsset > 0;
			m_order = Engine.NextOrder();
			bool rect = components.Contains(typeof(RectTransform));
			m_transform = rect ? new RectTransform() : new Transform();
			m_transform.m_go = this;
			m_components.Add(m_transform);
			if (!m_isAsset) Engine.Register(this);
			foreach (var t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed) return false;
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_go.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			// Deactivating sends nothing and activating only runs Awake on components not yet
			// awoken, while Unity also sends OnEnable and OnDisable.
			if (value && activeInHierarchy) Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			m_components.Add(c);
			if (activeInHierarchy && !m_isAsset && Engine.building == 0) Engine.AwakeComponent(c);
			return c;
		}

		internal IEnumerable<Component> Live() { return m_components.Where(c => !c.m_destroyed).ToList(); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c)); }

		public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) return;
			list.AddRange(go.m_components.Where(c => !c.m_destroyed).OfType<T>());
			foreach (var child in go.m_transform.m_children.ToList()) Collect(child.m_go, includeInactive, list);
		}

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

		void Send(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in Live())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				var ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { hasValue ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				Engine.Invoke(c, m, args);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name)
		{
			// The name is matched whole, so a path such as a/b finds only an object literally
			// named that, though Unity's Find follows such paths through the hierarchy.
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}
}
