// Stand-in for the Unity engine's Component and Behaviour: attachment to a GameObject, lookups, enabled.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.m_transform;
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();

		// This object or the nearest ancestor with a T (active objects only, as in Unity).
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; (object)t != null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInHierarchy) continue;
				T found = t.m_gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// Depth first from this object; inactive objects are skipped, as in Unity.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			if (!t.m_gameObject.activeInHierarchy) return;
			foreach (Component c in t.m_gameObject.m_components)
				if (c is T item && !c.m_destroyed) found.Add(item);
			foreach (Transform child in t.m_children) Collect(child, found);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				EnabledChanged();
			}
		}

		public bool isActiveAndEnabled => m_enabled && (object)m_gameObject != null && m_gameObject.activeInHierarchy;

		internal virtual void EnabledChanged() { }
	}
}
