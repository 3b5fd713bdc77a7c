// Stand-in for Unity's Component, Behaviour, MonoBehaviour and coroutine yield types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_go;

		public GameObject gameObject { get { return m_go; } }

		public Transform transform { get { return m_go.transform; } }

		public override string name { get { return m_go.name; } set { m_go.name = value; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		/// <summary>
		/// Setting enabled only flips the flag in this stub, while Unity also sends OnEnable or
		/// OnDisable to the script.
		/// </summary>
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal object m_wait;
		internal int m_frame;
		internal float m_until;
		internal bool m_eof;
	}
}
