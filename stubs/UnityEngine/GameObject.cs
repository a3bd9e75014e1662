// Stand-in for UnityEngine.GameObject and Transform: the object tree with names, tags, layers, activity and
// components, positions and scales (rotation is not modelled: nothing in the game turns an object).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isPrefab;
		internal bool m_dontDestroy;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			m_isPrefab = prefab;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!prefab) Engine.Register(this);
		}
		public GameObject(string name) : this(name, false) { }
		public GameObject() : this("New Game Object", false) { }

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}
		internal bool InScene { get { return !m_isPrefab && !m_destroyed; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			if (!InScene || before == activeInHierarchy) return;
			if (value) Engine.Activate(this); else Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// Only the first type of each RequireComponent is added in this stub, unlike Unity,
			// which also adds the second and third.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = AttachNew(type);
			if (InScene && activeInHierarchy) Engine.AwakeAndEnable(c);
			return c;
		}
		internal Component AttachNew(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components) if (!c.m_destroyed && c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_components) if (!c.m_destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy && InScene) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in m_transform.m_children)
			{
				if (!child.gameObject.m_activeSelf) continue;
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			// A name containing '/' is compared whole here, unlike Unity, which treats it as a
			// path through the hierarchy.
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent == value) return;
				Vector3 pos = position;
				Vector3 scale = lossyScale;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = pos;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		public Vector3 lossyScale
		{
			get
			{
				if (m_parent == null) return localScale;
				Vector3 p = m_parent.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}
		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set
			{
				if (m_parent == null) { localPosition = value; return; }
				Vector3 o = m_parent.position, s = m_parent.lossyScale;
				localPosition = new Vector3(Div(value.x - o.x, s.x), Div(value.y - o.y, s.y), Div(value.z - o.z, s.z));
			}
		}
		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 o = this.position, s = lossyScale;
			return new Vector3(o.x + s.x * position.x, o.y + s.y * position.y, o.z + s.z * position.z);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
					if (!child.m_destroyed && child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }
	}
}
