// Engine stand-in: the scene and its frame loop, driven by the host. Each frame advances the
// clock by Time.deltaTime and calls Start, FixedUpdate, Update, LateUpdate and OnGUI on the
// enabled behaviours of active objects, then runs deferred destroys and a pending LoadLevel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static bool LoadingAsset;
		static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
		static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pendingLevel;

		// Builds the named scene; set by the host. A scene it does not build is left empty.
		public static Action<string> SceneBuilder;
		// Told of each LoadLevel and each message that the stand-ins print.
		public static Action<string> Output = s => Console.WriteLine(s);

		// Clears everything: a new run of the program.
		public static void Reset()
		{
			foreach (GameObject g in Objects.ToArray()) g.destroyed = true;
			Objects.Clear(); toDestroy.Clear(); invokes.Clear(); pendingLevel = null;
			Time.Reset(); Input.Reset(); Network.Reset(); GUI.Reset();
			// Every reset sets reachability to a local-network connection, whatever network the
			// host is on, whereas Unity reports the device's actual connection state.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Open(PlayerPrefs.path);
		}

		public static void LoadScene(string level)
		{
			foreach (GameObject g in Objects.ToArray())
				if (g.transform.root.gameObject.keepOnLoad == false) DestroyNow(g);
			Application.loadedLevelName = level;
			SceneBuilder?.Invoke(level);
			foreach (GameObject g in Objects.ToArray())
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
					if (mb.awoken) Call(mb, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static MethodInfo Find(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
				m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(t, name)] = m;
		}

		// Calls a message method if the behaviour has one, passing as many arguments as it takes.
		public static void Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return;
			int n = m.GetParameters().Length;
			try { m.Invoke(c, args.Take(n).ToArray()); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (GameObject g in go.transform.Hierarchy().ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) if (!c.destroyed) Awaken(c);
		}

		static IEnumerable<MonoBehaviour> Live() =>
			Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray())
				.OfType<MonoBehaviour>().Where(m => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy);

		static void Each(string method)
		{
			foreach (MonoBehaviour m in Live().ToArray())
				if (!m.destroyed && m.enabled && m.gameObject.activeInHierarchy) Call(m, method);
		}

		public static void Frame()
		{
			Time.Advance();
			foreach (MonoBehaviour m in Live().ToArray())
				if (!m.started) { m.started = true; Call(m, "Start"); }
			Each("FixedUpdate");
			Physics.Step();
			foreach (var inv in invokes.Where(i => i.at <= Time.time).ToArray())
			{
				invokes.Remove(inv);
				if (!inv.mb.destroyed) Call(inv.mb, inv.method);
			}
			Each("Update");
			Each("LateUpdate");
			GUI.BeginFrame();
			Each("OnGUI");
			Network.Step();
			foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToArray())
			{
				toDestroy.Remove(d);
				DestroyNow(d.obj);
			}
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) toDestroy.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in go.transform.Hierarchy().Reverse().ToArray())
				{
					foreach (Component c in g.components.ToArray()) DestroyNow(c);
					g.destroyed = true;
					Objects.Remove(g);
				}
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		internal static void Invoke(MonoBehaviour mb, string method, float t) => invokes.Add((mb, method, Time.time + t));
		internal static void CancelInvoke(MonoBehaviour mb) => invokes.RemoveAll(i => i.mb == mb);
	}
}
