// Plain stand-in of the Unity engine: TextAsset, Resources (files under EngineHost.ResourcesRoot), AssetBundle, Caching.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];
		public TextAsset() { }
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = EngineHost.ResourcesRoot + "|" + path + "|" + systemTypeInstance.Name;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			o = LoadFile(path, systemTypeInstance);
			if (o != null) cache[key] = o;
			return o;
		}

		static Object LoadFile(string path, Type type)
		{
			string basePath = Path.Combine(EngineHost.ResourcesRoot, path);
			string name = Path.GetFileName(path);
			bool any = type == typeof(Object);
			if (any || type == typeof(TextAsset))
				foreach (string ext in new[] { ".xml", ".txt", ".bytes", ".json", ".csv" })
					if (File.Exists(basePath + ext)) return new TextAsset(name, File.ReadAllBytes(basePath + ext));
			if ((any || type == typeof(GameObject)) && File.Exists(basePath + ".prefab.json"))
				return PrefabReader.Read(File.ReadAllText(basePath + ".prefab.json"));
			// A script type asks for that component on the prefab's root.
			if (typeof(Component).IsAssignableFrom(type) && File.Exists(basePath + ".prefab.json"))
				return PrefabReader.Read(File.ReadAllText(basePath + ".prefab.json")).GetComponent(type);
			if (any || typeof(Texture).IsAssignableFrom(type))
				foreach (string ext in new[] { ".png", ".jpg" })
					if (File.Exists(basePath + ext))
					{
						Texture2D t = new Texture2D(2, 2) { name = name };
						t.LoadImage(File.ReadAllBytes(basePath + ext));
						return t;
					}
			// A material placeholder (art: an empty .mat file) is a blank material.
			if (any && File.Exists(basePath + ".mat")) return new Material((Shader)null) { name = name };
			// A missing prefab or text is named in the output; a missing texture, material or sound is a silent blank.
			bool art = typeof(Texture).IsAssignableFrom(type) || type == typeof(Material) || type == typeof(AudioClip);
			if (!art) Debug.LogWarning("Resources.Load: no file for " + path);
			if (type == typeof(TextAsset)) return null;
			// A missing texture, material or sound comes back here as a blank object named after
			// the path, unlike Unity, where Resources.Load gives null for any path it cannot find.
			if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(2, 2) { name = name };
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (typeof(Component).IsAssignableFrom(type)) return null;   // no prefab carries it
			// A missing GameObject or untyped asset is a new empty GameObject in this stub,
			// whereas Unity gives null.
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				bool a = Scene.creatingAsset;
				Scene.creatingAsset = true;
				try { return new GameObject(name); }
				finally { Scene.creatingAsset = a; }
			}
			return typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null ? (Object)Activator.CreateInstance(type) : null;
		}

		/// <summary>
		/// LoadAll always gives an empty array in this stub, unlike Unity, which returns every
		/// asset in the folder.
		/// </summary>
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	// Builds a prefab template (not in the scene) from the plain JSON format of the team brief.
	static class PrefabReader
	{
		class Pending { public object target; public MemberInfo member; public string reference; public List<string> references; }

		internal static GameObject Read(string json)
		{
			bool a = Scene.creatingAsset;
			Scene.creatingAsset = true;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					List<Pending> refs = new List<Pending>();
					GameObject root = Build(doc.RootElement, null, refs);
					foreach (Pending p in refs)
					{
						Type mt = MemberType(p.member);
						if (p.references == null) { Assign(p.target, p.member, Resolve(root, p.reference, mt)); continue; }
						// An array of references: each element resolved as the array's element type.
						Array arr = Array.CreateInstance(mt.GetElementType(), p.references.Count);
						for (int i = 0; i < arr.Length; i++) arr.SetValue(Resolve(root, p.references[i], mt.GetElementType()), i);
						Assign(p.target, p.member, arr);
					}
					return root;
				}
			}
			finally { Scene.creatingAsset = a; }
		}

		static GameObject Build(JsonElement e, Transform parent, List<Pending> refs)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
			if (parent != null) { go.tr.parentT = parent; parent.children.Add(go.tr); }
			if (e.TryGetProperty("active", out v)) go.activeSelfValue = v.GetBoolean();
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) Build(c, go.tr, refs);
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Type t = Scene.FindType(typeName);
					if (t == null) { Debug.LogError("Prefab component type not found: " + typeName); continue; }
					Component comp = t == typeof(Transform) ? go.tr : go.GetComponent(t) != null && t.IsSealed ? go.GetComponent(t) : go.AddComponent(t);
					// A saved script's string fields are never null: Unity stores them as "".
					for (Type b = t; b != null && b != typeof(Component); b = b.BaseType)
						foreach (FieldInfo sf in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (sf.FieldType == typeof(string) && (sf.IsPublic || sf.IsDefined(typeof(SerializeField), false)) && sf.GetValue(comp) == null) sf.SetValue(comp, "");
					JsonElement fields;
					if (!c.TryGetProperty("fields", out fields)) continue;
					foreach (JsonProperty f in fields.EnumerateObject())
					{
						MemberInfo m = FindMember(t, f.Name);
						if (m == null) { Debug.LogError("Prefab: " + typeName + " has no member " + f.Name); continue; }
						if (f.Value.ValueKind == JsonValueKind.String && f.Value.GetString().StartsWith("@"))
							refs.Add(new Pending { target = comp, member = m, reference = f.Value.GetString() });
						else if (f.Value.ValueKind == JsonValueKind.Array && f.Value.GetArrayLength() > 0 && f.Value[0].ValueKind == JsonValueKind.String && f.Value[0].GetString().StartsWith("@"))
							refs.Add(new Pending { target = comp, member = m, references = new List<JsonElement>(f.Value.EnumerateArray()).ConvertAll(r => r.GetString()) });
						else Assign(comp, m, Convert(f.Value, MemberType(m)));
					}
				}
			return go;
		}

		static MemberInfo FindMember(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(name, flags);
				if (f != null) return f;
				PropertyInfo p = t.GetProperty(name, flags);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}
		static Type MemberType(MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType; }
		static void Assign(object target, MemberInfo m, object value)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value, null);
		}

		// "@" is the root, "@A/B" a child by path, ":Type" a component on it.
		static object Resolve(GameObject root, string reference, Type want)
		{
			string path = reference.Substring(1), typeName = null;
			int colon = path.IndexOf(':');
			if (colon >= 0) { typeName = path.Substring(colon + 1); path = path.Substring(0, colon); }
			Transform t = path == "" ? root.tr : root.tr.Find(path);
			if (t == null) { Debug.LogError("Prefab reference not found: " + reference); return null; }
			if (typeName != null) return t.go.GetComponent(typeName);
			if (want == typeof(GameObject) || want == typeof(Object)) return t.go;
			if (typeof(Component).IsAssignableFrom(want)) return t.go.GetComponent(want);
			return t.go;
		}

		static object Convert(JsonElement v, Type type)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
			if (type.IsArray && v.ValueKind == JsonValueKind.Array)
			{
				List<object> items = new List<object>();
				foreach (JsonElement i in v.EnumerateArray()) items.Add(Convert(i, type.GetElementType()));
				Array arr = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
				return arr;
			}
			return JsonSerializer.Deserialize(v.GetRawText(), type, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	public class AssetBundle : Object
	{
		internal byte[] data;
		internal AssetBundle(byte[] data) { this.data = data; }
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path)) { name = Path.GetFileName(path) } : null; }
		/// <summary>
		/// This bundle never yields an asset: mainAsset and Load give null, LoadAll an empty array
		/// and Contains false, whereas a Unity bundle returns the assets it holds.
		/// </summary>
		public Object mainAsset { get { return null; } }
		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }
		public Object[] LoadAll() { return new Object[0]; }
		public Object[] LoadAll(Type type) { return new Object[0]; }
		public bool Contains(string name) { return false; }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public sealed class Caching
	{
		public static bool enabled = true;
		public static bool ready { get { return true; } }
		public static long spaceFree { get { return maximumAvailableDiskSpace - spaceOccupied; } }
		public static long spaceOccupied { get { return 0; } }
		public static long maximumAvailableDiskSpace = 4L * 1024 * 1024 * 1024;
		public static int expirationDelay = 150 * 24 * 3600;
		/// <summary>
		/// IsVersionCached always answers false here and nothing counts as occupied space, unlike
		/// Unity's cache, which reports what it has stored.
		/// </summary>
		public static bool IsVersionCached(string url, int version) { return false; }
		public static bool CleanCache() { return true; }
	}
}
