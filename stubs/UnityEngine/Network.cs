// Engine stand-in: legacy networking. Network.Connect reaches only the in-process game-server
// stand-in (whatever address the code names); an RPC sent to RPCMode.Server goes to
// Network.ServerReceive, and Network.Deliver hands the server's call to the client's [RPC]
// methods, converting the arguments to the types that each method declares. A network view whose
// id this client allocated sends its observed state each frame (OnSerializeNetworkView, writing);
// Network.DeliverState hands the server's state for a view to its observed component (reading).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum NetworkDisconnection { LostConnection, Disconnected }
	public enum NetworkConnectionError { NoError, ConnectionFailed, InvalidPassword, TooManyConnectedPlayers }
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed, Unreliable }

	[AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }

	public struct NetworkPlayer
	{
		public int index;
		public override string ToString() => index.ToString();
	}

	public struct NetworkViewID
	{
		public int id;
		public static NetworkViewID unassigned => new NetworkViewID();
		public bool isMine => Network.allocated.Contains(id);
		public override string ToString() => "ViewID " + id;
		public static bool operator ==(NetworkViewID a, NetworkViewID b) => a.id == b.id;
		public static bool operator !=(NetworkViewID a, NetworkViewID b) => a.id != b.id;
		public override bool Equals(object o) => o is NetworkViewID v && v.id == id;
		public override int GetHashCode() => id;
	}

	public struct NetworkMessageInfo
	{
		public double timestamp;
		public NetworkPlayer sender;
		public NetworkView networkView;
	}

	public class BitStream
	{
		readonly List<object> data;
		int read;
		public bool isWriting { get; }
		public bool isReading => !isWriting;
		public BitStream(bool writing, List<object> data = null) { isWriting = writing; this.data = data ?? new List<object>(); }
		public List<object> Data => data;
		public void Serialize(ref float v) { if (isWriting) data.Add(v); else v = (float)data[read++]; }
		public void Serialize(ref int v) { if (isWriting) data.Add(v); else v = (int)data[read++]; }
		public void Serialize(ref bool v) { if (isWriting) data.Add(v); else v = (bool)data[read++]; }
		public void Serialize(ref Vector3 v) { if (isWriting) data.Add(v); else v = (Vector3)data[read++]; }
		public void Serialize(ref Quaternion v) { if (isWriting) data.Add(v); else v = (Quaternion)data[read++]; }
	}

	public class NetworkView : Behaviour
	{
		public NetworkViewID viewID;
		public Component observed;
		public int group;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
		public readonly Dictionary<int, bool> scope = new Dictionary<int, bool>();

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.Server) { Network.ServerReceive?.Invoke(this, name, args); return; }
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered) Network.Invoke(gameObject, name, args, null);
		}
		public bool SetScope(NetworkPlayer player, bool relevancy) { scope[player.index] = relevancy; return true; }
	}

	public static class Network
	{
		// The game-server stand-in: receives each RPC that the client sends to RPCMode.Server.
		public static Action<NetworkView, string, object[]> ServerReceive;
		public static NetworkPeerType peerType { get; private set; }
		public static bool isClient => peerType == NetworkPeerType.Client;
		public static bool isServer => peerType == NetworkPeerType.Server;
		public static NetworkPlayer[] connections => peerType == NetworkPeerType.Client ? new[] { new NetworkPlayer() } : new NetworkPlayer[0];
		public static double time => Time.time;
		public static int sendRate = 15;
		public static string connectedAddress;
		static int nextViewID = 1;
		internal static readonly HashSet<int> allocated = new HashSet<int>();
		// The game-server stand-in: receives the state that each of this client's views sends.
		public static Action<NetworkView, List<object>> StateSent;
		static readonly Queue<(string msg, object arg)> events = new Queue<(string, object)>();

		// Set by the host: connection attempts fail (OnFailedToConnect is sent next frame).
		public static bool refuseConnections;

		internal static void Reset() { peerType = NetworkPeerType.Disconnected; events.Clear(); nextViewID = 1; allocated.Clear(); connectedAddress = null; refuseConnections = false; }

		// The address is only recorded: the connection is made to the in-process stand-in.
		public static NetworkConnectionError Connect(string ip, int port, string password = "")
		{
			if (refuseConnections)
			{
				events.Enqueue(("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
				return NetworkConnectionError.NoError;
			}
			connectedAddress = ip + ":" + port;
			peerType = NetworkPeerType.Connecting;
			events.Enqueue(("OnConnectedToServer", null));
			return NetworkConnectionError.NoError;
		}
		// Marks this client connected at once (a scene that starts as after a login).
		public static void SetConnected() { peerType = NetworkPeerType.Client; }
		public static void Disconnect() => Drop(NetworkDisconnection.Disconnected);
		// The server drops the client: OnDisconnectedFromServer is sent next frame.
		public static void Drop(NetworkDisconnection how)
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			peerType = NetworkPeerType.Disconnected;
			events.Enqueue(("OnDisconnectedFromServer", how));
		}
		public static NetworkViewID AllocateViewID() { allocated.Add(nextViewID); return new NetworkViewID { id = nextViewID++ }; }
		public static void SetSendingEnabled(int group, bool enabled) { }
		public static bool isMessageQueueRunning = true;

		internal static void Step()
		{
			if (peerType == NetworkPeerType.Client)
				foreach (NetworkView v in Views())
					if (v.viewID.isMine && v.stateSynchronization != NetworkStateSynchronization.Off)
					{
						var stream = new BitStream(true);
						Engine.Call(v.observed, "OnSerializeNetworkView", stream, new NetworkMessageInfo { timestamp = time, networkView = v });
						StateSent?.Invoke(v, stream.Data);
					}
			while (events.Count > 0)
			{
				var (msg, arg) = events.Dequeue();
				if (msg == "OnConnectedToServer") peerType = NetworkPeerType.Client;
				foreach (GameObject g in Engine.Objects.ToArray())
					if (g.activeInHierarchy)
						foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) Engine.Call(m, msg, arg);
			}
		}

		static IEnumerable<NetworkView> Views() =>
			Engine.Objects.ToArray().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<NetworkView>()).Where(v => v != null && v.enabled && v.observed != null);

		// The server sends the state of view ID (floats, in the order the observed component reads them).
		public static int DeliverState(int viewID, float[] values)
		{
			int n = 0;
			foreach (NetworkView v in Views().Where(v => v.viewID.id == viewID).ToArray())
			{
				Engine.Call(v.observed, "OnSerializeNetworkView", new BitStream(false, values.Cast<object>().ToList()), new NetworkMessageInfo { timestamp = time, networkView = v });
				n++;
			}
			return n;
		}

		// Delivers the server's call NAME to every [RPC] method of that name on objects with a
		// network view (or only on the view with the given id). Text arguments are converted to
		// the declared types; returns how many methods were called.
		public static int Deliver(string name, object[] args, int? viewID = null)
		{
			int n = 0;
			foreach (GameObject g in Engine.Objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				NetworkView v = g.GetComponent<NetworkView>();
				if (v == null || (viewID.HasValue && v.viewID.id != viewID.Value)) continue;
				n += Invoke(g, name, args, v);
			}
			return n;
		}

		internal static int Invoke(GameObject g, string name, object[] args, NetworkView view)
		{
			int n = 0;
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
			{
				MethodInfo mi = Engine.Find(m.GetType(), name);
				if (mi == null || !mi.IsDefined(typeof(RPC))) continue;
				ParameterInfo[] ps = mi.GetParameters();
				var call = new object[ps.Length];
				int a = 0;
				for (int i = 0; i < ps.Length; i++)
				{
					if (ps[i].ParameterType == typeof(NetworkMessageInfo)) { call[i] = new NetworkMessageInfo { timestamp = time, networkView = view }; continue; }
					if (a >= args.Length) throw new ArgumentException($"{name} takes {ps.Length} arguments");
					call[i] = Convert(args[a++], ps[i].ParameterType);
				}
				try { mi.Invoke(m, call); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				n++;
			}
			return n;
		}

		static object Convert(object v, Type t)
		{
			if (!(v is string s) || t == typeof(string)) return v;
			var inv = CultureInfo.InvariantCulture;
			if (t == typeof(int)) return int.Parse(s, inv);
			if (t == typeof(float)) return float.Parse(s, inv);
			if (t == typeof(double)) return double.Parse(s, inv);
			if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (t == typeof(NetworkViewID)) return new NetworkViewID { id = int.Parse(s, inv) };
			if (t == typeof(Vector3))
			{
				float[] f = s.Trim('(', ')').Split(',').Select(x => float.Parse(x, inv)).ToArray();
				return new Vector3(f[0], f[1], f[2]);
			}
			throw new ArgumentException("Cannot convert " + s + " to " + t.Name);
		}
	}
}
