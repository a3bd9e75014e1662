// Stand-in for the Unity player loop: the host (stubs/Player) and the tests drive the engine through this class.
// It keeps the scene's objects, sends the Unity messages in Unity's order (Awake/OnEnable at creation, Start
// before the first Update, Update, coroutines, OnGUI, OnDisable/OnDestroy at the end of the frame), copies objects
// for Instantiate and loads scenes by asking the host to build them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> s_nextFrame = new List<Action>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static string s_sceneToLoad;

		/// <summary>Builds the root objects of the named scene (set by the host).</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Receives every line of Debug.Log (set by the host; the console by default).</summary>
		public static Action<string> LogHandler = Console.WriteLine;
		public static string ResourceRoot;
		public static string PersistentDataPath;
		public static bool QuitRequested { get; internal set; }
		public static string CurrentScene { get; private set; }
		public static float FrameTime = 1f / 30f;
		/// <summary>The exceptions the game's scripts threw, as Unity's console would list them.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Places a copy of a prefab in the scene under a parent, named as the prefab; it becomes active
		/// (Awake, OnEnable) only when it and its parent are active, so a host can build a whole scene first.</summary>
		public static GameObject Place(GameObject prefab, Transform parent, bool active)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = Copy(prefab, map);
			clone.m_activeSelf = false;
			if (parent != null) { clone.transform.m_parent = parent; parent.m_children.Add(clone.transform); }
			clone.SetActive(active);
			return clone;
		}

		/// <summary>The player quits: PlayerPrefs are written.</summary>
		public static void Quit() { PlayerPrefs.Save(); }

		/// <summary>Forgets every object and setting, as a new process would start.</summary>
		public static void Reset()
		{
			s_objects.Clear(); s_coroutines.Clear(); s_destroyQueue.Clear(); s_nextFrame.Clear();
			s_sceneToLoad = null; CurrentScene = null; QuitRequested = false; Exceptions.Clear();
			Resources.ClearCache(); PlayerPrefs.Unload(); Input.Clear(); GUI.Clear();
			Time.s_time = 0f; Time.s_frameCount = 0; Time.deltaTime = FrameTime;
		}

		public static void LoadScene(string name) { s_sceneToLoad = name; }

		/// <summary>Builds the first scene at once (the player's start).</summary>
		public static void Start(string scene)
		{
			CurrentScene = scene;
			SceneBuilder?.Invoke(scene);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.deltaTime = FrameTime;
			Time.s_time += FrameTime;
			Time.s_frameCount++;
			var actions = new List<Action>(s_nextFrame);
			s_nextFrame.Clear();
			foreach (Action a in actions) a();
			Physics2D.Simulate(FrameTime);

			var behaviours = ActiveBehaviours();
			foreach (var b in behaviours)
				if (!b.m_started && Alive(b)) { b.m_started = true; SendMessage(b, "Start"); }
			foreach (var b in behaviours)
				if (b.m_started && Alive(b)) SendMessage(b, "Update");
			RunCoroutines();
			GUI.BeginFrame();
			foreach (var b in ActiveBehaviours()) SendMessage(b, "OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			EndOfFrame();
		}

		/// <summary>Sends OnApplicationPause to every active behaviour; going to the background writes
		/// PlayerPrefs, as the mobile player does.</summary>
		public static void Pause(bool paused)
		{
			foreach (var b in ActiveBehaviours()) SendMessage(b, "OnApplicationPause", paused);
			if (paused) PlayerPrefs.Save();
		}

		/// <summary>Sends a message to every component of the object, as NGUI does for a touch.</summary>
		public static void SendMessage(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.m_components.ToArray())
				if (!c.m_destroyed) SendMessage(c, message, args);
		}

		/// <summary>Finds the active object at a path of names from a root ("UI Root/MainHeader").</summary>
		public static GameObject FindPath(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in SceneObjects())
			{
				if (go.transform.m_parent != null || go.name != parts[0] || !go.activeInHierarchy) continue;
				Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>The root objects of the scene, in creation order.</summary>
		public static List<GameObject> Roots()
		{
			var list = new List<GameObject>();
			foreach (GameObject go in s_objects) if (go.transform.m_parent == null) list.Add(go);
			return list;
		}

		internal static void InvokeNextFrame(Action action) { s_nextFrame.Add(action); }
		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static List<GameObject> SceneObjects() { return new List<GameObject>(s_objects); }
		static bool Alive(Behaviour b) { return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static List<Behaviour> ActiveBehaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in s_objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (c is Behaviour b && !b.m_destroyed && b.enabled && b.m_awoken) list.Add(b);
			}
			return list;
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in s_objects)
			{
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		//------------------------------------------------------ messages
		/// <summary>The most-derived method of that name (any argument count when argc is -1), private ones too;
		/// also how NGUI's event delegates and iTween's callbacks find theirs.</summary>
		public static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + argc;
			if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (argc < 0 || m.GetParameters().Length == argc)) { found = m; break; }
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		internal static void SendMessage(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), message, args.Length);
			if (m == null) return;
			// Like Unity, an exception in one script is logged and the others go on.
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Exceptions.Add(e.InnerException); Log("EXCEPTION in " + c.GetType().Name + "." + message + ": " + Brief(e.InnerException)); }
		}

		//------------------------------------------------------ activity
		internal static void AwakeAndEnable(Component c)
		{
			if (!c.m_awoken) { c.m_awoken = true; SendMessage(c, "Awake"); }
			if (!c.m_destroyed && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) SendMessage(c, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray())
				if (!c.m_destroyed && go.activeInHierarchy) AwakeAndEnable(c);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is Behaviour b && b.m_awoken && b.enabled && !b.m_destroyed) SendMessage(c, "OnDisable");
			s_coroutines.RemoveAll(r => r.m_owner.gameObject == go);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf) Deactivate(child.gameObject);
		}

		//------------------------------------------------------ coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { m_owner = owner, m_name = name, m_frame = Time.s_frameCount };
			co.m_stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy) return co;
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (var co in s_coroutines) if (co.m_owner == owner && co.m_name == name) co.m_done = true;
			s_coroutines.RemoveAll(co => co.m_done);
		}

		static void Advance(Coroutine co)
		{
			while (co.m_stack.Count > 0)
			{
				IEnumerator top = co.m_stack.Peek();
				if (!top.MoveNext()) { co.m_stack.Pop(); continue; }
				object current = top.Current;
				if (current is WaitForSeconds w) co.m_waitUntil = Time.s_time + w.m_seconds;
				else if (current is IEnumerator inner) { co.m_stack.Push(inner); continue; }
				return;
			}
			co.m_done = true;
		}

		static void RunCoroutines()
		{
			foreach (var co in s_coroutines.ToArray())
			{
				// Like Unity, a coroutine started in this frame goes on from its first yield in the next one.
				if (co.m_done || co.m_frame == Time.s_frameCount) continue;
				if (co.m_owner == null || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; continue; }
				if (Time.s_time + 1e-4f < co.m_waitUntil) continue;
				try { Advance(co); }
				catch (Exception e) { co.m_done = true; Exceptions.Add(e); Log("EXCEPTION in coroutine " + co.m_owner.GetType().Name + ": " + Brief(e)); }
			}
			s_coroutines.RemoveAll(co => co.m_done);
		}

		//------------------------------------------------------ destruction and scenes
		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.s_time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) { DestroyTree(go); if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform); }
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_components.ToArray())
				if (c is Behaviour b && active && b.m_awoken && b.enabled && !b.m_destroyed) SendMessage(c, "OnDisable");
			foreach (Component c in go.m_components.ToArray())
				if (c.m_awoken && !c.m_destroyed) SendMessage(c, "OnDestroy");
			foreach (Transform child in go.transform.m_children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.m_components) c.m_destroyed = true;
			go.m_destroyed = true;
			s_objects.Remove(go);
			s_coroutines.RemoveAll(co => co.m_owner.gameObject == go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed || c is Transform) return;
			if (c is Behaviour b && b.m_awoken && b.enabled && c.gameObject.activeInHierarchy) SendMessage(c, "OnDisable");
			if (c.m_awoken) SendMessage(c, "OnDestroy");
			c.m_destroyed = true;
			c.gameObject.m_components.Remove(c);
			s_coroutines.RemoveAll(co => co.m_owner == c);
		}

		static void EndOfFrame()
		{
			var due = s_destroyQueue.FindAll(p => p.Value <= Time.s_time + 1e-4f);
			s_destroyQueue.RemoveAll(p => p.Value <= Time.s_time + 1e-4f);
			foreach (var p in due) DestroyNow(p.Key);
			if (s_sceneToLoad != null)
			{
				string scene = s_sceneToLoad;
				s_sceneToLoad = null;
				foreach (GameObject root in Roots()) if (!root.m_dontDestroy) DestroyNow(root);
				CurrentScene = scene;
				SceneBuilder?.Invoke(scene);
			}
		}

		//------------------------------------------------------ Instantiate
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("Instantiate: there is nothing to copy (null)");
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.m_destroyed = false;
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = Copy(source, map);
			clone.name = source.name + "(Clone)";
			if (clone.m_activeSelf) Activate(clone);
			return original is Component ? map[original] : clone;
		}

		/// <summary>Copies the tree and its components' serialized fields, references inside it remapped (no messages).</summary>
		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) Serialization.CopyFields(from, pair.Value, map);
			return clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_activeSelf = source.m_activeSelf;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.m_components)
				if (!(c is Transform) && !c.m_destroyed) map[c] = go.AttachNew(c.GetType());
			foreach (Transform child in source.transform.m_children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.m_parent = go.transform;
				go.transform.m_children.Add(childCopy.transform);
			}
			return go;
		}

		static string Brief(Exception e)
		{
			string[] lines = e.ToString().Split('\n');
			return string.Join("\n", lines, 0, Math.Min(4, lines.Length));
		}

		public static void Log(string line) { LogHandler?.Invoke(line); }
	}
}
