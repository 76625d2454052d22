// The battle scene: the scene status object (stage, ships and the player's controller), the camera
// and the officer, for the session that the menu leaves in the dialogue. Started on its own, the
// scene takes "multi" or "mission" and then the numbers that PlayerStartBattle (room, channel, match,
// condition) or PlayerStartMission (nation, mission, stage, condition) would set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace WarsHost
{
	public static partial class Scenes
	{
		static void BattleMap01()
		{
			if (GameObject.FindWithTag("Dialogue") == null) StartOnItsOwn();
			if (GameObject.FindWithTag("DataPath") == null) Object.Instantiate(Resources.Load<GameObject>("Logics/DataPath"));
			GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(Skybox));
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 10, -30);
			GameObject officer = Object.Instantiate(Resources.Load<GameObject>("Objects/Officer/Officer"));

			GameObject root = Inactive("SceneStatus");
			root.tag = "SceneStatus";
			root.AddComponent<NetworkView>();
			Wars_ShipControls controls = root.AddComponent<Wars_ShipControls>();
			controls.officer = officer.GetComponent<Wars_OfficerAudio>();
			controls.timeText = Obj("TimeText", root.transform, typeof(GUIText)).guiText;
			controls.armorText = Obj("ArmorText", root.transform, typeof(GUIText)).guiText;
			Wars_SceneManage scene = root.AddComponent<Wars_SceneManage>();
			Fill(scene, root.transform, new Dictionary<string, int> { ["bgms"] = 2 });
			// The scene file holds this list empty; Awake does not create it.
			scene.shipBuffer = new List<Wars_SceneManage.ShipBuffer>();
			root.SetActive(true);
			shows.Add(() => scene.playerObj.Where(s => s != null).Select(ShipLine));
		}

		// Name, position, heading, speed (knots), throttle, rudder, depth (y), hp and state of a ship.
		static string ShipLine(Wars_ShipLocalValue s) => string.Format(CultureInfo.InvariantCulture,
			"Ship {0}: pos ({1:F1}, {2:F2}, {3:F1}) heading {4:F1} speed {5:F2} throttle {6:F2} rudder {7:F2} depth {8:F2} hp {9} {10}",
			s.name, s.transform.position.x, s.transform.position.y, s.transform.position.z, s.transform.eulerAngles.y, s.trueSpeed,
			s.objectSpeed, s.turnAngle, s.depth, s.hp, s.sunk ? "sunk" : s.gameObject.activeSelf ? "active" : "inactive");

		// The session as the logo scene and the menu would leave it.
		static void StartOnItsOwn()
		{
			Wars_LanguageData dialogue = NewDialogue();
			dialogue.playerName = "Player";
			// A player who has a ship: back in the menu, it asks the server for its data.
			dialogue.playerProgress = 1;
			int[] n = Args.Skip(1).Select(int.Parse).Concat(new int[4]).ToArray();
			dialogue.multi = Args.FirstOrDefault() != "mission";
			if (dialogue.multi)
			{
				dialogue.room = n[0]; dialogue.group = n[1]; dialogue.match = n[2]; dialogue.condition = n[3];
				dialogue.reliable = true;
			}
			else
			{
				dialogue.nation = n[0]; dialogue.mission = n[1]; dialogue.match = n[2]; dialogue.condition = n[3];
			}
			// Connected, with the view id that the menu allocates for the player's ship (id 1).
			Network.SetConnected();
			Network.AllocateViewID();
		}
	}
}
