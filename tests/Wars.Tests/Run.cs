// One run of the program through the host, with its own preferences file and the lines that
// the stand-ins print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using WarsHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Run
{
	public readonly Host Host = new Host();
	public readonly List<string> Lines = new List<string>();
	public readonly string Prefs;

	public Run(string scene, string prefs = null, params string[] args)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "wars-test-" + Guid.NewGuid() + ".prefs");
		Engine.Output = Lines.Add;
		PlayerPrefs.path = Prefs;
		Host.Start(scene, args);
	}

	public void Do(params string[] commands) { foreach (string c in commands) Host.Run(c); }
	public bool Printed(string text) => Lines.Any(l => l.Contains(text));
	public object[] Sent(string rpc) => GameServer.Last(rpc);
	public T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
