// Stand-in for the Unity engine's Object: names, destroyed-equals-null, Instantiate (deep clone), Destroy, finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return this is Component c ? c.m_gameObject.m_name : m_name; }
			set { if (this is Component c) c.m_gameObject.m_name = value; else m_name = value; }
		}

		// Destroyed objects compare equal to null, as in Unity.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed;
			bool yNull = (object)y == null || y.m_destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;
		/// <summary>
		/// Unity hashes by instance ID; here the runtime's identity hash is used.
		/// </summary>
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		// Deferred to the end of the frame (or the first frame end t seconds from now).
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			UnityPlayer.s_destroyQueue.Add((obj, Time.s_time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
			if (go == null) return;
			if ((object)go.m_transform.m_parent != null) { UnityPlayer.LogError("DontDestroyOnLoad only works for root GameObjects: " + go.m_name); return; }
			go.SetPersistent(true);
		}

		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in UnityPlayer.s_objects.ToArray())
			{
				if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (go is T g) found.Add(g);
				foreach (Component c in go.m_components)
					if (c is T t && !c.m_destroyed) found.Add(t);
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		// Clones original's GameObject tree under parent (local TRS kept); returns the clone matching original.
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.m_gameObject;
			// A null original reaches MemberwiseClone below and throws NullReferenceException,
			// whereas Unity throws ArgumentException.
			if (source == null)
			{
				// This is a shallow copy of every field, serialized or not; Unity copies only
				// serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_name = original.m_name + "(Clone)";
				return (T)copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopySerializedFields(c, pair.Value, map, 0);
			clone.m_name = source.m_name + "(Clone)";
			clone.m_transform.SetParent(parent, false);
			clone.EnterScene((object)parent != null && parent.m_gameObject.m_persistent);
			if (!clone.m_asset && clone.activeInHierarchy) UnityPlayer.Activate(clone);
			return (T)map[original];
		}

		// Builds the clone GameObjects and components as assets (no messages yet); fills map source -> clone.
		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.m_name, true);
			go.layer = source.layer;
			go.tag = source.tag;
			go.m_activeSelf = source.m_activeSelf;
			map[source] = go;
			Transform st = source.m_transform;
			if (st is RectTransform srt)
			{
				go.UseRectTransform();
				((RectTransform)go.m_transform).m_sizeDelta = srt.m_sizeDelta;
			}
			Transform t = go.m_transform;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			map[st] = t;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_children)
			{
				GameObject childClone = CloneTree(child.m_gameObject, map);
				childClone.m_transform.m_parent = t;
				t.m_children.Add(childClone.m_transform);
			}
			return go;
		}

		// A new instance running field initializers (or a blank one when there is no parameterless constructor).
		internal static object NewInstance(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		static readonly Dictionary<Type, FieldInfo[]> s_serializedFields = new Dictionary<Type, FieldInfo[]>();

		// Unity's serialized fields: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (s_serializedFields.TryGetValue(type, out FieldInfo[] cached)) return cached;
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
						fields.Add(f);
			return s_serializedFields[type] = fields.ToArray();
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Unlike Unity, which skips nested collections such as int[][] or List<List<int>>,
			// this accepts collections nested to any depth.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.Assembly == typeof(object).Assembly) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static void CopySerializedFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(target, CloneValue(f.GetValue(source), map, depth));
		}

		// Objects inside the cloned tree are remapped, other Objects kept; arrays, lists and [Serializable] classes deep-copied.
		static object CloneValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsValueType || value is string) return value;
			if (depth > 10) return null;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CloneValue(item, map, depth + 1));
				return copy;
			}
			if (!IsSerializable(type)) return value;
			object instance = NewInstance(type);
			CopySerializedFields(value, instance, map, depth + 1);
			return instance;
		}
	}
}
