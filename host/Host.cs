// The host's commands: frames, click, press, move, release, key, keydown, keyup, type, mouse, rpc, state, disconnect, network and show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace WarsHost
{
	/// <summary>
	/// Runs the game one frame at a time from text commands: each input step changes the simulated
	/// input or GUI, then Frame advances the engine and prints any box text that changed.
	/// </summary>
	public class Host
	{
		/// <summary>
		/// Last reported box text per scene element, null while its box is closed, so each text
		/// prints once when it opens or changes.
		/// </summary>
		readonly Dictionary<Wars_SceneElements, string> boxes = new Dictionary<Wars_SceneElements, string>();

		// Starts a new run of the program on scene NAME.
		public void Start(string scene, params string[] args)
		{
			// Shared state is cleared before the scene is built; Menu makes a new ad manager only
			// while AdMobManager.instance is null.
			Engine.Reset();
			iabWrapper.Reset();
			AdMobManager.instance = null;
			Screen.SetResolution(1920, 1080, false);
			GameServer.Start();
			Scenes.Args = args;
			Engine.SceneBuilder = Scenes.Build;
			Engine.LoadScene(scene);
			// Reports the scene's first boxes and output before the first command is read.
			Frame();
		}

		public void Quit() => Application.Quit();

		public void Frame()
		{
			Engine.Frame();
			ReportBoxes();
		}

		public void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		// Runs one command line.
		public void Run(string line)
		{
			// Quoted text is one word, so click 3 12 "Menu Scene" gives four words. Blank lines
			// and lines starting with # do nothing.
			List<string> w = Split(line);
			if (w.Count == 0 || w[0].StartsWith("#")) return;
			switch (w[0])
			{
				case "frames": Frames(int.Parse(w[1])); break;
				case "click": Click(int.Parse(w[1]), int.Parse(w[2]), w.Count > 3 ? w[3] : null); break;
				case "press": Press(int.Parse(w[1]), int.Parse(w[2]), w.Count > 3 ? w[3] : null); break;
				// With coordinates the mouse moves first, so a held button is dragged there before
				// it is let go; without them it is released where it is.
				case "release": if (w.Count > 2) Move(int.Parse(w[1]), int.Parse(w[2]), w.Count > 3 ? w[3] : null); Input.Release(KeyCode.Mouse0); Frame(); break;
				case "move": Move(int.Parse(w[1]), int.Parse(w[2]), w.Count > 3 ? w[3] : null); break;
				// Each half runs its own frame, so the key is held for one frame.
				case "key": KeyDown(Key(w[1])); KeyUp(Key(w[1])); break;
				case "keydown": KeyDown(Key(w[1])); break;
				case "keyup": KeyUp(Key(w[1])); break;
				// Uses the raw rest of the line after type, so quotes and repeated spaces reach
				// the GUI unchanged, unlike the split words.
				case "type": GUI.Type(line.Substring(line.IndexOf("type", StringComparison.Ordinal) + 4).TrimStart()); Frame(); break;
				case "rpc":
					// NAME@ID delivers only to the network view with that id.
					string[] nv = w[1].Split('@');
					// Arguments stay strings: rpc SetHp@3 50 sends SetHp with "50" to view 3 only,
					// while a name without @ goes through GameServer.Send.
					object[] args = w.Skip(2).Cast<object>().ToArray();
					int n = nv.Length > 1 ? Network.Deliver(nv[0], args, int.Parse(nv[1])) : GameServer.Send(w[1], args);
					if (n == 0) Engine.Output("no [RPC] method " + w[1] + " in this scene");
					Frame();
					break;
				case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0); Frame(); break;
				case "state":
					if (Network.DeliverState(int.Parse(w[1]), w.Skip(2).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray()) == 0) Engine.Output("no network view " + w[1]);
					Frame();
					break;
				case "disconnect": Network.Drop(NetworkDisconnection.LostConnection); Frame(); break;
				case "network":
					// carrier / lan: the device's connection; refuse / accept: whether connection attempts succeed.
					if (w[1] == "refuse" || w[1] == "accept") Network.refuseConnections = w[1] == "refuse";
					else Application.internetReachability = w[1] == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
					break;
				case "show": Console.Write(Show()); break;
				default: throw new ArgumentException("unknown command " + w[0]);
			}
		}

		static KeyCode Key(string k) => (KeyCode)Enum.Parse(typeof(KeyCode), k, true);

		void KeyDown(KeyCode k)
		{
			Input.Press(k);
			GUI.KeyEvent(k, EventType.KeyDown);
			Frame();
		}

		void KeyUp(KeyCode k)
		{
			Input.Release(k);
			GUI.KeyEvent(k, EventType.KeyUp);
			Frame();
		}

		// The button N of type T (1: message box, 3: panel) of the scene elements on top, or of
		// the named one.
		public Wars_MenuButtons FindButton(int type, int n, string owner = null)
		{
			// Checked in reverse FindObjectsOfType order, and the first match wins. owner matches
			// the end of a class name, ignoring case, or the exact object name. Any type but 1
			// reads clickButton, and hidden buttons are skipped so the search goes on.
			foreach (Wars_SceneElements s in UnityEngine.Object.FindObjectsOfType(typeof(Wars_SceneElements)).Cast<Wars_SceneElements>().Reverse())
			{
				if (owner != null && !s.GetType().Name.EndsWith(owner, StringComparison.OrdinalIgnoreCase) && s.name != owner) continue;
				Wars_MenuButtons[] list = type == 1 ? s.messButton : s.clickButton;
				if (list != null && n < list.Length && list[n] != null && list[n].gameObject.activeInHierarchy) return list[n];
			}
			throw new ArgumentException($"no active button {n} of type {type}");
		}

		// Moves the mouse onto the button (a held button drags it there).
		public void Move(int type, int n, string owner = null)
		{
			Wars_MenuButtons b = FindButton(type, n, owner);
			// Aims at the centre of the detection box, with detectPos[0] as the x range and
			// detectPos[1] as the y range: (100, 140) and (200, 234) give (120, 217).
			Input.mousePosition = new Vector3((b.detectPos[0].x + b.detectPos[0].y) / 2, (b.detectPos[1].x + b.detectPos[1].y) / 2, 0);
			Frame();
		}

		// Moves the mouse onto the button and presses it, as a player would.
		public void Press(int type, int n, string owner = null)
		{
			// The move frame comes first, so the press lands with the mouse already over the
			// button.
			Move(type, n, owner);
			Input.Press(KeyCode.Mouse0);
			Frame();
		}

		public void Click(int type, int n, string owner = null)
		{
			Press(type, n, owner);
			Input.Release(KeyCode.Mouse0);
			Frame();
		}

		void ReportBoxes()
		{
			foreach (Wars_SceneElements s in UnityEngine.Object.FindObjectsOfType(typeof(Wars_SceneElements)).Cast<Wars_SceneElements>())
			{
				string now = BoxText(s);
				boxes.TryGetValue(s, out string before);
				// Closing records null, so the same text opening again later prints again.
				if (now != before && now != null) Engine.Output(now);
				boxes[s] = now;
			}
		}

		static string BoxText(Wars_SceneElements s)
		{
			// Labels the box with the first buffered message's message value and joins the text's
			// lines with slashes.
			if (s.messBoxBg == null || !s.messBoxBg.gameObject.activeInHierarchy || s.messageBuffer.Count == 0) return null;
			return "Box " + s.messageBuffer[0].message + ": " + s.messText.text.Replace("\n", " / ");
		}

		// The visible texts and the open message box.
		public string Show()
		{
			var sb = new StringBuilder();
			// Skips disabled, empty and faded texts (alpha up to 0.01) and box texts, since open
			// boxes are listed below.
			foreach (GUIText t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>())
				if (t.enabled && !string.IsNullOrEmpty(t.text) && t.color.a > 0.01f && !IsBoxText(t))
					sb.AppendLine(t.name + ": " + t.text.Replace("\n", " / "));
			foreach (Wars_SceneElements s in UnityEngine.Object.FindObjectsOfType(typeof(Wars_SceneElements)).Cast<Wars_SceneElements>())
				if (BoxText(s) != null) sb.AppendLine(BoxText(s));
			foreach (string extra in Scenes.Show()) sb.AppendLine(extra);
			return sb.ToString();
		}

		static bool IsBoxText(GUIText t) => UnityEngine.Object.FindObjectsOfType(typeof(Wars_SceneElements)).Cast<Wars_SceneElements>().Any(s => s.messText == t);

		// Words, with "quoted text" kept as one.
		static List<string> Split(string line)
		{
			var words = new List<string>();
			var cur = new StringBuilder();
			bool quoted = false, any = false;
			// A quote toggles quoting and counts as content, so "" gives an empty word, and a"b
			// c"d gives the single word ab cd.
			foreach (char c in line.Trim())
			{
				if (c == '"') { quoted = !quoted; any = true; continue; }
				if (char.IsWhiteSpace(c) && !quoted) { if (any) words.Add(cur.ToString()); cur.Clear(); any = false; continue; }
				cur.Append(c); any = true;
			}
			if (any) words.Add(cur.ToString());
			return words;
		}
	}
}
