// Engine stand-in: Resources reads the data files of the Resources/ folder. A prefab is a JSON
// file {name, tag, active, position, rotation, scale, components: [{type, fields…}], children};
// a data asset (ScriptableObject) is a JSON object with its type and fields. In a field, a string
// starting with "/" names an object of the same prefab by its path ("/" is the root); any other
// string for an object field is a resource path. Art, sound and materials load as blank
// placeholders named after their path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Every texture in this stub reports 64 by 64, including the blank placeholders made for
	/// missing files; in Unity, width and height come from the image itself.
	/// </summary>
	public class Texture : Object { public int width = 64, height = 64; }
	public class Texture2D : Texture { }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();
		public void SetColor(string name, Color c) => colors[name] = c;
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
	}
	public class AudioClip : Object { public float length = 1f; }
	public class Font : Object { }
	public class TextAsset : Object { public string text = ""; }
	public class Mesh : Object { }
	public class Shader : Object { }

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string root;

		// The Resources folder: WARS_RESOURCES, or the first Resources/ found above the program
		// or the working folder.
		public static string Root
		{
			get
			{
				if (root != null) return root;
				root = Environment.GetEnvironmentVariable("WARS_RESOURCES");
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); root == null && d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources", "Logics"))) root = Path.Combine(d.FullName, "Resources");
				return root;
			}
			set { root = value; cache.Clear(); }
		}

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			Object asset = LoadAsset(path, type);
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			if (asset == null && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(Object) && !typeof(ScriptableObject).IsAssignableFrom(type))
				return Placeholder(path, type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		static Object Placeholder(string path, Type type)
		{
			string key = type.Name + ":" + path;
			if (!cache.TryGetValue(key, out Object o))
			{
				o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type);
				o.name = path.Substring(path.LastIndexOf('/') + 1);
				cache[key] = o;
			}
			return o;
		}

		static Object LoadAsset(string path, Type type)
		{
			if (cache.TryGetValue(path, out Object o) && o != null) return o;
			string file = Root == null ? null : Path.Combine(Root, path + ".json");
			if (file == null || !File.Exists(file)) return null;
			JObject json = JObject.Parse(File.ReadAllText(file));
			if (json["components"] != null || json["children"] != null)
			{
				bool was = Engine.LoadingAsset;
				Engine.LoadingAsset = true;
				try { o = BuildPrefab(json); }
				finally { Engine.LoadingAsset = was; }
			}
			else
			{
				Type t = FindType((string)json["type"]) ?? type;
				o = (Object)Activator.CreateInstance(t);
				Populate(json, o, null);
			}
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			cache[path] = o;
			return o;
		}

		// Builds a prefab from its JSON; used by Resources and by the host for scene objects.
		public static GameObject BuildPrefab(JObject json)
		{
			var fills = new List<(JObject, Object)>();
			GameObject go = Build(json, null, fills);
			foreach (var (j, c) in fills) Populate(j, c, go);
			if (!go.isAsset && go.activeInHierarchy) Engine.Activate(go);
			return go;
		}

		static GameObject Build(JObject json, Transform parent, List<(JObject, Object)> fills)
		{
			var go = new GameObject((string)json["name"] ?? "GameObject", Engine.LoadingAsset);
			go.ActiveRaw(false);
			if (json["tag"] != null) go.tag = (string)json["tag"];
			if (json["layer"] != null) go.layer = (int)json["layer"];
			if (parent != null) go.transform.SetParentRaw(parent);
			if (json["position"] != null) go.transform.localPosition = json["position"].ToObject<Vector3>();
			if (json["rotation"] != null) go.transform.localEulerAngles = json["rotation"].ToObject<Vector3>();
			if (json["scale"] != null) go.transform.localScale = json["scale"].ToObject<Vector3>();
			foreach (JObject cj in json["components"] ?? new JArray())
			{
				Type t = FindType((string)cj["type"]) ?? throw new Exception("Unknown component type " + cj["type"]);
				var c = (Component)Activator.CreateInstance(t, true);
				c.gameObject = go;
				go.components.Add(c);
				fills.Add((cj, c));
			}
			foreach (JObject ch in json["children"] ?? new JArray()) Build(ch, go.transform, fills);
			go.ActiveRaw((bool?)json["active"] ?? true);
			return go;
		}

		/// <summary>
		/// Both unload calls do nothing here, so cached assets stay loaded. In Unity, UnloadAsset
		/// frees the asset's memory and UnloadUnusedAssets frees assets that nothing references.
		/// </summary>
		public static void UnloadAsset(Object o) { }
		public static void UnloadUnusedAssets() { }

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (name == null) return null;
			if (types.TryGetValue(name, out Type t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(x => x != null);
			return types[name] = t;
		}

		static void Populate(JObject json, Object target, GameObject root)
		{
			var s = new JsonSerializer { ContractResolver = new FieldResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace };
			s.Converters.Add(new ObjectRef(root));
			JObject fields = (JObject)json.DeepClone();
			fields.Remove("type");
			using (JsonReader r = fields.CreateReader()) s.Populate(r, target);
		}

		// Fields only (public ones and [SerializeField] private ones), as the engine serializes.
		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type t) =>
				t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Cast<MemberInfo>()
					.Concat(t == typeof(Transform) || !typeof(Component).IsAssignableFrom(t) ? Enumerable.Empty<MemberInfo>() :
						t.GetProperties().Where(p => p.CanWrite && p.DeclaringType.Namespace == "UnityEngine" && p.DeclaringType != typeof(Object) && p.DeclaringType != typeof(Component) && p.GetIndexParameters().Length == 0))
					.ToList();
			protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms)
			{
				JsonProperty p = base.CreateProperty(m, ms);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		class ObjectRef : JsonConverter
		{
			readonly GameObject root;
			public ObjectRef(GameObject root) { this.root = root; }
			public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
			public override bool CanWrite => false;
			public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { }
			public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
			{
				if (r.TokenType == JsonToken.Null) return null;
				if (r.TokenType == JsonToken.String)
				{
					string path = (string)r.Value;
					if (path.StartsWith("/") && root != null)
					{
						Transform tr = root.transform;
						foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries)) tr = tr?.Find(part);
						if (tr == null) return null;
						return t == typeof(GameObject) ? tr.gameObject : t == typeof(Transform) ? tr : (object)tr.gameObject.GetComponent(t == typeof(Object) ? typeof(Component) : t);
					}
					return Load(path, t);
				}
				var o = existing as Object ?? (Object)Activator.CreateInstance(t == typeof(Texture) ? typeof(Texture2D) : t);
				s.Populate(r, o);
				return o;
			}
		}
	}
}
