using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Helpers for building scenes in code: objects kept inactive while wired, named buttons, field wiring,
// and blank values for the serialized fields a scene leaves to the serializer.
static class Wiring
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// Engine component types that may be created blank for a null field (no colliders or cameras).
	static readonly HashSet<Type> Blanks = new HashSet<Type> {
		typeof(Text), typeof(Image), typeof(Graphic), typeof(Slider), typeof(ScrollRect), typeof(CanvasScaler),
		typeof(AudioSource), typeof(LineRenderer), typeof(TrailRenderer), typeof(ParticleSystem) };

	// Game components added while building, filled by FillPending before the scene is activated.
	static readonly List<Component> pending = new List<Component>();

	// A root object that stays inactive (no Awake) until the scene activates it.
	public static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// Adds a game component; its null serialized fields get blank values in FillPending.
	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		pending.Add(c);
		return c;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Add<T>(Child(parent, name));
	}

	// A named button whose onClick calls what the scene's button would call.
	public static Button Button(GameObject parent, string name, UnityAction onClick)
	{
		Button button = Child(parent, name).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	public static Text Text(GameObject parent, string name, string text)
	{
		Text t = Child(parent, name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static T[] Many<T>(GameObject parent, string name, int count) where T : Component
	{
		T[] array = new T[count];
		for (int i = 0; i < count; i++)
			array[i] = Child(parent, name + (i + 1)).AddComponent<T>();
		return array;
	}

	// Sets a serialized field by name (private fields of base classes included).
	public static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, Fields);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	public static Cyvotor_MultiLanguage Language(string text)
	{
		Cyvotor_MultiLanguage language = new Cyvotor_MultiLanguage();
		language.languages = new[] { new Cyvotor_Language { languageText = text } };
		return language;
	}

	public static Cyvotor_TweenRuntime.Tween Track(Cyvotor_TweenType type, Vector3 from, Vector3 to, float duration)
	{
		return new Cyvotor_TweenRuntime.Tween { type = type, from = from, to = to, duration = duration };
	}

	// As Unity's serializer: null serialized fields of [Serializable] classes, arrays and lists get empty values;
	// GameObject/Transform and UI fields get a blank child named "Owner.field", sprites a blank placeholder. Own components stay as wired.
	public static void FillPending()
	{
		foreach (Component c in pending)
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
					object blank = Blank(c.gameObject, c.gameObject.name + "." + f.Name, f.FieldType);
					if (blank != null) f.SetValue(c, blank);
				}
		pending.Clear();
	}

	static object Blank(GameObject owner, string name, Type type)
	{
		if (type == typeof(GameObject)) return Child(owner, name);
		if (type == typeof(Transform)) return Child(owner, name).transform;
		if (type == typeof(RectTransform)) return Child(owner, name).AddComponent<RectTransform>();
		if (type == typeof(Sprite)) return new Sprite { name = name };
		if (Blanks.Contains(type)) return Child(owner, name).AddComponent(type == typeof(Graphic) ? typeof(Image) : type);
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract) return null;
		if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
		if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)) return Activator.CreateInstance(type, true);
		return null;
	}
}

// Stands in for what the scenes did through animation events and timers: calls an action once when a condition holds.
class HostEvent : MonoBehaviour
{
	Func<bool> condition;
	Action action;

	public static void Add(GameObject go, Func<bool> condition, Action action)
	{
		HostEvent e = go.AddComponent<HostEvent>();
		e.condition = condition;
		e.action = action;
	}

	void Update()
	{
		if (action != null && condition())
		{
			Action run = action;
			action = null;
			run();
		}
	}
}
