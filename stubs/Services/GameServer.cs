// Game-server stand-in. It records each RPC that the client sends to RPCMode.Server (and
// prints it), and delivers the server's calls to the client's [RPC] methods. It computes no
// game rules: what the server answers is what the host or a test tells it to send.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameServer
{
	public static readonly List<(string name, object[] args)> Received = new List<(string, object[])>();
	// The last state that each of the client's network views sent, by view id (not printed).
	public static readonly Dictionary<int, List<object>> States = new Dictionary<int, List<object>>();

	public static void Start()
	{
		Received.Clear();
		States.Clear();
		Network.StateSent = (view, data) => States[view.viewID.id] = data;
		Network.ServerReceive = (view, name, args) =>
		{
			Received.Add((name, args));
			Engine.Output("RPC> " + name + "(" + string.Join(", ", args.Select(Show)) + ")");
		};
	}

	static string Show(object a) => a is string s ? "\"" + s + "\"" : a is bool b ? (b ? "true" : "false") : System.Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture);

	// The server calls NAME on the client; returns how many [RPC] methods took it.
	public static int Send(string name, params object[] args) => Network.Deliver(name, args);

	// The last RPC of that name that the client sent, or null.
	public static object[] Last(string name) => Received.LastOrDefault(r => r.name == name).args;
}
