// Engine stand-in: objects, game objects and components. A destroyed object compares equal
// to null, as in the engine; Instantiate clones a game object with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Tracks every non-asset game object in Engine.Objects, which the find, tag and component
	/// queries scan, and counts a destroyed object as null. Instantiate copies a hierarchy in three
	/// steps through Cloner: CopyTree builds inactive copies and maps each original to its copy,
	/// CopyFields points references at the copies, and only then are the copies activated.
	/// </summary>
	public class Object
	{
		string objName;
		internal bool destroyed;
		public virtual string name { get => objName; set => objName = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type t)
		{
			if (typeof(GameObject).IsAssignableFrom(t)) return Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
			return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => t.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad, isAsset;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Engine.LoadingAsset) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!asset) Engine.Objects.Add(this);
		}
		public GameObject(string name, params Type[] types) : this(name) { foreach (Type t in types) AddComponent(t); }

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Switching an object off sends nothing, unlike Unity, which sends OnDisable to its
		/// scripts.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value && activeInHierarchy && !isAsset) Engine.Activate(this);
		}
		internal void ActiveRaw(bool value) { active = value; }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset && activeInHierarchy) Engine.Awaken(c);
			return c;
		}
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
		public T[] GetComponents<T>() where T : class => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			var list = new List<T>();
			foreach (GameObject g in transform.Hierarchy())
				if (includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}
		public bool CompareTag(string t) => tag == t;

		/// <summary>
		/// A tag that is not defined just finds nothing here, unlike Unity, which throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		/// <summary>
		/// The name is matched whole, unlike Unity, where a name with a slash is read as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public GUITexture guiTexture => GetComponent<GUITexture>();
		public GUIText guiText => GetComponent<GUIText>();
		public NetworkView networkView => GetComponent<NetworkView>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
		public Animation animation => GetComponent<Animation>();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public Component GetComponent(string t) => gameObject.GetComponent(t);
		public T[] GetComponents<T>() where T : class => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => gameObject.GetComponentsInChildren<T>(includeInactive);
		public bool CompareTag(string t) => gameObject.tag == t;
		public GUITexture guiTexture => gameObject.guiTexture;
		public GUIText guiText => gameObject.guiText;
		public NetworkView networkView => gameObject.networkView;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public AudioSource audio => gameObject.audio;
		public ParticleSystem particleSystem => gameObject.particleSystem;
		public Renderer renderer => gameObject.renderer;
		public Camera camera => gameObject.camera;
		public Light light => gameObject.light;
		public Animation animation => gameObject.animation;
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			// Turning a behaviour off sends nothing, unlike Unity, which sends OnDisable.
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (value && gameObject.activeInHierarchy && !gameObject.isAsset) Engine.Awaken(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public bool useGUILayout = true;
		public void Invoke(string method, float time) => Engine.Invoke(this, method, time);
		public void CancelInvoke() => Engine.CancelInvoke(this);
		public static void print(object message) => Debug.Log(message);
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// No Awake or OnEnable is sent to the new instance, unlike Unity, which sends both.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	/// <summary>
	/// The limits are dropped, unlike Unity, whose RangeAttribute keeps them in its min and max
	/// fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	// Copies a game object (or a component's game object) with its children and components.
	// Fields that point into the copied hierarchy are pointed at the copies; data arrays,
	// lists and serializable classes are copied by value.
	static class Cloner
	{
		public static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<Object, Object>();
				GameObject copy = CopyTree(src, null, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				copy.name = src.name + "(Clone)";
				if (pos.HasValue) copy.transform.position = pos.Value;
				if (rot.HasValue) copy.transform.rotation = rot.Value;
				foreach (GameObject g in copy.transform.Hierarchy()) if (g.activeInHierarchy) Engine.Activate(g);
				return original is GameObject ? copy : map[original];
			}
			Object o = original.ShallowCopy();
			o.destroyed = false;
			CopyFields(original, o, new Dictionary<Object, Object>());
			return o;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.ActiveRaw(false);
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) go.transform.SetParentRaw(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)c.ShallowCopy();
				n.gameObject = go;
				if (n is MonoBehaviour m) { m.awoken = false; m.started = false; }
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.Children()) CopyTree(child.gameObject, go.transform, map);
			go.ActiveRaw(src.activeSelf);
			return go;
		}

		/// <summary>
		/// Every instance field is copied, private ones included, unlike Unity, which clones
		/// through serialization, so that fields it does not serialize start at their initial
		/// values.
		/// </summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = to.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name.Contains("k__BackingField") && f.DeclaringType.Namespace == "UnityEngine") continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		internal static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case string _: return v;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CopyValue(e, map));
					return nl;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.Namespace == "UnityEngine" || t.Namespace?.StartsWith("System") == true) return v;
			if (t.IsValueType || t.IsSerializable)
			{
				object copy = t.IsValueType ? v : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}
}
