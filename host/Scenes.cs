// The scenes that the host builds, in place of the engine's scene files: each one creates the
// scene's objects with the project's components and fills the fields that the inspector would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace WarsHost
{
	public static partial class Scenes
	{
		// The arguments after the scene name on the command line.
		public static string[] Args = new string[0];
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> { ["Logo"] = Logo, [Wars_ShipControls.menuScene] = Menu, ["BattleMap01"] = BattleMap01 };
		// Extra lines for the host's show command, added by the scenes.
		static readonly List<Func<IEnumerable<string>>> shows = new List<Func<IEnumerable<string>>>();
		static int cell;

		public static IEnumerable<string> Names => builders.Keys;

		public static void Build(string name)
		{
			shows.Clear();
			cell = 0;
			if (builders.TryGetValue(name, out Action build)) build();
		}

		public static IEnumerable<string> Show() => shows.SelectMany(s => s());

		// The first scene: the logos, the notice and the tutorial prompt.
		static void Logo()
		{
			GameObject root = Inactive("LogoScene");
			Wars_LogoScene logo = root.AddComponent<Wars_LogoScene>();
			logo.goldCheck = new[] { "gold_100", "gold_550", "gold_1200", "gold_2500" };
			logo.iabW = Inactive("iabWrapper");
			logo.iabW.AddComponent<iabWrapper>();
			logo.adMobM = Inactive("AdMobManager");
			logo.adMobM.AddComponent<AdMobManager>();
			MessageBox(logo, root.transform);
			Fill(logo, root.transform, new Dictionary<string, int> { ["textUse"] = 2, ["nonLanguageBG"] = 2 });
			// The logos and the notice start transparent and fade in.
			foreach (GUITexture t in logo.nonLanguageBG) t.color = new Color(0.5f, 0.5f, 0.5f, 0f);
			logo.textUse[0].color = new Color(1f, 1f, 1f, 0f);
			root.SetActive(true);
		}

		// The language pack of the system language, as the logo scene instantiates it, for a scene
		// started without the scenes before it, with the settings and key bindings that the logo
		// scene reads from the preferences (its defaults when there are none).
		static Wars_LanguageData NewDialogue()
		{
			SystemLanguage l = Application.systemLanguage;
			string lang = l == SystemLanguage.Chinese ? "ZH" : l == SystemLanguage.Japanese ? "JP" : l == SystemLanguage.Russian ? "RU" : "EN";
			GameObject d = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Logics/Dialogue_" + lang));
			d.name = "Dialogue_" + lang;
			Wars_LanguageData dialogue = d.GetComponent<Wars_LanguageData>();
			dialogue.autoCenter = PlayerPrefs.GetInt("AutoCenter", 1) == 1;
			dialogue.autoFire = PlayerPrefs.GetInt("AutoFire", 1) == 1;
			dialogue.camSen = PlayerPrefs.GetInt("CamSen", 5) / 5f;
			dialogue.gunSen = PlayerPrefs.GetInt("GunSen", 5) / 5f;
			string[] keys = ("forward W backward S leftTurn A rightTurn D rise R dive F focusIn E focusOut Q toggleShootMode T toggleShell G "
				+ "precision LeftShift fire Space lockMouse LeftAlt lockTarget Mouse0 mainWeapon Alpha1 subWeapon Alpha2 specialWeapon Alpha3 "
				+ "aaWeapon Alpha4 dcWeapon Alpha5 observePrev LeftBracket observeNext RightBracket togglePeriscope Mouse1").Split(' ');
			for (int i = 0; i < keys.Length; i += 2)
				typeof(Wars_LanguageData.KEYBOARDCONTROL).GetField(keys[i]).SetValue(dialogue.keyboardControl, Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(keys[i], keys[i + 1])));
			return dialogue;
		}

		public static GameObject Inactive(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static GameObject Obj(string name, Transform parent, params Type[] components)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		// A button on its own spot of the screen, so that a click finds only it.
		public static Wars_MenuButtons Button(string name, Transform parent)
		{
			GameObject go = Obj(name, parent, typeof(GUITexture));
			int col = cell % 40, row = cell / 40 % 27;
			cell++;
			go.transform.position = new Vector3(col / 40f, row / 27f, 1f);
			go.guiTexture.pixelInset = new Rect(2, 2, 40, 34);
			Wars_MenuButtons b = go.AddComponent<Wars_MenuButtons>();
			b.path = "Blank";
			return b;
		}

		// The message box of a scene: background, text, confirm and cancel buttons.
		public static void MessageBox(Wars_SceneElements s, Transform parent)
		{
			GameObject bg = Obj("MessageBox", parent, typeof(GUITexture));
			bg.transform.position = new Vector3(0.5f, 0.5f, 10f);
			bg.guiTexture.pixelInset = new Rect(-400, -150, 800, 300);
			s.messBoxBg = bg.guiTexture;
			s.messText = Obj("MessageText", bg.transform, typeof(GUIText)).guiText;
			s.messButton = new[] { Button("Confirm", bg.transform), Button("Cancel", bg.transform) };
			bg.SetActive(false);
		}

		// Fills the fields that the inspector would set and that are still empty: engine
		// components get new objects under the parent (buttons get their own spot), data classes
		// are created and filled in turn, and arrays get the sizes given by field name.
		public static void Fill(object target, Transform parent, Dictionary<string, int> sizes = null, int depth = 0)
		{
			if (depth > 4) return;
			sizes ??= new Dictionary<string, int>();
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(HideInInspector)) || f.DeclaringType.Namespace == "UnityEngine") continue;
				Type t = f.FieldType;
				object v = f.GetValue(target);
				if (t.IsArray)
				{
					Type e = t.GetElementType();
					if (!Fillable(e)) continue;
					var a = (Array)v;
					if (sizes.TryGetValue(f.Name, out int n) && (a == null || a.Length != n))
					{
						Array na = Array.CreateInstance(e, n);
						if (a != null) Array.Copy(a, na, Math.Min(a.Length, n));
						a = na;
						f.SetValue(target, a);
					}
					if (a == null) continue;
					for (int i = 0; i < a.Length; i++)
					{
						object x = a.GetValue(i);
						if (x == null || x is UnityEngine.Object o && o == null) a.SetValue(Make(e, f.Name + i, parent), i);
						else if (!(x is UnityEngine.Object) && e.IsClass) Fill(x, parent, sizes, depth + 1);
					}
				}
				else if (Fillable(t))
				{
					if (v == null || v is UnityEngine.Object o && o == null) f.SetValue(target, v = Make(t, f.Name, parent));
					if (!(v is UnityEngine.Object) && t.IsClass) Fill(v, parent, sizes, depth + 1);
				}
			}
		}

		static bool Fillable(Type t) =>
			t == typeof(GameObject) || t == typeof(Transform) || t == typeof(Wars_MenuButtons) || t == typeof(GUISkin)
			|| (typeof(UnityEngine.Object).IsAssignableFrom(t) && t.Namespace == "UnityEngine" && t != typeof(UnityEngine.Object))
			|| (t.IsClass && t.IsSerializable && t.DeclaringType != null && t.DeclaringType.Name.StartsWith("Wars_"));

		static object Make(Type t, string name, Transform parent)
		{
			if (t == typeof(GameObject)) return Obj(name, parent);
			if (t == typeof(Transform)) return Obj(name, parent).transform;
			if (t == typeof(Wars_MenuButtons)) return Button(name, parent);
			if (typeof(Component).IsAssignableFrom(t)) return Obj(name, parent, t).GetComponent(t);
			if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return Activator.CreateInstance(t == typeof(Texture) ? typeof(Texture2D) : t);
			return Activator.CreateInstance(t);
		}
	}
}
