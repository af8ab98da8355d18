// Stand-in for the Unity engine's Resources: JSON prefabs (see the prefab format) and blank placeholder assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Resources
	{
		// Folder of the <path>.json prefab files.
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		// The prefab at path, or null.
		public static Object Load(string path)
		{
			if (s_cache.TryGetValue(path, out Object cached)) return cached;
			// Only a JSON prefab is looked up here; Unity's untyped Load also finds textures,
			// sprites and other assets at the path.
			string file = Path.Combine(root, path + ".json");
			if (!File.Exists(file)) return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
				return LoadPrefab(path, doc.RootElement);
		}

		// A prefab (GameObject, or its component of that type); for other asset types a blank placeholder named after the path.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(Object))
			{
				GameObject prefab = Load(path) as GameObject;
				return systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object) || prefab == null ? prefab : prefab.GetComponent(systemTypeInstance);
			}
			// Unity returns null when no asset exists at the path. This stub never returns null
			// for non-prefab types: it makes an empty instance named after the last path segment
			// and caches it per type and path.
			string key = systemTypeInstance.FullName + ":" + path;
			if (s_cache.TryGetValue(key, out Object asset)) return asset;
			asset = (Object)Object.NewInstance(systemTypeInstance);
			asset.m_name = path.Substring(path.LastIndexOf('/') + 1);
			return s_cache[key] = asset;
		}

		// Two passes: objects and components first (so "$ref" and self-references resolve), then fields.
		static GameObject LoadPrefab(string path, JsonElement json)
		{
			List<(object target, JsonElement members)> pending = new List<(object, JsonElement)>();
			GameObject prefab = Build(json, pending);
			s_cache[path] = prefab;
			foreach ((object target, JsonElement members) in pending)
				foreach (JsonProperty p in members.EnumerateObject())
					SetMember(target, p.Name, p.Value, prefab);
			return prefab;
		}

		static GameObject Build(JsonElement json, List<(object, JsonElement)> pending)
		{
			GameObject go = new GameObject(json.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
			if (json.TryGetProperty("active", out JsonElement active)) go.m_activeSelf = active.GetBoolean();
			if (json.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (json.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
			if (json.TryGetProperty("components", out JsonElement components))
			{
				// A listed component already added through [RequireComponent] (or the Transform) is reused.
				HashSet<Component> listed = new HashSet<Component>();
				foreach (JsonElement c in components.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Type type = FindType(typeName) ?? throw new InvalidOperationException("Prefab component type not found: " + typeName);
					Predicate<Component> unlisted = x => x.GetType() == type && !listed.Contains(x);
					Component component = go.m_components.Find(unlisted);
					if (component == null)
					{
						go.AddComponent(type);
						component = go.m_components.Find(unlisted);
					}
					listed.Add(component);
					if (c.TryGetProperty("fields", out JsonElement fields)) pending.Add((component, fields));
				}
			}
			if (json.TryGetProperty("transform", out JsonElement transform)) pending.Add((go.m_transform, transform));
			if (json.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement c in children.EnumerateArray())
				{
					Transform child = Build(c, pending).m_transform;
					child.m_parent = go.m_transform;
					go.m_transform.m_children.Add(child);
				}
			return go;
		}

		static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out Type found)) return found;
			try { Assembly.Load(new AssemblyName("Assembly-CSharp")); } catch (Exception) { }
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in assemblies)
				if ((found = a.GetType(name)) != null) return s_types[name] = found;
			foreach (Assembly a in assemblies)
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) return s_types[name] = t;
			}
			return null;
		}

		// A field by C# name (public or not, base classes included), else a public settable property.
		static object SetMember(object target, string name, JsonElement value, GameObject prefab)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f == null) continue;
				f.SetValue(target, Convert(value, f.FieldType, prefab));
				return target;
			}
			PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (p == null || !p.CanWrite) throw new InvalidOperationException("Prefab field not found: " + target.GetType().Name + "." + name);
			p.SetValue(target, Convert(value, p.PropertyType, prefab));
			return target;
		}

		static object Convert(JsonElement e, Type type, GameObject prefab)
		{
			if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type)) return ConvertObject(e, type, prefab);
			if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
			if (type == typeof(bool)) return e.GetBoolean();
			if (type.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray()) array.SetValue(Convert(item, type.GetElementType(), prefab), i++);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0], prefab));
				return list;
			}
			object instance = Object.NewInstance(type);
			if (e.ValueKind == JsonValueKind.Array)
			{
				// Vector2/Vector3/Color as [x, y(, z(, w))] or [r, g, b(, a)].
				string[] names = type == typeof(Color) ? new[] { "r", "g", "b", "a" } : new[] { "x", "y", "z", "w" };
				if (type == typeof(Color)) instance = new Color(0f, 0f, 0f, 1f);
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray()) type.GetField(names[i++]).SetValue(instance, (float)item.GetDouble());
				return instance;
			}
			foreach (JsonProperty p in e.EnumerateObject()) instance = SetMember(instance, p.Name, p.Value, prefab);
			return instance;
		}

		// {"$res": path} another prefab, {"$ref": "Child/Grandchild"} inside this one, "name" or {...} a placeholder asset.
		static object ConvertObject(JsonElement e, Type type, GameObject prefab)
		{
			GameObject go = null;
			if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$res", out JsonElement res))
			{
				if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return Load(res.GetString(), type);
				go = Load(res.GetString()) as GameObject ?? throw new InvalidOperationException("Prefab not found: " + res.GetString());
			}
			else if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$ref", out JsonElement reference))
			{
				go = prefab;
				foreach (string part in reference.GetString().Split('/', StringSplitOptions.RemoveEmptyEntries))
					go = go.m_transform.m_children.Find(c => c.m_gameObject.m_name == part)?.m_gameObject ?? throw new InvalidOperationException("Prefab $ref not found: " + reference.GetString());
			}
			if (go != null) return type == typeof(GameObject) || type == typeof(Object) ? go : (object)go.GetComponent(type);
			Object asset = (Object)Object.NewInstance(type);
			if (e.ValueKind == JsonValueKind.String) asset.m_name = e.GetString();
			else foreach (JsonProperty p in e.EnumerateObject()) SetMember(asset, p.Name, p.Value, prefab);
			return asset;
		}
	}
}
