// The menu scene, started as a login leaves it: the language pack with the player's session,
// the resource paths, the ads, a connection to the game-server stand-in, and the menu with its
// panels, the chat board, the settings board, the tech tree and the news board. Args: [PROGRESS] (default 1).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MF = Wars_MenuFunction;

namespace WarsHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Used for the dialogue's number and its token, login7, when the menu starts without a
		/// dialogue.
		/// </summary>
		public const int PlayerNumber = 7;

		/// <summary>
		/// Everything is built under an inactive root, and the root is activated last, so the
		/// engine wakes the menu's components only after every field they read is set.
		/// </summary>
		static void Menu()
		{
			// An existing dialogue left by an earlier scene is kept with its state; only a menu
			// started directly gets a fresh one.
			if (GameObject.FindWithTag("Dialogue") == null)
			{
				Wars_LanguageData dialogue = NewDialogue();
				dialogue.task = 1;
				dialogue.number = PlayerNumber;
				dialogue.acesseToken = "login" + PlayerNumber;
				// A non-numeric argument throws here, before the menu objects are built.
				dialogue.playerProgress = Args.Length > 0 ? int.Parse(Args[0]) : 1;
				dialogue.epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
				// A login shows the news once; the menu clears the flag.
				dialogue.showNews = true;
				// The loading overlay that the login scene leaves on screen; the menu fades it out.
				dialogue.guiTexture.enabled = true;
			}
			// Kept across scene loads, so it is instantiated only once per run.
			if (GameObject.FindWithTag("DataPath") == null)
				Object.DontDestroyOnLoad(Object.Instantiate(Resources.Load<GameObject>("Logics/DataPath")));
			if (AdMobManager.instance == null)
				Obj("AdMobManager", null, typeof(AdMobManager)).GetComponent<AdMobManager>().StartAdMoB();
			Network.SetConnected();
			// The news board exists only after a login; otherwise news stays null and the chat
			// board gets no patch note.
			GameObject news = GameObject.FindWithTag("Dialogue").GetComponent<Wars_LanguageData>().showNews ? News() : null;

			GameObject root = Inactive("MenuScene");
			root.tag = "SceneStatus";
			root.AddComponent<NetworkView>();
			MF menu = root.AddComponent<MF>();
			Transform t = root.transform;
			// Gives the menu its message box; its confirm and cancel buttons are type 1 for
			// FindButton.
			MessageBox(menu, t);

			// Panels that open over the menu, with the buttons on them (clickButton numbers).
			menu.clickButton = new Wars_MenuButtons[188];
			// Creates an inactive panel with the listed buttons under it, so they stay hidden with
			// the panel and FindButton passes over them until the panel is shown.
			GameObject Panel(string name, Transform parent, params int[] buttons)
			{
				GameObject p = Inactive(name, parent);
				foreach (int b in buttons) menu.clickButton[b] = Button("clickButton" + b, p.transform);
				return p;
			}
			// Inclusive: Range(68, 75) gives the eight numbers 68 to 75.
			int[] Range(int from, int to) => Enumerable.Range(from, to - from + 1).ToArray();
			// The inspector's data classes, filled in below and by Fill.
			foreach (System.Reflection.FieldInfo f in typeof(MF).GetFields())
				if (f.FieldType.IsNested && f.FieldType.IsClass && f.FieldType.DeclaringType == typeof(MF) && f.GetValue(menu) == null)
					f.SetValue(menu, System.Activator.CreateInstance(f.FieldType));
			menu.headerSelect = Panel("HeaderSelect", t);
			menu.headerSelectMod = Panel("HeaderSelectMod", menu.headerSelect.transform, 30, 32);
			menu.headerSelectNew = Panel("HeaderSelectNew", menu.headerSelect.transform, 33);
			// Active, but inside the inactive HeaderSelect, so they appear together with it.
			menu.headerSelectMod.SetActive(true);
			menu.headerSelectNew.SetActive(true);
			menu.nationPanel.mainPanel = Panel("NationPanel", t, Range(68, 75));
			MF.ShipModificationPanel mod = menu.modPanel;
			mod.mainPanel = Panel("ModPanel", t, 34, 35, 36, 37, 38, 39, 148);
			mod.statusPanel = Panel("StatusPanel", mod.mainPanel.transform);
			mod.weaponPanel = Panel("WeaponPanel", mod.mainPanel.transform, Range(0, 7).Concat(new[] { 40, 41, 42, 43, 105, 149 }).ToArray());
			mod.armorPanel = Panel("ArmorPanel", mod.mainPanel.transform, 54, 55, 56, 57, 97, 98);
			mod.basicSet = Panel("BasicSet", mod.armorPanel.transform, 58, 59);
			mod.advancedSet = Panel("AdvancedSet", mod.armorPanel.transform, Range(60, 65));
			mod.upgradePanel = Panel("UpgradePanel", mod.mainPanel.transform, Range(76, 83));
			mod.camouflagePanel = Panel("CamouflagePanel", mod.mainPanel.transform);
			mod.lastPanel = mod.statusPanel;
			menu.wpSelector.wpSelectBox = Panel("WeaponSelect", t, Range(8, 15).Concat(new[] { 44, 45, 46 }).ToArray());
			menu.wpInfo.infoPanel = Panel("WeaponInfo", t, Range(47, 53).Concat(new[] { 99, 138 }).ToArray());
			menu.wpInfo.modifySet = Panel("ModifySet", menu.wpInfo.infoPanel.transform, 100, 101);
			menu.wpInfo.buySet = Panel("BuySet", menu.wpInfo.infoPanel.transform, 102);
			menu.wpInfo.shellSelect = Panel("ShellSelect", t, Range(16, 21));
			menu.upBoard.upgradeBoard = Panel("UpgradeBoard", t, Range(84, 96));
			menu.battleModeBoard = Panel("BattleModeBoard", t, Range(128, 131));
			menu.battleWaiting.mainPanel = Panel("BattleWaiting", t, 104);
			menu.repairPanel.mainPanel = Panel("RepairPanel", t, 106, 107);
			menu.shop.mainPanel = Panel("Shop", t, Range(111, 116).Concat(new[] { 146, 147, 186 }).ToArray());
			menu.mission.mainPanel = Panel("MissionPanel", t, Range(117, 127).Concat(new[] { 132, 133, 143, 144, 183, 184 }).ToArray());
			// The research board's field is a button, so its panel gets a button component with a
			// texture and the Blank path, as Button gives.
			menu.r_researchBorad.mainBoard = Panel("ResearchBoard", t, Range(151, 167)).AddComponent<Wars_MenuButtons>();
			menu.r_researchBorad.mainBoard.gameObject.AddComponent<GUITexture>();
			menu.r_researchBorad.mainBoard.path = "Blank";
			menu.pulldownMenu = Panel("PulldownMenu", t, 139, 140, 141, 142, 145).transform;
			menu.community.mainBoard = Obj("CommunityBoard", t).transform;
			menu.community.mainBoard.position = new Vector3(1f, 0f, 0f);
			// Of the two squad boards, the no-team board starts shown and the team board hidden.
			menu.community.noTeamBoard = Panel("NoTeamBoard", t, 174, 175);
			menu.community.noTeamBoard.SetActive(true);
			menu.community.haveTeamBoard = Panel("HaveTeamBoard", t, Range(176, 182));
			// The squad's id, the labels of B176/177 and the members' slots are on the squad board.
			foreach (string n in new[] { "squadID", "invite", "dismiss" })
				typeof(MF.CommunityPanel).GetField(n).SetValue(menu.community, Obj(n, menu.community.haveTeamBoard.transform, typeof(GUIText)).guiText);
			// The five buttons 178-182 double as kick buttons and start hidden.
			menu.community.kickButton = Range(178, 182).Select(b => menu.clickButton[b].gameObject).ToArray();
			foreach (GameObject k in menu.community.kickButton) k.SetActive(false);
			// Every number still empty gets a button on the menu root, each at its own screen
			// cell, so all 188 entries exist before other fields refer to them.
			for (int b = 0; b < menu.clickButton.Length; b++)
				if (menu.clickButton[b] == null) menu.clickButton[b] = Button("clickButton" + b, t);
			// Hidden until they are needed: the battle (until a dock is chosen), cancel, reward and notice buttons.
			foreach (int b in new[] { 103, 104, 108, 137 }) menu.clickButton[b].gameObject.SetActive(false);

			// The buttons that other fields name, and the lists that show on buttons.
			MF.ITEMSLOT[] Slots(int first, int n) => Range(first, first + n - 1).Select(b => Slot(menu.clickButton[b].gameObject)).ToArray();
			// These fields refer to the same objects as their clickButton entries, so clicking
			// button 35 works the status tab.
			menu.battleWaiting.battleButton = menu.clickButton[103];
			mod.statusTab = menu.clickButton[35];
			mod.weaponTab = menu.clickButton[36];
			mod.armorTab = menu.clickButton[37];
			mod.upgradeTab = menu.clickButton[38];
			mod.camouflageTab = menu.clickButton[39];
			mod.mainGun = menu.clickButton[40];
			mod.subGun = menu.clickButton[41];
			mod.torpGun = menu.clickButton[105];
			mod.depthCharge = menu.clickButton[149];
			mod.deck = menu.clickButton[56];
			mod.belt = menu.clickButton[57];
			menu.slot = Slots(0, 8);
			menu.wpSelect = Slots(8, 8);
			menu.wpInfo.typeButtons = Range(16, 21).Select(b => menu.clickButton[b]).ToArray();
			menu.shipList = Slots(22, 5);
			menu.upgradeSlot = Slots(76, 8);
			menu.upBoard.shipSelectList = Slots(84, 5);
			// Two slots of their own followed by buttons 89 to 91, five in all.
			menu.upBoard.upgradeIcon = new[] { Slot("UpgradeFrom", t), Slot("UpgradeTo", t) }.Concat(Slots(89, 3)).ToArray();
			// Six squad member slots on the team board; they start hidden.
			menu.community.playerList = Enumerable.Range(0, 6).Select(i => Slot("Squad" + i, menu.community.haveTeamBoard.transform)).ToArray();
			foreach (MF.ITEMSLOT s in menu.community.playerList) s.slotDisplay.SetActive(false);
			menu.upBoard.dockUsed = new bool[50];
			menu.upBoard.upgradeDrag = Inactive("UpgradeDrag", t).AddComponent<GUITexture>();
			menu.shop.elements = Range(113, 116).Select(b => menu.clickButton[b]).ToArray();
			ShopData(menu.shop);
			menu.mission.shipSelectList = Slots(117, 5);
			menu.mission.selectShip = Slots(122, 2);
			menu.mission.nationTab = new[] { 132, 133, 183, 184 }.Select(b => menu.clickButton[b]).ToArray();
			menu.r_researchBorad.researchShip = Slots(155, 1)[0];
			menu.r_researchBorad.dragShip = Slots(156, 5);
			menu.r_researchBorad.nationFlags = Range(163, 167).Select(b => menu.clickButton[b]).ToArray();
			menu.community.boardTexture = Button("CommunityTexture", menu.community.mainBoard);
			menu.community.boardTexture.gameObject.SetActive(false);

			menu.camTrans = Obj("CameraTarget", t).transform;
			GameObject cam = Obj("MainCamera", menu.camTrans, typeof(Camera));
			cam.tag = "MainCamera";
			menu.dockPos = new[] { Obj("DockStore", t).transform, Obj("DockShow", t).transform };
			// The tech tree: buttons 0 close, 1-7 nations; eight ship slots.
			menu.techTree = Inactive("TechTree", t);
			Wars_TechTree tree = menu.techTree.AddComponent<Wars_TechTree>();
			tree.slots = Enumerable.Range(0, 8).Select(i => Slot("TreeShip" + i, menu.techTree.transform)).ToArray();
			Fill(tree, menu.techTree.transform, new Dictionary<string, int> { ["clickButton"] = 8 });
			// The settings board: button 0 closes, 1-18 lower and raise the nine settings, 19-40 rebind the keys.
			menu.settingBoard = Inactive("SettingBoard", t).AddComponent<Wars_Settings>();
			Fill(menu.settingBoard, menu.settingBoard.transform, new Dictionary<string, int> { ["textUse"] = 31, ["clickButton"] = 41 });

			// Array sizes by field name, applied in every object filled with this dictionary, so
			// any array named title gets four entries. Fill resizes arrays of another length and
			// keeps their elements, while arrays not named here, such as clickButton, keep their
			// length.
			var sizes = new Dictionary<string, int>
			{
				["textUse"] = 237, ["nonLanguageBG"] = 27, ["bgTexture"] = 13, ["battleModeText"] = 3,
				["slotNumber"] = 20, ["bulletTypes"] = 6, ["advancedText"] = 3, ["upgradeCost"] = 3,
				["title"] = 4, ["disc"] = 4, ["price"] = 4,
			};
			// The texts and pictures of each panel are on the panel.
			Fill(mod, mod.mainPanel.transform, sizes);
			Fill(menu.wpInfo, menu.wpInfo.infoPanel.transform, sizes);
			Fill(menu.wpSelector, menu.wpSelector.wpSelectBox.transform, sizes);
			Fill(menu.upBoard, menu.upBoard.upgradeBoard.transform, sizes);
			Fill(menu.battleWaiting, menu.battleWaiting.mainPanel.transform, sizes);
			Fill(menu.repairPanel, menu.repairPanel.mainPanel.transform, sizes);
			Fill(menu.shop, menu.shop.mainPanel.transform, sizes);
			Fill(menu.mission, menu.mission.mainPanel.transform, sizes);
			Fill(menu.r_researchBorad, menu.r_researchBorad.mainBoard.transform, sizes);
			Fill(menu.community, menu.community.mainBoard, sizes);
			Fill(menu, t, sizes);
			// Built after the menu's Fill, since the chat board copies the menu's black screen and
			// message box fields.
			menu.chatBoard = ChatRoom(menu, t, news);
			// Gives the bar a 300 by 20 pixel inset.
			menu.modPanel.statusLevelBar.pixelInset = new Rect(0, 0, 300, 20);
			// Shown only when the code opens them.
			foreach (Component c in new Component[] { menu.blackScreen, menu.nonLanguageBG[26], menu.bgTexture[9], menu.bgTexture[12], menu.pBar })
				c.gameObject.SetActive(false);

			root.SetActive(true);
			shows.Add(() => MenuState(menu));
		}

		// A list entry drawn on its own texture.
		static MF.ITEMSLOT Slot(string name, Transform parent) => Slot(Obj(name, parent, typeof(GUITexture)));
		/// <summary>
		/// The slot's other fields are created by Fill under the display object.
		/// </summary>
		static MF.ITEMSLOT Slot(GameObject display)
		{
			var s = new MF.ITEMSLOT { slotDisplay = display };
			Fill(s, display.transform);
			return s;
		}

		// The chat board (Wars_ChatRoom), closed; its buttons 1 send, 2-4 channels, 5 close.
		static Wars_ChatRoom ChatRoom(MF menu, Transform parent, GameObject news)
		{
			// Stays inactive until every field is set at the end.
			GameObject go = Inactive("Chat", parent);
			Wars_ChatRoom chat = go.AddComponent<Wars_ChatRoom>();
			chat.outputer = menu;
			chat.chatBoard = Obj("ChatBoard", go.transform);
			chat.chatTextFieldObj = Obj("ChatTextField", chat.chatBoard.transform, typeof(GUITexture));
			chat.chatContentFieldObj = Obj("ChatContentField", chat.chatBoard.transform, typeof(GUITexture));
			chat.chatTextFieldObj.guiTexture.pixelInset = new Rect(-400, -300, 700, 50);
			chat.chatContentFieldObj.guiTexture.pixelInset = new Rect(-400, -250, 800, 300);
			chat.clickButton = Enumerable.Range(0, 6).Select(i => Button("clickButton" + i, chat.chatBoard.transform)).ToArray();
			// The three arrays are index-aligned: button 2 selects channel 0, button 3 channel 1
			// and button 4 channel 2.
			chat.buttonChannel = new[] { 0, 1, 2 };
			chat.buttonNumber = new[] { 2, 3, 4 };
			chat.buttonLan = new[] { 363, 364, 365 };
			chat.allColor = chat.nativeColor = chat.squadColor = chat.warningColor = chat.announceColor = chat.eventColor = Color.white;
			chat.allColorDark = chat.nativeColorDark = chat.squadColorDark = Color.gray;
			chat.settingBoard = menu.settingBoard;
			chat.techTree = menu.techTree;
			chat.patchNote = news;
			// messageBox and messBoxBg both point at the menu's one message box.
			chat.messageBox = menu.messBoxBg.gameObject;
			// The menu's message box and black screen also cover the chat board.
			chat.messBoxBg = menu.messBoxBg;
			chat.messText = menu.messText;
			chat.blackScreen = menu.blackScreen;
			chat.battleBoard = menu.battleWaiting.mainPanel;
			// Runs after the assignments, so it only adds the 13 texts and other still empty
			// fields.
			Fill(chat, chat.chatBoard.transform, new Dictionary<string, int> { ["textUse"] = 13 });
			go.SetActive(true);
			return chat;
		}

		// Money, gold and the owned docks with their ships.
		static IEnumerable<string> MenuState(MF menu)
		{
			// Reads the menu's own texts 0-2, so it shows whatever the menu last wrote there;
			// dockOwned is a static value.
			yield return "Player: " + menu.textUse[0].text + ", money " + menu.textUse[1].text + ", gold " + menu.textUse[2].text + ", docks " + Wars_SceneElements.dockOwned;
			MF.PLAYERDOCK[] docks = Wars_SceneElements.docks;
			// Only owned docks are listed; an owned dock without a ship shows empty.
			for (int i = 0; i < docks.Length; i++)
				if (docks[i].owned)
					yield return "Dock " + i + ": " + (docks[i].ship == null ? "empty"
						: docks[i].shipName + " (" + docks[i].data.shipData.objectName + ") Lv " + docks[i].level + (docks[i].ready ? "" : " not ready")
						+ ", guns " + docks[i].data.gunMounted.Count(g => g != null) + ", deck armour " + string.Join("/", docks[i].data.deckArmor));
			// -1 means no dock is selected; any other value indexes docks directly.
			int use = Wars_SceneElements.dockUse;
			if (use != -1)
				yield return "Selected: dock " + use + (docks[use].ship == null ? ", empty" : ", " + docks[use].shipName + " Lv " + docks[use].level);
		}
	}
}
