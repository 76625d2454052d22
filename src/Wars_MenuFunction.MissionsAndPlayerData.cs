/*
 * Handles the fleet menu's server-driven state: shop purchase checks, the mission board and its
 * ship picker, and RPCs that push player and dock data into the shared `docks` array and the
 * `dialogue` mirror. `DockShipDataUpdate` builds each dock's ship object, counts its gun sets and
 * registers its icon in the parallel `shipIcon`/`shipIconLoaded` lists. `MissionListPlayShip`
 * later looks up icons through `shipIconLoaded.IndexOf`, so it depends on that registration having
 * happened first. Remaining premium and repair times arrive as server timestamps and are turned
 * into seconds left, measured from `dialogue.epochStart`. `messageBuffer` entries are dropped or
 * cleared as matching replies arrive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class Wars_MenuFunction : Wars_SceneElements {

	/// <summary>
	/// Checks one shop click. At `shopLevel` 0, clicks 0 to 3 open pages 1, 2, 3 and 5. At levels 1
	/// to 7, click -1 goes back to page 0. Any other click is checked against the price array for
	/// that level (gold for levels 2, 3, 4 and 7, `moneyN` for 5 and 6) and then gets either
	/// confirmation message 129 with the item title or message 127 with `naming` set. A failed
	/// check shows a message and returns early.
	/// </summary>
	private void ShipClickFunction(int click){
		// Set when any owned dock slot below `dockOwned` has no ship. With `dockOwned` at 0 the
		// loops never run, so `empty` stays false and message 50 is shown.
		bool empty = false;
		
		shop.shopClick = click;
		
		if(shop.shopLevel == 0){
			if(click == 0)
				DisplayShopElements(1);
			else if(click == 1)
				DisplayShopElements(2);
			else if(click == 2)
				DisplayShopElements(3);
			else if(click == 3)
				DisplayShopElements(5);
		}
		else if(shop.shopLevel >= 1 && shop.shopLevel <= 7){
			if(click == -1)
				DisplayShopElements(0);
			else if(shop.shopLevel == 1){
				// `PlayerPrefs.GetString` returns an empty string for a missing key, so message
				// 374 replaces the confirmation only when a stored value exists.
				if(PlayerPrefs.GetString("jsonCode") != string.Empty )
					ShowMessageBox(374, 3, true);
				else
					ShowMessageBox(129, 3, true, shop.title[click].text.Replace("\n", string.Empty));
			}
			else if(shop.shopLevel == 2){
				if(moneyG < shop.boostCheck[click]){
					ShowMessageBox(125,2,true);
					return;
				}
				else
					ShowMessageBox(129, 3, true, shop.title[click].text.Replace("\n", string.Empty));
			}
			else if(shop.shopLevel == 3){
				if(moneyG < shop.itemCheck[click]){
					ShowMessageBox(125,2,true);
					return;
				}
				else{
					if(click == 0){
						// Click 0 is limited by dock count rather than by a free dock. With 49
						// docks it goes on to confirmation; with 50 it stops at message 126.
						if(dockOwned > 49){
							ShowMessageBox(126, 2, true);
							return;
						}
						else
							ShowMessageBox(129, 3, true, shop.title[click].text.Replace("\n", string.Empty));
					}
					else{
						for(int i = 0; i < dockOwned; i++){
							if(docks[i].ship == null){
								empty = true;
							}
						}
						if(!empty){
							ShowMessageBox(50,2,true);
							return;
						}
						else{
							ShowMessageBox(127, 3, true);
							// This path only shows message 127 and sets `naming`; nothing is
							// bought or spent inside this method.
							naming = true;
						}
					}
				}
			}
			else if(shop.shopLevel == 4){
				if(moneyG < shop.item2Check[click]){
					ShowMessageBox(125,2,true);
					return;
				}
				else{
					if(click == 2 || click == 3){
						// Clicks 2 and 3 add 1,000,000 or 2,500,000 to `moneyN`, and the result
						// may not pass 999,999,999. For example, 998,000,000 plus 2,500,000 gives
						// 1,000,500,000, so message 238 is shown instead.
						if(moneyN + ( click == 2 ? 1000000 : 2500000) > 999999999){
							ShowMessageBox(238, 2, true);
							return;
						}
						else
							ShowMessageBox(129, 3, true, shop.title[click].text.Replace("\n", string.Empty));
					}
					else{
						for(int i = 0; i < dockOwned; i++){
							if(docks[i].ship == null){
								empty = true;
							}
						}
						if(!empty){
							ShowMessageBox(50,2,true);
							return;
						}
						else{
							ShowMessageBox(127, 3, true);
							naming = true;
						}
					}
				}
			}
			else if(shop.shopLevel == 5){
				// Levels 5 and 6 are priced in `moneyN`, so a shortfall shows message 26 rather
				// than 125.
				if(moneyN < shop.sItemCheck[click]){
					ShowMessageBox(26,2,true);
					return;
				}
				else{
					if(click == 0){
						if(dockOwned > 49){
							ShowMessageBox(126, 2, true);
							return;
						}
						else
							ShowMessageBox(129, 3, true, shop.title[click].text.Replace("\n", string.Empty));
					}
					else{
						for(int i = 0; i < dockOwned; i++){
							if(docks[i].ship == null){
								empty = true;
							}
						}
						if(!empty){
							ShowMessageBox(50,2,true);
							return;
						}
						else{
							ShowMessageBox(127, 3, true);
							naming = true;
						}
					}
				}
			}
			else if(shop.shopLevel == 6){
				if(moneyN < shop.sItem2Check[click]){
					ShowMessageBox(26,2,true);
					return;
				}
				else{
					for(int i = 0; i < dockOwned; i++){
						if(docks[i].ship == null){
							empty = true;
						}
					}
					if(!empty){
						ShowMessageBox(50,2,true);
						return;
					}
					else{
						ShowMessageBox(127, 3, true);
						naming = true;
					}
				}
			}
			else if(shop.shopLevel == 7){
				if(moneyG < shop.item3Check[click]){
					ShowMessageBox(125, 2, true);
					return;
				}
				else{
					for(int i = 0; i < dockOwned; i++){
						if(docks[i].ship == null){
							empty = true;
						}
					}
					if(!empty){
						ShowMessageBox(50,2,true);
						return;
					}
					else{
						ShowMessageBox(127, 3, true);
						naming = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Greys out and disables the battle button when the current dock is not `ready`, and restores
	/// it when it is. Color is changed only when `disabled` disagrees with `ready`, so repeated
	/// calls leave the button untouched.
	/// </summary>
	private void CheckBattleButton(){
		
		if(!battleWaiting.battleButton.gameObject.activeSelf)
			battleWaiting.battleButton.gameObject.SetActive(true);
		
		if(!docks[dockUse].ready && !battleWaiting.battleButton.disabled){
			battleWaiting.battleButton.guiTexture.color = new Color(0.25f, 0.25f, 0.25f, 0.4f);
			battleWaiting.battleButton.disabled = true;
		}
		else if(docks[dockUse].ready && battleWaiting.battleButton.disabled){
			battleWaiting.battleButton.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			battleWaiting.battleButton.disabled = false;
		}
	}
	
	
	/// <summary>
	/// Fills the mission board for mission `missNum` of `nation`. It closes the upgrade, mod and
	/// weapon panels, shows the board over `blackScreen`, and sets the flagship and escort slots.
	/// Icons are loaded only when a slot's ship class changes. It then sets the displacement
	/// limits, map, briefing and win/lose text, and finally refreshes the picker list.
	/// </summary>
	private void DisplayMissionBoard(int nation, int missNum, string flagPlayer, string flagName, int flagClass, int flagLevel, string escortPlayer, string escortName, int escortClass, int escortLevel, int cDisplacement){
		ClearTopMessage();
		
		if(upBoard.upgradeBoard.activeSelf)
			upBoard.upgradeBoard.SetActive(false);
		if(modPanel.mainPanel.activeSelf)
			modPanel.mainPanel.SetActive(false);
		if(wpSelector.wpSelectBox.activeSelf)
			wpSelector.wpSelectBox.SetActive(false);
		if(wpInfo.infoPanel.activeSelf)
			wpInfo.infoPanel.SetActive(false);
		
		// Places the nation tab one unit past the main panel's world z, keeping the tab's own
		// world x and y.
		mission.nationTab[nation].transform.localPosition = new Vector3( mission.nationTab[nation].transform.position.x, mission.nationTab[nation].transform.position.y, mission.mainPanel.transform.position.z + 1);
		
		
		if(!mission.mainPanel.activeSelf){
			mission.mainPanel.SetActive(true);
			blackScreen.gameObject.SetActive(true);
		}
		
		// Keeps the dimming screen 1.5 units in front of the panel in z.
		blackScreen.transform.position = new Vector3(blackScreen.transform.position.x, blackScreen.transform.position.y, mission.mainPanel.transform.position.z - 1.5f);
		
		// `&&` binds tighter than `||`, so this reads: slot has an icon AND (class cleared to -1
		// OR class differs from the stored `number`). The test needs the old `number`, which is
		// why `number` is only overwritten further down.
		if(mission.selectShip[0].iconUse >= 0 && flagClass == -1 || mission.selectShip[0].iconUse >= 0 && mission.selectShip[0].number != flagClass)
			UnloadUnusedShipIcon(mission.selectShip[0].iconUse);
		if(mission.selectShip[1].iconUse >= 0 && escortClass == -1 || mission.selectShip[1].iconUse >= 0 && mission.selectShip[1].number != escortClass)
			UnloadUnusedShipIcon(mission.selectShip[1].iconUse);
		
		int iconIndex = -1;
		if(flagClass >= 0){
			// When the class is unchanged, the loaded texture is kept and only the text and color
			// are refreshed.
			if(mission.selectShip[0].number != flagClass){
				iconIndex = LoadShipIconWithIndex(flagClass);
				mission.selectShip[0].slotDisplay.guiTexture.texture = shipIcon[iconIndex];
				mission.selectShip[0].iconUse = iconIndex;
			}
			
			mission.selectShip[0].slotName.text = flagPlayer;
			mission.selectShip[0].slotLevel.text = "Lv " + flagLevel;
			mission.selectShip[0].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			mission.flagShip.text = dialogue.sentence[81] + "  " + flagName;
		}
		else{
			mission.flagShip.text = dialogue.sentence[81];
			mission.selectShip[0].slotName.text = string.Empty;
			mission.selectShip[0].slotLevel.text = string.Empty;
			mission.selectShip[0].slotDisplay.guiTexture.texture = nullSlot;
			mission.selectShip[0].slotDisplay.guiTexture.color = new Color(0.3529412f, 0.3529412f, 0.3529412f, 0.19607843f);
		}
		if(escortClass >= 0){
			if(mission.selectShip[1].number != escortClass){
				iconIndex = LoadShipIconWithIndex(escortClass);
				mission.selectShip[1].slotDisplay.guiTexture.texture = shipIcon[iconIndex];
				mission.selectShip[1].iconUse = iconIndex;
			}
			
			mission.selectShip[1].slotName.text = escortPlayer;
			mission.selectShip[1].slotLevel.text = "Lv " + escortLevel;
			mission.selectShip[1].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			mission.escortShip.text = dialogue.sentence[82] + "  " + escortName;
		}
		else{
			mission.escortShip.text = dialogue.sentence[82];
			mission.selectShip[1].slotName.text = string.Empty;
			mission.selectShip[1].slotLevel.text = string.Empty;
			mission.selectShip[1].slotDisplay.guiTexture.texture = nullSlot;
			mission.selectShip[1].slotDisplay.guiTexture.color = new Color(0.3529412f, 0.3529412f, 0.3529412f, 0.19607843f);
		}
		
		// The title names the mission given to this call, like the rest of the board.
		mission.title.text = dialogue.sentence[missionData.nationMission[nation].missions[missNum].missionName];
		// Stored after the unload and load checks so the next call compares against these classes.
		mission.selectShip[0].number = flagClass;
		mission.selectShip[1].number = escortClass;
		mission.currentDis = cDisplacement;
		mission.nation = nation;
		
		mission.maxDis = missionData.nationMission[nation].missions[missNum].maxTonAllow;
		mission.maxTon.text = dialogue.sentence[84] + mission.maxDis;
		mission.cTon.text = dialogue.sentence[85] + mission.currentDis;
		
		mission.map.path = missionData.nationMission[nation].missions[missNum].mapTexturePath;
		mission.map.LoadTexture(dialogue.language);
		
		
		// The sentence text holds a literal backslash-n, which is turned into a real line break
		// before language conversion.
		mission.briefing.text = dialogue.StringToLanguage (dialogue.sentence[missionData.nationMission[nation].missions[missNum].discription].Replace("\\n", "\n"));
		// The sunk-all line is appended only when the mission's first stage has `sunkAll` set.
		mission.winLose.text = dialogue.sentence[116] + " : " + GetTimeFormTimeStamp(missionData.nationMission[nation].missions[missNum].missionTime) + "\n" + dialogue.sentence[119] + ( missionData.nationMission[nation].missions[missNum].stages[0].sunkAll ? ("\n" + dialogue.sentence[117] ) : string.Empty) ;
		
		MissionListPlayShip(mission.listStart);
	}
	
	/// <summary>
	/// Fills `shipSelectList` from `docks`, starting at dock `startWith`, and stops at whichever
	/// runs out first. With 6 slots, start 10 and 14 docks, slots 0 to 3 show docks 10 to 13 and
	/// slots 4 and 5 are left as they were. An owned dock with a ship is selectable or dimmed; an
	/// owned empty dock gets the null slot; an unowned dock's slot is hidden.
	/// </summary>
	private void MissionListPlayShip(int startWith){
		
		for(int i = 0; i < mission.shipSelectList.Length && i + startWith < docks.Length; i++){
			if(docks[i + startWith].owned){
				
				if(!mission.shipSelectList[i].slotDisplay.activeSelf)
					mission.shipSelectList[i].slotDisplay.SetActive(true);
				if(docks[i + startWith].ship != null){
					// Requires the ship's icon to be registered by `DockShipDataUpdate`; otherwise
					// `IndexOf` gives -1 and the lookup throws.
					mission.shipSelectList[i].slotDisplay.guiTexture.texture = shipIcon[shipIconLoaded.IndexOf(docks[i + startWith].shipID)];
					mission.shipSelectList[i].slotName.text = docks[i+ startWith].shipName;
					mission.shipSelectList[i].slotLevel.text = "Lv " + docks[i + startWith].level;
					mission.shipSelectList[i].number = i + startWith;
					
					bool confirm = false;
					int allowIndex;
					
					// Reads the mission from `mission.nation` and `mission.missNum`, not from the
					// arguments of `DisplayMissionBoard`.
					for(allowIndex = 0; allowIndex < missionData.nationMission[mission.nation].missions[mission.missNum].nationAllow.Length; allowIndex++){
						if(shipData[docks[i + startWith].shipID].shipData[0].nation == missionData.nationMission[mission.nation].missions[mission.missNum].nationAllow[allowIndex]){
							confirm = true;
							break;
						}
					}
					
					bool tonCheck = false;
					
					// A ship is selectable only if its nation is allowed, its displacement fits in
					// what is left, and it is not already in either mission slot. With `maxDis`
					// 30000 and `currentDis` 20000, a 12000 ship gives 32000 and is dimmed.
					if(confirm && docks[i + startWith].displacement + mission.currentDis <= mission.maxDis && i + startWith != mission.selected[0] && i + startWith != mission.selected[1]){
						tonCheck = true;
					}
					if(tonCheck){
						mission.shipSelectList[i].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						mission.shipSelectList[i].slotName.color = Color.white;
						mission.shipSelectList[i].slotLevel.color = Color.red;
						// In this list `iconUse` is a selectable flag (1, or -1 when dimmed), not
						// a texture index as in `selectShip`. `number` holds the dock index, or -1
						// when the slot cannot be picked.
						mission.shipSelectList[i].iconUse = 1;
					}
					else{
						mission.shipSelectList[i].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);
						mission.shipSelectList[i].slotName.color = new Color(0.1f, 0.1f, 0.1f, 1);
						mission.shipSelectList[i].slotLevel.color = new Color(0.1f, 0.1f, 0.1f, 1);
						mission.shipSelectList[i].number = -1;
						mission.shipSelectList[i].iconUse = -1;
					}
					
				}
				else{
					mission.shipSelectList[i].SetNullSlot(false);
					mission.shipSelectList[i].slotDisplay.guiTexture.texture = nullSlot;
					mission.shipSelectList[i].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);
					mission.shipSelectList[i].number = -1;
				}
			}
			else{
				mission.shipSelectList[i].SetNullSlot(false);
				mission.shipSelectList[i].slotDisplay.SetActive(false);
			}
		}
	}
	
	//utils
	private string GetTimeFormTimeStamp(int timestamp){
		// Builds "d h m s" text and leaves out any zero part. The plural suffix (sentence 279) is
		// added only in EN and only for values above 1. For example, 90061 seconds gives 1 day, 1
		// hour, 1 minute and 1 second, and 86400 gives 1 day alone.
		int time = timestamp;
		// An input of zero, or a negative one, gives an empty string, because no part passes its
		// greater-than-zero test.
		return ( time / 86400 > 0 ? ( (time/86400) + dialogue.sentence[41] + ( (time / 86400) <= 1 ? "  " : ( dialogue.language == "EN" ? dialogue.sentence[279] : "  ") ) ) : string.Empty) +
			((time % 86400) / 3600 > 0 ? (((time % 86400) / 3600)  + dialogue.sentence[42] + ( ((time % 86400)/3600) <= 1 ? "  " : ( dialogue.language == "EN" ? dialogue.sentence[279] : "  ")  ) ) : string.Empty ) + 
			((time % 3600) / 60 > 0 ? (((time % 3600) / 60)  + dialogue.sentence[43] + ( ((time % 3600)/ 60) <= 1 ? "  " : ( dialogue.language == "EN" ? dialogue.sentence[279] : "  ") )) : string.Empty) 
			+ (( time % 60 > 0 ) ? ((time % 60) + dialogue.sentence[44] + ( (time % 60) <= 1 ? "  " : ( dialogue.language == "EN" ? dialogue.sentence[279] : "  ") )) : string.Empty);
	}
	
	//RPC elements
	[RPC]
	void PlayerDataUpdate(int normalM, int goldM, int dockOwned, string playName, int pTime){
		
		moneyN = normalM;
		moneyG = goldM;
		if(pTime != 0){
			// `pTime` is an end time in seconds since `dialogue.epochStart`; it becomes seconds
			// remaining, minus a 2-second margin. With end 1,000,100 and now 1,000,000 the result
			// is 98. A negative result is clamped to 0 and the ad is shown.
			double timeFromReference = (DateTime.UtcNow - dialogue.epochStart).TotalSeconds;
			this.pTime = pTime - (int)timeFromReference - 2;
			if(this.pTime < 0 ){
				this.pTime = 0;
				AdMobManager.instance.show();
			}
			
			if(this.pTime > 0){
				AdMobManager.instance.hide();
				pBar.gameObject.SetActive(true);
				pBar.LoadTexture(dialogue.language);
				
				pText.text = GetTimeFormTimeStamp(this.pTime);
			}
		}
		else{
			this.pTime = 0;
			AdMobManager.instance.show();
		}
		
		// When no premium time is left but the bar is still visible, its texture is detached from
		// both the texture and `normal` before `Resources.UnloadAsset`, and the bar is hidden.
		if(this.pTime == 0 && pBar.gameObject.activeSelf){
			Texture temp = pBar.guiTexture.texture;
			pBar.guiTexture.texture = null;
			pBar.normal = null;
			Resources.UnloadAsset(temp);
				
			pBar.gameObject.SetActive(false);
			AdMobManager.instance.show();
		}
		
		textUse[0].text = playName;
		textUse[1].text = moneyN.ToString();
		textUse[2].text = moneyG.ToString();
		
		// The `dockOwned` parameter hides the static field, hence the qualified name. Docks below
		// the new count are marked owned, but none are unmarked when the count drops.
		if(Wars_SceneElements.dockOwned != dockOwned){
			for(int i = 0; i < docks.Length; i++){
				if(i < dockOwned){
					docks[i].owned = true;
				}
			}
			
			Wars_SceneElements.dockOwned = dockOwned;
			ListPlayerShip(shipListStart);
		}
		
		// Removes only the first buffered message 22 found.
		for(int i = 0; i < messageBuffer.Count ; i++){
			if(messageBuffer[i].message == 22){
				messageBuffer.Remove(messageBuffer[i]);
				break;
			}
		}
		if(messageBuffer.Count > 0){
			if(messageBuffer[0].message == 20)
				ClearTopMessage();
			
			// `Count` is checked again because the previous `ClearTopMessage` call may have
			// changed the buffer.
			if(messageBuffer.Count > 0 && messageBuffer[0].message == 128){
				ClearTopMessage();
			}
		}
		
		dialogue.playerName = playName;
		
		dialogue.playerData.playName = playName;
		
		dialogue.playerData.dockOwned = dockOwned;
		dialogue.playerData.goldM = goldM;
		dialogue.playerData.normalM = normalM;
		// The mirror keeps the raw server timestamp, not the remaining seconds held in
		// `this.pTime`.
		dialogue.playerData.pTime = pTime;
		
		// `loadChat` is set even when `AlwaysChat` is off, so the join is tried at most once per
		// flag reset.
		if(!loadChat){
			if(PlayerPrefs.GetInt("AlwaysChat") == 1)
				networkView.RPC("PlayerJoinChatRoom", RPCMode.Server, chatBoard.native, dialogue.number);
			
			loadChat = true;
		}
		
		dialogue.task = 2;
	}
	
	[RPC]
	void DockShipDataUpdate(int dock, int ship, string shipName, int repairTime, bool repair, int level, int exp,int displacement, int camouflage){
		
		// The same ship ID keeps its existing object; only removal (-1) or a different ID destroys
		// it.
		if(ship == -1 || ( docks[dock].ship != null && docks[dock].shipID != ship)){
			GameObject oldShip = docks[dock].ship;
			// The field is cleared before `Destroy`, which Unity defers to the end of the frame,
			// so the null check below rebuilds the object for the new ship.
			docks[dock].ship = null;
			Destroy(oldShip);
			docks[dock].shipID = -1;
			docks[dock].icon = -1;
			UnloadUnusedShipIcon();
		}
		
		dialogue.playerShips[dock].ship = ship;
		dialogue.playerShips[dock].level = level;
		dialogue.playerShips[dock].endRepair = repairTime;
		dialogue.playerShips[dock].repair = repair;
		dialogue.playerShips[dock].shipName = shipName;
		dialogue.playerShips[dock].displacement = displacement;
		dialogue.playerShips[dock].exp = exp;
		dialogue.playerShips[dock].camouflage = camouflage;
		
		if(ship == -1){
			
			docks[dock].repairTime = 0;
			
			ClearShipScenePassData(dock);
			if(messageBuffer.Count > 0 && messageBuffer[0].message != 130)
				ClearTopMessage();
			ListPlayerShip(shipListStart);
			if(dock == dockUse)
				battleWaiting.battleButton.gameObject.SetActive(false);
			return;
		}
		
		// Built only when missing: an empty object with `Wars_ShipLocalValue`, a transform prefab
		// that applies data to it, and a model prefab parented at zero offset, rotation and unit
		// scale.
		if(docks[dock].ship == null){
			docks[dock].ship = new GameObject(shipData[ship].objectName);
			docks[dock].ship.transform.position = dockPos[0].position;
			
			Wars_ShipLocalValue shipRoute = docks[dock].ship.AddComponent<Wars_ShipLocalValue>();
			shipRoute.ApplyLocalValue(shipData[ship], 0, 0);
			
			GameObject trans = Instantiate(Resources.Load("Objects/Transform/" + shipData[ship].transPath, typeof(GameObject)), docks[dock].ship.transform.position, docks[dock].ship.transform.rotation) as GameObject;
			trans.GetComponent<Wars_ApplyData>().ApplyDataToObject(docks[dock].ship.transform);
			GameObject display = Instantiate(Resources.Load("Objects/Model/" + shipData[ship].objectPath, typeof(GameObject))) as GameObject;
			display.transform.parent = shipRoute.transform;
			display.transform.localEulerAngles = Vector3.zero;
			display.transform.localPosition = Vector3.zero;
			display.transform.localScale = Vector3.one;
		}
		
		// Only `lastDock`'s ship is shown at the display spot `dockPos[1]`; every other dock's
		// ship is hidden at `dockPos[0]`.
		if(lastDock == dock){
			docks[dock].ship.transform.position = dockPos[1].position;
			docks[dock].ship.transform.rotation = dockPos[1].rotation;
			docks[dock].ship.gameObject.SetActive(true);
		}
		else{
			docks[dock].ship.gameObject.SetActive(false);
			docks[dock].ship.transform.position = dockPos[0].position;
			docks[dock].ship.transform.rotation = dockPos[0].rotation;
		}
		
		
		docks[dock].data = docks[dock].ship.GetComponent<Wars_ShipLocalValue>();
		// `shipIcon` and `shipIconLoaded` stay parallel: index i holds the texture for ship ID
		// `shipIconLoaded[i]`. A new ID is appended to both at the same index.
		if(!shipIconLoaded.Contains(ship)){
			docks[dock].icon = shipIcon.Count;
			shipIcon.Add(Resources.Load<Texture>(docks[dock].data.shipData.objectIcon));
			shipIconLoaded.Add(ship);
		}
		else{
			docks[dock].icon = shipIconLoaded.IndexOf(ship);
		}
		
		int main = 0;
		int sub = 0;
		int torp = 0;
		int dc = 0;
		
		docks[dock].mainGuns = 0;
		docks[dock].subGuns = 0;
		docks[dock].torpGuns = 0;
		docks[dock].dcGuns = 0;
		docks[dock].gunNumber = new int[docks[dock].data.shipData.gunSets.Length];
		docks[dock].torpNumber = new int[docks[dock].data.shipData.gunSets.Length];
		docks[dock].dcNumber = new int[docks[dock].data.shipData.gunSets.Length];
		// Main sets count as main guns. Other sets count as sub guns unless they allow SS
		// torpedoes. Torpedo and depth-charge use are counted on their own, so one set can fall in
		// two groups. For example, sets [main, main, sub with torpedo, SS torpedo only] give
		// `gunNumber` [0, 1, 0, 0] and `torpNumber` [0, 0, 0, 1]. Entries never assigned stay 0.
		for(int sets = 0; sets < docks[dock].data.shipData.gunSets.Length; sets++){
			if(docks[dock].data.shipData.gunSets[sets].mainGun){
				docks[dock].mainGuns++;
				docks[dock].gunNumber[sets] = main;
				main++;
			}
			else if(!docks[dock].data.shipData.gunSets[sets].availableType[Wars_GlobalGunData.GUNTYPE.SS_TORPEDO]){
				docks[dock].subGuns++;
				docks[dock].gunNumber[sets] = sub;
				sub++;
			}
			if(docks[dock].data.shipData.gunSets[sets].availableType[Wars_GlobalGunData.GUNTYPE.TORPEDO] || docks[dock].data.shipData.gunSets[sets].availableType[Wars_GlobalGunData.GUNTYPE.SS_TORPEDO]){
				docks[dock].torpGuns++;
				docks[dock].torpNumber[sets] = torp;
				torp++;
			}
			if(docks[dock].data.shipData.gunSets[sets].availableType[Wars_GlobalGunData.GUNTYPE.DEPTH_CHARGE]){
				docks[dock].dcGuns++;
				docks[dock].dcNumber[sets] = dc;
				dc++;
			}
		}
		docks[dock].shipID = ship;
		docks[dock].owned = true;
		docks[dock].level = level;
		docks[dock].shipName = shipName;
		
		
		double timeFromReference = (DateTime.UtcNow - dialogue.epochStart).TotalSeconds;
		// Server end time becomes seconds remaining, plus a 2-second margin (the opposite sign of
		// the premium-time margin). An end 600 seconds ahead gives 602.
		docks[dock].repairTime = repairTime - (int)timeFromReference + 2;
		docks[dock].repair = repair;
		
		docks[dock].displacement = displacement;
		docks[dock].repairCounter = 1;
		
		docks[dock].exp = exp;
		
		ListPlayerShip(shipListStart);
		
		CalculateDisplacement(dock);
		
		for(int i = 0; i < messageBuffer.Count; i++){
			if(messageBuffer[i].message == 19){
				messageBuffer.Remove(messageBuffer[i]);
				break;
			}
		}
		if(messageBuffer.Count > 0 && messageBuffer[0].message != 130)
			ClearTopMessage();
		
		// A finished repair is clamped to 0, closes the repair panel if it was open for the dock
		// in use, and re-checks the battle button.
		if(docks[dock].repairTime <= 0){
			docks[dock].repairTime = 0;
			
			if(dockUse == dock && repairPanel.mainPanel.activeSelf){
				repairPanel.mainPanel.SetActive(false);
				blackScreen.gameObject.SetActive(false);
			}
			
			if(dockUse == dock)
				CheckBattleButton();
		}
		else if(dockUse == dock){
			if(headerSelectMod.activeSelf)
				headerSelectMod.SetActive(false);
			if(headerSelectNew.activeSelf)
				headerSelectNew.SetActive(false);
			
			DisplayRepairTime();
			if(!repairPanel.mainPanel.activeSelf){
				repairPanel.mainPanel.SetActive(true);
				blackScreen.gameObject.SetActive(true);
				
				// Keeps the dimming screen 0.5 units in front of the repair panel.
				blackScreen.transform.position = new Vector3(blackScreen.transform.position.x, blackScreen.transform.position.y, repairPanel.mainPanel.transform.position.z - .5f);
			}
			battleWaiting.battleButton.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the result board for the first entry in `dialogue.reward` and then removes that entry,
	/// so each call uses up one reward; the list must not be empty. If the reward's dock has no
	/// ship, the entry is dropped without a board.
	/// </summary>
	private void LoadRewardBoard(){
		if(docks[dialogue.reward[0].dock].shipID == -1 || docks[dialogue.reward[0].dock].ship == null){
			dialogue.reward.RemoveAt(0);
			return;
		}
		rewardBoard = Instantiate(Resources.Load<GameObject>("Interface/COMMON/Main_Menu/Reward/MissionResult")) as GameObject;
		
		Wars_ShipMaker result = rewardBoard.GetComponent<Wars_ShipMaker>();
		
		
		for(int i = 0; i < result.markers.Length; i++){
			result.markers[i].fontSize = SetOnGUIResolution(result.markers[i].fontSize);
			result.markers[i].pixelOffset = SetOnGUIResolution(result.markers[i].pixelOffset);
		}
		
		float levelMeterVal = 1;
		
		// Level progress is `exp` over the threshold for the next level, or 1 when the table has
		// no next level. At level 4 with 300 exp and `tonew[5]` 1200, it shows "25.0%" and the bar
		// is 261 × 0.25 × `scaleRatios` wide.
		if(docks[dialogue.reward[0].dock].level + 1 >= paths.tonew.Length)
			levelMeterVal =  1;
		else
			levelMeterVal = (float)docks[dialogue.reward[0].dock].exp /(float)paths.tonew[docks[dialogue.reward[0].dock].level + 1];
		
		result.guiTexture.pixelInset = SetOnGUIResolution(result.guiTexture.pixelInset, false);
		result.markers[0].text = docks[dialogue.reward[0].dock].shipName + "  (Level : " + docks[dialogue.reward[0].dock].level + ")";
		// The EN plural "s" is added only for counts above 1.
		result.markers[1].text = dialogue.reward[0].shipDes + (dialogue.reward[0].shipDes <= 1 ? "  " + dialogue.sentence[100] : "  " + dialogue.sentence[100] + (dialogue.language == "EN" ? "s" : string.Empty ));
		result.markers[2].text = dialogue.reward[0].hits + (dialogue.reward[0].hits <= 1 ? "  " + dialogue.sentence[101] : "  " + dialogue.sentence[101] + (dialogue.language == "EN" ? "s" : string.Empty ));
		result.markers[3].text = dialogue.reward[0].money.ToString();
		result.markers[4].text = dialogue.reward[0].exp + "  " + dialogue.sentence[102];
		result.markers[5].text = (dialogue.reward[0].pmoney <= 0 ? "0" : ("+" + dialogue.reward[0].pmoney));
		// A non-positive value shows a bare "0", without the suffix that positive values carry.
		result.markers[6].text = (dialogue.reward[0].pexp <= 0 ? "0" : ("+"+dialogue.reward[0].pexp) + "  " + dialogue.sentence[102]);
		result.markers[7].text = (levelMeterVal * 100f).ToString("F1")+"%";
		result.markers[8].text = dialogue.sentence[240];
		result.markers[9].text = dialogue.sentence[241];
		result.markers[10].text = dialogue.sentence[242];
		
		result.markers[11].text = dialogue.sentence[243];
		result.markers[12].text = dialogue.sentence[244];
		result.markers[13].text = dialogue.sentence[245];
		result.markers[14].text = dialogue.sentence[246];
		
		result.markers[15].text = dialogue.sentence[247];
		result.markers[16].text = dialogue.sentence[248].Replace("\\n", "\n");
		result.markers[17].text = "+"+ dialogue.reward[0].rexp + " REXP";
		
		// `pTime` 0 shows marker 16 in place of marker 15.
		if(pTime == 0){
			result.markers[15].gameObject.SetActive(false);
			result.markers[16].gameObject.SetActive(true);
		}
		else{
			result.markers[15].gameObject.SetActive(true);
			result.markers[16].gameObject.SetActive(false);
		}
		
		clickButton[108].gameObject.SetActive(true);
		
		Transform level = result.transform.Find("Levelvalue");
		level.guiTexture.pixelInset = SetOnGUIResolution(level.guiTexture.pixelInset, false);
		level.guiTexture.pixelInset = new Rect(level.guiTexture.pixelInset.x, level.guiTexture.pixelInset.y, levelMeterVal * 261f * scaleRatios, level.guiTexture.pixelInset.height);
		blackScreen.gameObject.SetActive(true);
		blackScreen.transform.position = new Vector3(blackScreen.transform.position.x, blackScreen.transform.position.y, rewardBoard.transform.position.z - .5f);
		dialogue.reward.RemoveAt(0);
	}
	
	/// <summary>
	/// Returns true if any mounted gun on the ship in `dockUse` has bullets in slot 0 or 1. Empty
	/// mounts are skipped, and `gunMounted` must be at least as long as `gunSets`.
	/// </summary>
	private bool CheckHasGun(){
		bool hasAmmo = false;
		for(int i = 0; i < docks[dockUse].data.shipData.gunSets.Length; i++){
			if(docks[dockUse].data.gunMounted[i] != null){
				if(docks[dockUse].data.gunMounted[i].bullets[0] > 0 || docks[dockUse].data.gunMounted[i].bullets[1] > 0){
					hasAmmo = true;
				}
			}
		}
		return hasAmmo;
	}
}
