/*
 * Sets up the main menu: Awake loads bullet, gun and ship data from the resource paths, links each
 * gun to its bullet data, resets the shared docks, fills panels and localized labels, and then,
 * depending on dialogue.task, either asks the server for the menu data or rebuilds the docks from
 * what dialogue already holds. ApplyGunBuffer and ApplyArmorData apply one buffered change to a
 * docked ship, copy it into dialogue's buffers, and recalculate the ship's displacement. Both rely
 * on Awake having filled gunData and docks first.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class Wars_MenuFunction : Wars_SceneElements {
	
	public ITEMSLOT[] slot = new ITEMSLOT[8];
	public GameObject[] testSub;
	public int platform;
	
	public GUISkin menuGUI;
	private bool menuStart;

	public Transform camTrans;
	public Transform[] dockPos;
	
	public NationPanel nationPanel;
	public ShipModificationPanel modPanel;	
	public Texture[] slotNumber;
	public Texture[] bulletTypes;
	
	public WEAPON_INFO wpInfo;
	public ITEMSLOT[] wpSelect = new ITEMSLOT[8];
	public WEPAON_SELECTION wpSelector;
	public UPGRADE_BOARD upBoard;
	public GameObject headerSelect, headerSelectMod, headerSelectNew;
	public BattlePanel battleWaiting;
	public RepairElementSets repairPanel;
	
	public ITEMSLOT[] shipList = new ITEMSLOT[5];
	public ITEMSLOT[] upgradeSlot = new ITEMSLOT[8];
	private int shipListStart;
	private int shipListSlot;
	
	public string[] productName;
	public SHOPPANEL shop;
	public MISSIONPANEL mission;

	
	public GameObject battleModeBoard;
	public GUIText[] battleModeText;
	
	public Wars_MenuButtons pBar;
	public GUIText pText;
	
	public Wars_Settings settingBoard;
	public Wars_ChatRoom chatBoard;
	public Transform pulldownMenu;
	
	public GameObject techTree;
	public RESEARCH r_researchBorad;
	public REXP rEXP;
	
	public CommunityPanel community;
	
	public AudioSource bgm;
	
	//@@ Private Elements @@

	private Wars_ResourcePath paths;
	
	private string nameEntered = string.Empty;
	private int moneyN;
	private int moneyG;
	private int pTime;
	private PLAYERDOCK modifyDock;

	private Wars_GlobalGunData[] gunData;
	private Wars_ObjectData[] shipData;
	private Wars_BulletData[] bulletData;
	private Wars_MissionData missionData;
	
	private bool extraIcon;
	private bool naming;
	private bool changeScene;
	
	private GameObject rewardBoard;

	private Texture nullSlot;
	private bool allowRoomDisplay;
	
	/* Database */
	
	public List <Texture> shipIcon;
	public List <int> shipIconLoaded;
	
	public List <Texture> gunIcon;
	public List <int> gunIconLoaded;
	
	private int gunBufferCounter;
	private int armorBufferCounter;
	public List <GUNDATABUFFER> gunBuffer;
	public List <ARMORBUFFER> armorBuffer;
	

	// === Material Request: Repair ===
	Rect usernameField = new Rect(-180f, -75f, 360f, 58.54f);
	private float repairTimer = 0f;
	private bool loggedOut;
	
	// === Material Request: Shop ===
	private bool canPurchase;
	private Vector3 camPos = Vector3.zero;
	private float camDisValue = 1f;
	private int lastDock = -1;
	/// <summary>
	/// Viewport height at which the pulldown menu sits above the screen. Awake sets it to 1 plus
	/// the button's pixel offset divided by screen height, so an offset of -108 on a 1080-pixel
	/// screen gives 1.1.
	/// </summary>
	private float pulldownValue;
	
	// Cancel Request 
	private int cancelTimer;
	private bool menuDown;
	
	// Reconnect
	private int connectionStage;
	private int connectAttempted;
	private bool reconnect;
	
	// === Armor Timer ===
	public bool activeArmorTimer;
	private float addArmorTimer;
	
	// Goto Scene
	private string targetScene = string.Empty;

	// === Community ===
	private bool useCommunity;
	/// <summary>
	/// Set in Awake to 1 minus the board width divided by screen width. For example, a 480-pixel
	/// board on a 1920-pixel screen gives 0.75.
	/// </summary>
	private float communityMove;
	private bool loadChat;
	// === Json Data ===
	string json = string.Empty;
	string lastJson = string.Empty;
	float jsonTime = 10f;

	int nullDock = -1;
	
	// === Confirm sell selection ===
	string confirmSellShip = string.Empty;
	
	
	//@@ Interface Elements @@
	
	void Awake () {
		platform = 1;
		Screen.lockCursor = false;
		// The bar's unscaled pixel width is read here and only multiplied by scaleRatios further
		// down, after InitializationElements has run.
		modPanel.levelBarValue = modPanel.statusLevelBar.pixelInset.width;
		
		InitializationElements(true);

		nullSlot = Resources.Load("Interface/"+dialogue.language+"/Main_Menu/ShipList/btn_Empty/btn_Empty") as Texture;
		modPanel.levelBarValue *= scaleRatios;
		modPanel.statusLevelText.text = dialogue.sentence[108];
		
		
		modPanel.modText.text = dialogue.sentence[133];
		
		
		paths = GameObject.FindWithTag ("DataPath").GetComponent<Wars_ResourcePath> ();
		// Bullet data is loaded before gun data because the gun loop below links each gun to
		// bulletData entries by index.
		bulletData = new Wars_BulletData[paths.bulletData.Length];
		for (int i = 0; i < bulletData.Length; i++) {
			bulletData [i] = Resources.Load<Wars_BulletData> (paths.bulletData[i]);
		}
		
		gunData = new Wars_GlobalGunData[paths.gunData.Length];
		for (int i = 0; i < gunData.Length; i++) {
			try {
				gunData [i] = Resources.Load<Wars_GlobalGunData> (paths.gunData [i]);
				// The gun's ID is its index in paths.gunData. ApplyGunBuffer indexes gunData by
				// buffer.gunID and compares it with a mounted gun's gunData.gunID.
				gunData [i].gunID = i;
			} catch {
				Debug.Log (i);
				return;
			}
			// Only slots whose bulletUsed flag is true are linked. With bulletUsed {true, false}
			// and bulletDataID {3, …}, slot 0 gets bulletData[3] and slot 1 is left as it is.
			for (int bullet = 0; bullet < gunData [i].bulletUsed.Length; bullet++) {
				if (gunData [i].bulletUsed [bullet]) {
					gunData [i].bulletData [bullet] = bulletData [gunData [i].bulletDataID [bullet]];
				}
			}
		}
		
		shipData = new Wars_ObjectData[paths.shipData.Length];
		for (int i = 0; i < shipData.Length; i++) {
			shipData [i] = Resources.Load<Wars_ObjectData> (paths.shipData [i]);
			// Ship names come from dialogue.shipName at the same index, so that list must have at
			// least as many entries as paths.shipData.
			shipData[i].objectName = dialogue.shipName[i];
			shipData[i].objectNum = i;
		}
		
		missionData = Resources.Load("Logics/MissionData") as Wars_MissionData;
		
		shipIcon = new List<Texture>(0);
		shipIconLoaded = new List<int>(0);
		gunIcon = new List<Texture>(0);
		gunIconLoaded = new List<int>(0);
		gunBuffer = new List <GUNDATABUFFER>(0);
		armorBuffer = new List <ARMORBUFFER>(0);
		
		// Fifty docks are created, each with its own PLAYERDOCK, before any task branch writes
		// into them by index.
		docks = new PLAYERDOCK[50];
		// The dock state is shared by the menu's parts, so each menu starts it afresh.
		dockUse = -1;
		dockOwned = 0;
		for (int i = 0; i < docks.Length; i++) {
			docks[i] = new PLAYERDOCK();
		}
		
		modPanel.beltArmor = new int[3];
		modPanel.deckArmor = new int[3];
		
		wpInfo.bulletCount = new int[2];
		wpInfo.bulletType = new int[2];
		
		
		if(modPanel.lastPanel == null)
			modPanel.lastPanel = modPanel.statusPanel;
		
		blackScreen.color = new Color(0.5f, 0.5f, 0.5f, 0.33333334f);
		menuGUI.textField.fontSize = SetOnGUIResolution(35);
		usernameField = SetOnGUIResolution(messBoxBg.transform, usernameField);
		
		Resources.UnloadUnusedAssets();
		
		rEXP.nationREXP = new int[10];
		
		// In task 1 every ship entry in dialogue's playerShips and armorBuffer is marked -1. A
		// player with no progress gets the naming message box. Any other player sends
		// MenuDataRequest to the server with dialogue.number.
		if(dialogue.task == 1){
			for(int i = 0; i < dialogue.playerShips.Length; i++) {
				dialogue.playerShips[i].ship = -1;
				dialogue.armorBuffer[i].shipID = -1;
			}
			if(dialogue.playerProgress == 0){
				ShowMessageBox(22,2,true);
				naming = true;
			}else{
				networkView.RPC("MenuDataRequest", RPCMode.Server, dialogue.number);
			}
			
		}else if(dialogue.task == 2){
			
			// In task 2 the menu is rebuilt from the data dialogue already holds, without asking
			// the server.
			PlayerDataUpdate(dialogue.playerData.normalM, dialogue.playerData.goldM,
			dialogue.playerData.dockOwned, dialogue.playerData.playName, dialogue.playerData.pTime);
			
			
			// The loop bound is playerShips.Length, which also indexes docks and shipRecord.
			// Record fields are copied for every dock, but ship data only for docks whose ship is
			// not -1.
			for(int i = 0; i < dialogue.playerShips.Length; i++) {
				docks[i].buildDate = dialogue.shipRecord[i].buildDate;
				docks[i].shipSunk = dialogue.shipRecord[i].shipSunk;
				docks[i].win = dialogue.shipRecord[i].win;
				docks[i].serviceTime = dialogue.shipRecord[i].serviceTime;
				if(dialogue.playerShips[i].ship != -1)
					DockShipDataUpdate(i, dialogue.playerShips[i].ship, dialogue.playerShips[i].shipName,dialogue.playerShips[i].endRepair, dialogue.playerShips[i].repair, dialogue.playerShips[i].level, dialogue.playerShips[i].exp, dialogue.playerShips[i].displacement, dialogue.playerShips[i].camouflage);
			}

			// Armor is applied for every armorBuffer entry, and each entry's index is passed as
			// the dock number.
			for(int i = 0; i < dialogue.armorBuffer.Length; i++) {
					DockApplyArmorUpdate( i,dialogue.armorBuffer [i].shipID,
					                     dialogue.armorBuffer [i].deckArmorF, dialogue.armorBuffer [i].deckArmorM, dialogue.armorBuffer [i].deckArmorR,
					                     dialogue.armorBuffer [i].beltArmorF, dialogue.armorBuffer [i].beltArmorM, dialogue.armorBuffer [i].beltArmorR);
			}

			for(int i = 0; i < dialogue.gunBuffer.Count; i++) {
					DockGunDataUpdate(dialogue.gunBuffer[i].dock, dialogue.gunBuffer[i].shipID, dialogue.gunBuffer[i].sets, dialogue.gunBuffer[i].gunID,
				                  dialogue.gunBuffer[i].aType, dialogue.gunBuffer[i].aBullets, dialogue.gunBuffer[i].bType, dialogue.gunBuffer[i].bBullets);
			}
			
			rEXP.nationREXP = dialogue.rEXP.nationREXP;
			
			// With no open network connection, the reconnect flag is raised.
			if(Network.connections.Length == 0)
				reconnect = true;
			
			SquadDataUpdate(dialogue.squad.sqID, dialogue.squad.sqName,
				                 dialogue.squad.playerPos, dialogue.squad.sqNum);
			
			// playerReady is offset by one from the other squad arrays. Entry 0 is always passed
			// as not ready, and entry 2 reads playerReady[1].
			for(int i = 0 ; i < dialogue.squad.playerShipSQ.Length ; i++)
				SquadPlayerChange(i, dialogue.squad.playerNameSQ[i], dialogue.squad.playerShipSQ[i],
				                  (i != 0) ? dialogue.squad.playerReady[i - 1] : false);
		}
		
		// Every shop element is given the same texture location.
		for(int i = 0; i < shop.elements.Length; i++){
			shop.elements[i].path = shop.textureLocation;
		}
		
		battleModeText[0].text = dialogue.sentence[103];
		battleModeText[1].text = dialogue.sentence[104];
		battleModeText[2].text = dialogue.sentence[105];
		
		textUse[153].text = dialogue.sentence[159].Replace(@"\n", "\n");
		textUse[154].text = dialogue.sentence[223];
		textUse[156].text = dialogue.sentence[202];
		textUse[155].text = dialogue.sentence[203].Replace(@"\n", "\n");
		textUse[157].text = dialogue.sentence[204];
		textUse[158].text = dialogue.sentence[206];
		textUse[159].text = dialogue.sentence[207];
		textUse[160].text = dialogue.sentence[208];
		textUse[161].text = dialogue.sentence[209];
		textUse[162].text = dialogue.sentence[210];
		textUse[163].text = dialogue.sentence[211];
		textUse[164].text = dialogue.sentence[212];
		textUse[165].text = dialogue.sentence[213];
		textUse[166].text = dialogue.sentence[214];
		textUse[167].text = dialogue.sentence[215];
		textUse[168].text = dialogue.sentence[216];
		textUse[169].text = dialogue.sentence[217];
		textUse[170].text = dialogue.sentence[218];
		textUse[171].text = dialogue.sentence[219];
		textUse[172].text = dialogue.sentence[220];
		textUse[173].text = dialogue.sentence[221];
		textUse[174].text = dialogue.sentence[222];
		textUse[175].text = dialogue.sentence[224];
		textUse[176].text = dialogue.sentence[250];
		
		textUse[177].text = dialogue.sentence[261];
		textUse[178].text = dialogue.sentence[262];
		textUse[179].text = dialogue.sentence[263];
		textUse[180].text = dialogue.sentence[264];
		textUse[181].text = dialogue.sentence[265];
		textUse[182].text = dialogue.sentence[266];
		textUse[183].text = dialogue.sentence[267];
		textUse[184].text = dialogue.sentence[268];
		textUse[185].text = dialogue.sentence[269];

		textUse[186].text = dialogue.sentence[294];
		textUse[187].text = dialogue.sentence[295];
		textUse[188].text = dialogue.sentence[296];
		textUse[189].text = dialogue.sentence[297];

		textUse[232].text = dialogue.sentence[175];
		textUse[233].text = dialogue.sentence[251];

		
		textUse[191].text = dialogue.sentence[302];
		textUse[192].text = dialogue.sentence[303];
		textUse[193].text = dialogue.sentence[304];
		textUse[194].text = dialogue.sentence[305];
		textUse[195].text = dialogue.sentence[306];
		
		textUse[212].text = dialogue.sentence[309];
		textUse[213].text = dialogue.sentence[310];
		textUse[214].text = dialogue.sentence[311];
		textUse[215].text = dialogue.sentence[312];
		
		// The squad name is appended after a colon only when it is not empty; otherwise the label
		// is the bare sentence.
		textUse[229].text = (dialogue.squad.sqName != string.Empty)
			? dialogue.sentence[307] + " : " + dialogue.squad.sqName : dialogue.sentence[307];
		
		textUse[234].text = dialogue.sentence[374];
		
		textUse[235].text = dialogue.sentence[377];
		textUse[236].text = dialogue.sentence[378];
		
		/* Vaccum Event */

		if(PlayerPrefs.GetInt("guam?") == 0 &&
				System.DateTime.UtcNow.AddHours(-7).Year <= 2014 &&
				System.DateTime.UtcNow.AddHours(-7).Month < 12){
			
			// The PlayerPrefs flag is set before the panel is activated, so this panel is shown at
			// most once per device. The same holds for the branch below.
			PlayerPrefs.SetInt("guam?", 1);
			nonLanguageBG[26].gameObject.SetActive(true);
		}else if(PlayerPrefs.GetInt("guam?") == 0 &&
		    System.DateTime.UtcNow.AddHours(-7).Year == 2014 &&
		    System.DateTime.UtcNow.AddHours(-7).Month == 12 &&
		    System.DateTime.UtcNow.AddHours(-7).Day < 2){
			PlayerPrefs.SetInt("guam?", 1);
			nonLanguageBG[26].gameObject.SetActive(true);
		}
		
		r_researchBorad.f_barWidth = r_researchBorad.t_bar.pixelInset.width;
		
		// === Mission Panel ===
		mission.dragText.text = dialogue.sentence[83];
		
		// Both mission selections start at -1.
		mission.selected = new int[2];
		mission.selected[0] = -1;
		mission.selected[1] = -1;
		
		textUse[85].gameObject.SetActive(false);
		
		nonLanguageBG[18].pixelInset = new Rect(Screen.width / 2f * -1f, Screen.height / 2f * -1f, Screen.width * 0.395f, Screen.height * 0.15f);
		
		if(dialogue.showNews){
			dialogue.showNews = false;
		}
		
		// The pulldown menu is positioned at its hidden height first and only then deactivated.
		pulldownValue = 1.0f + Mathf.Abs(clickButton[142].guiTexture.pixelInset.y) / Screen.height;
		pulldownMenu.position = new Vector3(pulldownMenu.position.x, pulldownValue, pulldownMenu.position.z);
		
		pulldownMenu.gameObject.SetActive(false);
		
		// On a Korean system, three buttons get "_k" appended before reloading. Buttons 70 and 164
		// change their GameObject name and button 133 changes its path. Each texture is unloaded
		// before the rename and loaded again afterwards with the current language.
		if(Application.systemLanguage == SystemLanguage.Korean){
			clickButton[70].UnloadTexture();
			clickButton[70].gameObject.name += "_k";
			clickButton[70].LoadTexture(dialogue.language);
			
			clickButton[133].UnloadTexture();
			clickButton[133].path += "_k";
			clickButton[133].LoadTexture(dialogue.language);
			
			clickButton[164].UnloadTexture();
			clickButton[164].gameObject.name += "_k";
			clickButton[164].LoadTexture(dialogue.language);
						
			
		}

		
		communityMove = 1.0f - community.boardTexture.guiTexture.pixelInset.width / Screen.width;

	}
	
	/// <summary>
	/// Returns false, and changes nothing, when the dock is empty or holds a different ship than
	/// the buffer names. Otherwise it mounts, replaces, clears or re-arms the gun at buffer.sets
	/// and returns true.
	/// </summary>
	bool ApplyGunBuffer (GUNDATABUFFER buffer) {
		if(docks[buffer.dock].ship == null)
			return false;
		
		if(docks[buffer.dock].shipID != buffer.shipID)
			return false;
		
		Wars_ShipLocalValue data = docks[buffer.dock].data;
		
		// The buffer is copied into dialogue before the gunID checks, so a cleared mount is
		// recorded there as well.
		ApplyScenePassGunBuffer(buffer);
		
		Wars_LocalGunData target;
		
		// A gunID of -1 means the mount is cleared. The slot is nulled before the old object is
		// destroyed, and displacement is recalculated without the gun.
		if(buffer.gunID == -1){
			target = data.gunMounted[buffer.sets];
			data.gunMounted[buffer.sets] = null;

			if(target != null)
				Destroy(target.gameObject);

			Resources.UnloadUnusedAssets();
			docks[buffer.dock].data.displacement = CalculateDisplacement(buffer.dock);
			return true;
		}
		
		// A new gun object is built only when the slot is empty or holds a different gun. If the
		// same gun is already mounted, only its ammunition below changes.
		if(data.gunMounted[buffer.sets] == null || data.gunMounted[buffer.sets].gunData.gunID != buffer.gunID){
			GameObject gun = new GameObject(gunData[buffer.gunID].gunName);
			target = gun.AddComponent<Wars_LocalGunData>();
			// The loaded gun body applies its data to the new object's transform, which is what
			// fills target.data.
			GameObject gunBody = Instantiate(Resources.Load(gunData[buffer.gunID].objectPath), target.transform.position, target.transform.rotation) as GameObject;
			gunBody.GetComponent<Wars_ApplyData>().ApplyGunData(target.transform);

			// The gun is parented under the set's mount point, placed at the origin and turned to
			// the set's default yaw.
			target.transform.parent = data.gunPos[buffer.sets];
			target.transform.localPosition = Vector3.zero;
			target.transform.localEulerAngles = new Vector3(0f, data.shipData.gunSets[buffer.sets].defaultAngle, 0f);
			target.gunData = gunData[buffer.gunID];
			
			// The previous gun is destroyed only after its replacement exists, so the slot never
			// points at a destroyed object.
			if(data.gunMounted[buffer.sets] != null){
				Destroy(data.gunMounted[buffer.sets].gameObject);
				Resources.UnloadUnusedAssets();
			}
			
			// The gun's ear part is removed when the ship's gun set has no ear.
			if(target.data.gunEar != null && !data.shipData.gunSets[buffer.sets].hasEar)
				Destroy(target.data.gunEar.gameObject);			
		}
		else
			target = data.gunMounted[buffer.sets];
		
		// Index 0 holds the first bullet type and count from the buffer, and index 1 the second.
		target.bulletType[0] = buffer.aType;
		target.bulletType[1] = buffer.bType;
		target.bullets[0] = buffer.aBullets;
		target.bullets[1] = buffer.bBullets;
			
		data.gunMounted[buffer.sets] = target;
		// Displacement is recomputed after every mount change, because it depends on the guns
		// fitted.
		docks[buffer.dock].data.displacement = CalculateDisplacement(buffer.dock);
		
		return true;
	}
	
	
	/// <summary>
	/// Replaces the dialogue entry with the same dock and sets, or appends one if there is none. An
	/// existing entry for dock 2, set 1 is overwritten in place rather than duplicated.
	/// </summary>
	void ApplyScenePassGunBuffer (GUNDATABUFFER buffer) {
		bool applied = false;
		
		for(int gun = 0 ; gun < dialogue.gunBuffer.Count ; gun++) {
			if(dialogue.gunBuffer[gun].dock == buffer.dock){
					if(dialogue.gunBuffer[gun].sets == buffer.sets){
						dialogue.gunBuffer[gun] = buffer;
						applied = true;
						break;
					}
			}
		}

		if(!applied)
			dialogue.gunBuffer.Add(buffer);
	}
	
	
	
	/// <summary>
	/// Uses the same dock and ship checks as ApplyGunBuffer. If both the dock and the buffer have
	/// shipID -1, it returns true without writing anything.
	/// </summary>
	bool ApplyArmorData (ARMORBUFFER buffer) {
		if(docks[buffer.dock].ship == null)
			return false;
		
		if(docks[buffer.dock].shipID != buffer.shipID)
			return false;
		
		if(docks[buffer.dock].shipID == -1)
			return true;
		
		// The front, middle and rear values go to indices 0, 1 and 2 of each armor array.
		docks[buffer.dock].data.deckArmor[0] = buffer.deckArmorF;
		docks[buffer.dock].data.deckArmor[1] = buffer.deckArmorM;
		docks[buffer.dock].data.deckArmor[2] = buffer.deckArmorR;
		docks[buffer.dock].data.beltArmor[0] = buffer.beltArmorF;
		docks[buffer.dock].data.beltArmor[1] = buffer.beltArmorM;
		docks[buffer.dock].data.beltArmor[2] = buffer.beltArmorR;
		
		// dialogue.armorBuffer is indexed by dock number, so it keeps one armor record per dock.
		dialogue.armorBuffer[buffer.dock] = buffer;
		docks[buffer.dock].data.displacement = CalculateDisplacement(buffer.dock);
		
		return true;
	}
	
	
	/// <summary>
	/// The text-field font size is recomputed from the same base of 35 that Awake uses, so it keeps
	/// up with the new resolution.
	/// </summary>
	protected override void ScreenSizeChanged () {
		menuGUI.textField.fontSize = SetOnGUIResolution(35);
	}

	

}
