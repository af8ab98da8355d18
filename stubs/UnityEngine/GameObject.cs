// Stand-in for the Unity engine's GameObject: ordered components, active state, AddComponent with messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_asset;		// prefab (or a clone being built): not in a scene, gets no messages
		internal bool m_persistent;	// DontDestroyOnLoad

		/// <summary>
		/// Any int is kept here, unlike Unity, which rejects layers outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			m_name = name;
			m_asset = asset;
			m_transform = new Transform { m_gameObject = this };
			m_components.Add(m_transform);
			if (!asset) UnityPlayer.s_objects.Add(this);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy => m_activeSelf && ((object)m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			UnityPlayer.ActiveChanged(this, was);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() => m_transform.GetComponentsInChildren<T>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// Adds [RequireComponent] types first; Awake/OnEnable run now when the object is active in a scene.
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform)) UseRectTransform();
				return m_transform;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type required in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (required != null && GetComponent(required) == null) AddComponent(required);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb && !m_asset && activeInHierarchy) mb.Wake();
			return c;
		}

		// Finds an active scene object by name.
		public static GameObject Find(string name)
		{
			// The name is compared whole, so a name containing '/' is not read as a hierarchy
			// path, as Unity reads it.
			foreach (GameObject go in UnityPlayer.s_objects)
				if (!go.m_destroyed && go.m_name == name && go.activeInHierarchy) return go;
			return null;
		}

		// Replaces the Transform by a RectTransform keeping parent, children, sibling index and TRS.
		internal void UseRectTransform()
		{
			Transform old = m_transform;
			if (old is RectTransform) return;
			RectTransform rt = new RectTransform { m_gameObject = this, m_parent = old.m_parent, m_localPosition = old.m_localPosition, m_localRotation = old.m_localRotation, m_localScale = old.m_localScale };
			rt.m_children.AddRange(old.m_children);
			foreach (Transform child in rt.m_children) child.m_parent = rt;
			if ((object)old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
			m_components[0] = rt;
			m_transform = rt;
			old.m_destroyed = true;
		}

		internal void SetPersistent(bool persistent)
		{
			m_persistent = persistent;
			foreach (Transform child in m_transform.m_children) child.m_gameObject.SetPersistent(persistent);
		}

		// A tree built as an asset (Instantiate) joins the current scene.
		internal void EnterScene(bool persistent)
		{
			m_asset = false;
			m_persistent = persistent;
			UnityPlayer.s_objects.Add(this);
			foreach (Transform child in m_transform.m_children) child.m_gameObject.EnterScene(persistent);
		}
	}
}
