// Stand-in for the Unity player loop: scenes, prefabs, lifecycle messages, coroutines, Destroy, Time,
// Resources and SceneManager. The host (Player/) registers scenes and prefabs and calls Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject)) return Engine.LoadPrefab(path);
			return AssetLoader.Load(path, type);
		}
	}

	public static class Engine
	{
		internal static int buildingAsset;
		internal static int building;
		static long order;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static int? pendingScene;
		static bool inEndOfFrame;

		/// <summary>Seconds of one frame.</summary>
		public static float frameTime = 1f / 30;
		public static int currentScene = -1;
		/// <summary>Exceptions thrown by game code; they are logged and the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static long NextOrder() { return ++order; }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static List<GameObject> SceneObjects() { return objects.Where(g => !g.m_destroyed).ToList(); }

		public static GameObject[] FindAll(string name) { return SceneObjects().Where(g => g.name == name && g.activeInHierarchy).ToArray(); }

		public static GameObject[] AllObjects() { return SceneObjects().ToArray(); }

		public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }

		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }

		public static GameObject BuildAsset(Func<GameObject> build)
		{
			buildingAsset++;
			try { return build(); }
			finally { buildingAsset--; }
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject go;
			if (prefabs.TryGetValue(path, out go)) return go;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			go = BuildAsset(build);
			go.name = path.Substring(path.LastIndexOf('/') + 1);
			prefabs[path] = go;
			return go;
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		internal static void RequestScene(string name)
		{
			foreach (var kv in scenes)
				if (kv.Value.Key == name) { pendingScene = kv.Key; return; }
			Debug.LogError("Scene '" + name + "' couldn't be loaded");
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
		public static void LoadScene(int index)
		{
			pendingScene = null;
			foreach (var go in SceneObjects())
				if (go.transform.m_parent == null && !go.m_keep) DestroyNow(go);
			long mark = order;
			building++;
			try { scenes[index].Value(); }
			finally { building--; }
			currentScene = index;
			foreach (var go in SceneObjects())
				if (go.m_order > mark && go.transform.m_parent == null) Awaken(go);
			Debug.Report("Scene loaded: " + scenes[index].Key);
		}

		/// <summary>Destroys everything, kept objects too, and sets the clock back to zero.</summary>
		public static void Reset()
		{
			foreach (var go in SceneObjects())
				if (go.transform.m_parent == null) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			prefabs.Clear();
			exceptions.Clear();
			pendingScene = null;
			currentScene = -1;
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, OnPostRender, end of frame, Destroy, scene load.</summary>
		public static void Step()
		{
			if (Time.frameCount > 0)
			{
				// Each Step moves the clock by the fixed frameTime whatever real time passed,
				// where Unity measures the frame and caps deltaTime at Time.maximumDeltaTime.
				Time.unscaledDeltaTime = frameTime;
				Time.deltaTime = frameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.unscaledTime += frameTime;
			}
			Time.frameCount++;
			// The frame here sends no FixedUpdate, OnEnable or OnDisable, which Unity's player
			// loop does.
			bool again = true;
			while (again)
			{
				again = false;
				foreach (var mb in Behaviours())
				{
					if (!mb.m_awoken || mb.m_started || !Alive(mb)) continue;
					mb.m_started = true;
					again = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator e) StartCoroutine(mb, e);
				}
			}
			// Behaviours made during Update have not started, so the same list serves LateUpdate.
			var started = Behaviours().Where(mb => mb.m_started).ToList();
			foreach (var mb in started)
				if (Alive(mb)) Call(mb, "Update");
			RunCoroutines(false);
			foreach (var mb in started)
				if (Alive(mb)) Call(mb, "LateUpdate");
			foreach (var cam in Object.FindObjectsOfType<Camera>())
				foreach (var c in cam.gameObject.Live())
					if (c is MonoBehaviour mb && mb.m_awoken) Call(mb, "OnPostRender");
			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			Input.EndFrame();
			if (pendingScene.HasValue) LoadScene(pendingScene.Value);
		}

		public static void Pause(bool pause) { Broadcast("OnApplicationPause", pause); }

		public static void Quit() { Broadcast("OnApplicationQuit", null); }

		static void Broadcast(string message, object arg)
		{
			foreach (var mb in Behaviours())
			{
				if (!mb.m_awoken || mb.m_destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, arg == null ? 0 : 1);
				if (m != null) Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
		}

		static bool Alive(MonoBehaviour mb)
		{
			return !mb.m_destroyed && !mb.m_pendingDestroy && !mb.m_go.m_pendingDestroy && mb.enabled && mb.m_go.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects)
				if (!go.m_destroyed)
					foreach (var c in go.m_components)
						if (c is MonoBehaviour mb && !c.m_destroyed) list.Add(mb);
			return list;
		}

		internal static void Awaken(GameObject go)
		{
			if (building > 0 || go.m_isAsset || !go.activeInHierarchy) return;
			foreach (var c in go.m_components.ToList())
			{
				if (!go.activeInHierarchy) return;
				AwakeComponent(c);
			}
			foreach (var child in go.transform.m_children.ToList()) Awaken(child.m_go);
		}

		internal static void AwakeComponent(Component c)
		{
			if (c is MonoBehaviour mb && !mb.m_awoken && !mb.m_destroyed)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
		}

		static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			return m == null ? null : Invoke(mb, m, null);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				var ps = m.GetParameters();
				if (args != null)
					for (int i = 0; i < args.Length && i < ps.Length; i++)
						if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]) && args[i] is IConvertible)
							args[i] = Convert.ChangeType(args[i], ps[i].ParameterType);
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}

		/// <summary>The most derived instance method with that name, public or not; with one parameter preferred when an argument is sent.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount = -1)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(x => x.GetParameters().Length == m.GetParameters().Length))
							list.Add(m);
				methods[key] = found = list.ToArray();
			}
			if (found.Length == 0) return null;
			return found.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? found[0];
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// Nothing checks that the owner is active, so on an inactive GameObject the routine
			// runs to its first yield here and RunCoroutines then drops it, while Unity refuses to
			// start it and logs an error.
			var co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				if (co.m_stack.Count == 0) { co.m_done = true; return; }
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					exceptions.Add(e);
					Debug.LogError(e.ToString());
					co.m_done = true;
					return;
				}
				if (!moved) { co.m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				if (y is Coroutine c && c.m_done) continue;
				co.m_wait = y;
				co.m_frame = Time.frameCount;
				co.m_eof = inEndOfFrame;
				if (y is WaitForSeconds w) co.m_until = Time.time + w.m_seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool eof)
		{
			object w = co.m_wait;
			if (w is WaitForEndOfFrame) return eof && (co.m_frame < Time.frameCount || !co.m_eof);
			if (eof) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_until;
			if (w is Coroutine c) return c.m_done;
			// A frame lasts frameTime of real time for the request too, however fast frames are run.
			if (w is WWW www) return www.isDone || www.Wait(frameTime);
			return co.m_frame < Time.frameCount;
		}

		static void RunCoroutines(bool eof)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.m_done) continue;
				if (!co.m_owner || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; continue; }
				if (Ready(co, eof)) Advance(co);
			}
			coroutines = coroutines.Where(c => !c.m_done).ToList();
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (!obj) return;
			if (immediate) { DestroyNow(obj); return; }
			if (obj.m_pendingDestroy) return;
			obj.m_pendingDestroy = true;
			pendingDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.m_children.ToList()) DestroyNow(child.m_go);
				foreach (var c in go.m_components.ToList()) DestroyComponent(c);
				go.m_destroyed = true;
				var p = go.transform.m_parent;
				if (p != null) p.m_children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp);
				comp.m_go.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour mb && mb.m_awoken) Call(mb, "OnDestroy");
			c.m_destroyed = true;
		}

		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			building++;
			try
			{
				clone = Clone(src, map);
				foreach (var kv in map.ToList())
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			}
			finally { building--; }
			clone.name = src.name + "(Clone)";
			if (building == 0) Awaken(clone);
			return map[original];
		}

		static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
		{
			var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.eulerAngles = src.transform.eulerAngles;
			if (src.transform is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
			foreach (var c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_go = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.m_children)
			{
				var cc = Clone(child.m_go, map);
				cc.transform.m_parent = go.transform;
				go.transform.m_children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Engine).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields of game types are skipped here even with [SerializeField],
					// which Unity copies, while fields Unity never serializes, such as readonly
					// fields, are copied and dictionaries end up shared by the original and the
					// clone.
					if (f.IsNotSerialized) continue;
					if (!stub && !f.IsPublic) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) { Object r; return map.TryGetValue(o, out r) ? r : o; }
			if (value is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value is UnityEngine.Events.UnityEventBase ev) return ev.CloneRemapped(x => Remap(x, map));
			return value;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// An index with no registered scene fails only in the next Step, as a KeyNotFoundException
		/// from LoadScene after the current roots are already destroyed, where Unity logs an error
		/// and keeps the current scene.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
