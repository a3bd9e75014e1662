// Stand-in for UnityEngine.Resources and Unity's serialization: prefabs and ScriptableObject assets are read from
// plain JSON files (<ResourceRoot>/<path>.json, see DESIGN.md), and Instantiate copies the serialized fields
// (public and [SerializeField] fields, [Serializable] classes, arrays and lists) with references inside the copy
// pointing at the copy. Art is never shipped: a texture, sprite, material, clip or shader load answers a named
// blank object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void ClearCache() { s_cache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Always an empty array here, whatever the folder holds, while Unity returns every asset
		/// of type T found under path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance;
			if (s_cache.TryGetValue(key, out Object cached)) return cached;
			string file = Path.Combine(Root, path + ".json");
			Object result;
			if (File.Exists(file))
			{
				// The requested type is not checked when the file exists: the JSON alone decides
				// what is built, whereas Unity returns null when the asset at path is not of that
				// type; Load<T> still filters through its as cast.
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					result = Serialization.Read(doc.RootElement, Path.GetFileName(path));
			}
			else
			{
				// Where Unity returns null for a missing resource, this stub returns a blank
				// object named after the last path segment: a Texture2D unless the requested type
				// is Material, Sprite, AudioClip or Shader. Load<T> then casts with as, so
				// Load<GameObject> of a missing prefab still yields null while Load<Texture2D>
				// yields a blank texture. The blank is cached like a real load, so later calls
				// with the same path and type get the same object.
				result = Blank(systemTypeInstance, Path.GetFileName(path));
				if (path.StartsWith("Prefabs") || path.StartsWith("Data/NGUI") || path.StartsWith("Data/Master"))
					Engine.Log("Resources.Load: no resource at " + path);
			}
			s_cache[key] = result;
			return result;
		}

		internal static Object Blank(Type type, string name)
		{
			Object o;
			if (type == typeof(Material)) o = new Material();
			else if (type == typeof(Sprite)) o = new Sprite();
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(Shader)) o = new Shader();
			else o = new Texture2D();
			o.name = name;
			return o;
		}

		static string Root
		{
			get
			{
				if (Engine.ResourceRoot != null) return Engine.ResourceRoot;
				string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				if (!string.IsNullOrEmpty(env)) return Engine.ResourceRoot = env;
				foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources")))
							return Engine.ResourceRoot = Path.Combine(d.FullName, "src", "Resources");
				return Engine.ResourceRoot = "Resources";
			}
		}
	}

	internal static class Serialization
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(ScriptableObject) || t == typeof(object);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
		}

		static bool IsSerializableClass(Type t)
		{
			return !t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>) && typeof(IEnumerable).IsAssignableFrom(t));
		}

		//------------------------------------------------------ Instantiate
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				if (Copyable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
		}

		static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return IsSerializableClass(t);
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsValueType || value is string) return value;
			if (depth > 8) return null;
			if (value is Array array)
			{
				Type et = t.GetElementType();
				Array copy = Array.CreateInstance(et, array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), et, map, depth + 1), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopyValue(item, t.GetGenericArguments()[0], map, depth + 1));
				return copy;
			}
			object result = New(t);
			CopyFields(value, result, map, depth + 1);
			return result;
		}

		/// <summary>Like Unity's serializer, a class without a parameterless constructor is made without one.</summary>
		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		//------------------------------------------------------ JSON
		class Context
		{
			public GameObject root;
			public readonly List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
		}

		internal static Object Read(JsonElement json, string defaultName)
		{
			if (json.TryGetProperty("components", out _) || json.TryGetProperty("children", out _))
			{
				var ctx = new Context();
				ctx.root = Build(json, null, defaultName, ctx);
				foreach (var p in ctx.pending) Assign(p.Key, p.Value, ctx);
				return ctx.root;
			}
			Type type = FindType(json.GetProperty("type").GetString());
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = defaultName;
			Assign(asset, json, null);
			return asset;
		}

		static GameObject Build(JsonElement json, GameObject parent, string defaultName, Context ctx)
		{
			var go = new GameObject(Str(json, "name") ?? defaultName, true);
			go.tag = Str(json, "tag") ?? "Untagged";
			if (json.TryGetProperty("layer", out JsonElement layer))
				go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
			if (json.TryGetProperty("active", out JsonElement active)) go.m_activeSelf = active.GetBoolean();
			if (parent != null) { go.transform.m_parent = parent.transform; parent.transform.m_children.Add(go.transform); }
			if (json.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Component comp = typeName == "Transform" ? go.transform : go.AttachNew(FindType(typeName));
					ctx.pending.Add(new KeyValuePair<object, JsonElement>(comp, c));
				}
			if (json.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) Build(child, go, "GameObject", ctx);
			return go;
		}

		static string Str(JsonElement json, string name)
		{
			return json.TryGetProperty(name, out JsonElement v) ? v.GetString() : null;
		}

		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type t = a.GetType(name);
				if (t == null)
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type c in types)
						if (c != null && c.Name == name && typeof(Object).IsAssignableFrom(c)) { t = c; break; }
				}
				if (t != null) return s_types[name] = t;
			}
			throw new ArgumentException("Resources: unknown type " + name);
		}

		static void Assign(object target, JsonElement json, Context ctx, bool top = true)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in json.EnumerateObject())
			{
				if (top && p.Name == "type") continue;
				MemberInfo member = FindMember(type, p.Name);
				if (member == null) throw new ArgumentException("Resources: " + type.Name + " has no field " + p.Name);
				string hint = null;
				if (json.TryGetProperty("method", out JsonElement m) && m.ValueKind == JsonValueKind.String) hint = m.GetString();
				if (member is FieldInfo f) f.SetValue(target, Convert(p.Value, f.FieldType, ctx, hint));
				else { var pi = (PropertyInfo)member; pi.SetValue(target, Convert(p.Value, pi.PropertyType, ctx, hint)); }
			}
		}

		static MemberInfo FindMember(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Fields);
				if (f != null) return f;
				PropertyInfo p = t.GetProperty(name, Fields);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}

		static object Convert(JsonElement v, Type type, Context ctx, string methodHint)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.Null: return null;
				case JsonValueKind.True: case JsonValueKind.False: return v.GetBoolean();
				case JsonValueKind.Number:
					if (type.IsEnum) return Enum.ToObject(type, v.GetInt32());
					return System.Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
				case JsonValueKind.String:
				{
					string s = v.GetString();
					if (type.IsEnum) return Enum.Parse(type, s);
					if (type == typeof(string)) return s;
					if (s.StartsWith("@")) return Resources.Load(s.Substring(1), type == typeof(Object) ? null : type);
					if (s.StartsWith("#")) return Reference(s.Substring(1), type, ctx, methodHint);
					throw new ArgumentException("Resources: cannot read \"" + s + "\" as " + type.Name);
				}
				case JsonValueKind.Array:
				{
					Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
					var items = new List<object>();
					foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, et, ctx, null));
					if (type.IsArray)
					{
						Array a = Array.CreateInstance(et, items.Count);
						for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
						return a;
					}
					IList list = (IList)Activator.CreateInstance(type);
					foreach (object item in items) list.Add(item);
					return list;
				}
				default:
				{
					if (type == typeof(Vector2)) return new Vector2(F(v, "x"), F(v, "y"));
					if (type == typeof(Vector3)) return new Vector3(F(v, "x"), F(v, "y"), F(v, "z"));
					if (type == typeof(Color)) return new Color(F(v, "r", 1f), F(v, "g", 1f), F(v, "b", 1f), F(v, "a", 1f));
					if (type == typeof(Rect)) return new Rect(F(v, "x"), F(v, "y"), F(v, "width"), F(v, "height"));
					object obj = New(type);
					Assign(obj, v, ctx, false);
					return obj;
				}
			}
		}

		static float F(JsonElement v, string name, float def = 0f)
		{
			return v.TryGetProperty(name, out JsonElement e) ? e.GetSingle() : def;
		}

		static object Reference(string path, Type type, Context ctx, string methodHint)
		{
			Transform t = path.Length == 0 ? ctx.root.transform : ctx.root.transform.Find(path);
			if (t == null) throw new ArgumentException("Resources: no object at #" + path + " in " + ctx.root.name);
			GameObject go = t.gameObject;
			if (type == typeof(GameObject) || type == typeof(Object)) return go;
			if (methodHint != null)
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c) && Engine.FindMethod(c.GetType(), methodHint, -1) != null) return c;
			return go.GetComponent(type);
		}
	}
}
