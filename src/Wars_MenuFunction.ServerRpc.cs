/*
 * Handles the messages the server sends to the menu scene by RPC, along with connection loss,
 * in-app purchase and squad state for the Wars_MenuFunction class. Most handlers copy the received
 * values into this scene's own state (docks, battleWaiting, community) and into the shared
 * dialogue object that carries data across scenes, then refresh the matching text.
 * UpdateAndCheckTime sets dialogue.epochStart, and later handlers measure dates and battle start
 * times against it. A purchase runs from ServerPurchaseResponse into iabWrapper's purchase and
 * consume callbacks and stores a token under the jsonCode preference, which later server replies
 * clear. The empty RPCs at the end declare names this client sends to the server.
 */
using UnityEngine;
using System;
public partial class Wars_MenuFunction : Wars_SceneElements
{
	#region ServerSide-to-Play Rpc Function
	[RPC]
	void DockShipRecordUpdate (int dock, int buildDate, int shipSunk, int win, int serviceTime) 
	{
		// Checks the index against both arrays, because the record is written into docks and
		// dialogue.shipRecord together. An out-of-range dock is ignored without any error.
		if(dock < 0 || dock >= docks.Length || dock >= dialogue.shipRecord.Length)
		{
			return;
		}
		
		// Now minus UtcNow is the device's offset from UTC. It is added to buildDate, which counts
		// seconds from epochStart, so the date comes out in local time. For example, at UTC+9 the
		// offset of 32400 seconds moves a build just before midnight UTC onto the next day.
		double totalSec = (DateTime.Now - dialogue.epochStart).TotalSeconds;
		double utcSec = (DateTime.UtcNow - dialogue.epochStart).TotalSeconds;
		double serverCorrect = totalSec - utcSec;
		DateTime timePass = dialogue.epochStart.AddSeconds(buildDate+serverCorrect);
		
		// Stored as "day - month - year" with no zero padding, for example "5 - 3 - 2", not as a
		// parseable date.
		docks[dock].buildDate = dialogue.shipRecord[dock].buildDate = timePass.Day + " - " + timePass.Month + " - " + timePass.Year;
		docks[dock].shipSunk = dialogue.shipRecord[dock].shipSunk = shipSunk;
		docks[dock].win = dialogue.shipRecord[dock].win = win;
		
		// Splits serviceTime into days, hours and minutes, each followed by its sentence suffix,
		// with sentence[279] added when the count is above one. For example, 90061 seconds gives
		// days 1, hours 1 (3661/3600) and minutes 1 (61/60). Seconds are dropped, so anything
		// under 60 gives an empty string. A zero hour or minute part is still written once the
		// total reaches an hour or a minute, so 86400 shows 1 day, 0 hours and 0 minutes.
		string timeInMenu = (serviceTime/86400 > 0) ?  (serviceTime/86400).ToString() + dialogue.sentence[41] + ((serviceTime/86400 > 1) ? dialogue.sentence[279] : string.Empty) : string.Empty;
		timeInMenu += (serviceTime/3600 > 0) ?  (serviceTime%86400/3600).ToString() + dialogue.sentence[42] + ((serviceTime%86400/3600 > 1) ? dialogue.sentence[279] : string.Empty) : string.Empty;
		timeInMenu += (serviceTime/60 > 0) ?  (serviceTime%3600/60).ToString() + dialogue.sentence[43] + ((serviceTime%3600/60 > 1) ? dialogue.sentence[279] : string.Empty)  : string.Empty;
		
		docks[dock].serviceTime = dialogue.shipRecord[dock].serviceTime = timeInMenu;
		
		// Redraws only if the modification panel is showing the status view. Other views pick up
		// the new record when they are next opened.
		if(modPanel.displaying == ShipModificationPanel.DISPLAYSET.Status)
		{
			ModUpdateShipStatus();
		}
	}
	
	[RPC]
	void DockGunDataUpdate(int dock, int ship, int sets, int gunID, int aType, int aBullets, int bType, int bBullets) 
	{
		// Bundles the RPC arguments into a value struct so the same data can be applied now or
		// queued.
		GUNDATABUFFER buffer;
		buffer.dock = dock;
		buffer.shipID = ship;
		buffer.sets = sets;
		buffer.gunID = gunID;
		buffer.aType = aType;
		buffer.aBullets = aBullets;
		buffer.bType = bType;
		buffer.bBullets = bBullets;
		
		// If ApplyGunBuffer cannot apply the data yet and returns false, the buffer is kept in
		// gunBuffer so it can be applied later instead of being lost.
		if(!ApplyGunBuffer(buffer))
		{
			gunBuffer.Add(buffer);
		}
		
	}
	
	[RPC]
	void DockApplyArmorUpdate(int dock, int ship, int deckArmorF, int deckArmorM, int deckArmorR, int beltArmorF, int beltArmorM, int beltArmorR) 
	{
		ARMORBUFFER buffer;
		buffer.dock = dock;
		buffer.shipID = ship;
		buffer.deckArmorF = deckArmorF;
		buffer.deckArmorM = deckArmorM;
		buffer.deckArmorR = deckArmorR;
		buffer.beltArmorF = beltArmorF;
		buffer.beltArmorM = beltArmorM;
		buffer.beltArmorR = beltArmorR;
		
		// Same pattern as the gun data: armor that ApplyArmorData rejects is queued in
		// armorBuffer.
		if(!ApplyArmorData(buffer))
		{
			armorBuffer.Add(buffer);
		}
	}
	
	[RPC]
	void ModifiedDisplacement(int dock, int displacement, int moneyN)
	{
		// Guards both arrays, since the displacement is mirrored into docks and
		// dialogue.playerShips.
		if(dock < 0 || dock >= docks.Length || dock >= dialogue.playerShips.Length)
		{
			return;
		}
		
		// The server sends the player's current money along with the change. Both the field and
		// the textUse[1] label are overwritten with it.
		this.moneyN = moneyN;
		textUse[1].text = moneyN.ToString();
		docks[dock].displacement = displacement;
		dialogue.playerShips[dock].displacement = displacement;
		// Runs after both copies hold the new displacement, so CalculateDisplacement sees the
		// updated value for this dock.
		CalculateDisplacement(dock);
	}
	
	[RPC]
	void PlayerNameUsed()
	{
		// The server rejected the name. The pending message is cleared, the typed name is reset,
		// and message 17 is shown.
		ClearTopMessage();
		nameEntered = string.Empty;
		ShowMessageBox(17, 2, true);
	}
	
	[RPC]
	void PlayerPurchaseFinished()
	{
		// Acts only when message 130 is at the head of the message buffer. The purchase state and
		// the stored token are cleared only while that message is pending.
		if(messageBuffer.Count > 0 && messageBuffer[0].message == 130)
		{
			canPurchase = false;
			PlayerPrefs.SetString("jsonCode", string.Empty);
			ClearTopMessage();
		}
	}
	
	[RPC]
	void PlayerRoomUpdate(int room, int dd, int cl, int ca, int bc, int bb, int ss, bool battleRate)
	{
		// allowRoomDisplay is set by SquadPlayerChange from the local member's ready flag and
		// cleared by PlayerCancelBattle. Room updates that arrive while it is false are dropped.
		if(!allowRoomDisplay)
		{
			return;
		}
		
		if(messageBuffer.Count > 0 && messageBuffer[0].message == 31)
		{
			ClearTopMessage();
		}
		
		// First update for this wait. Shows the waiting panel, puts a fully transparent black
		// screen 0.5 units of z below the panel, hides clickButton[104] and restarts cancelTimer.
		// Later updates skip this block.
		if(!battleWaiting.mainPanel.activeSelf)
		{
			battleWaiting.mainPanel.SetActive(true);
			blackScreen.color = new Color(0.5f, 0.5f, 0.5f, 0);
			blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
				blackScreen.transform.position.y, 
				battleWaiting.mainPanel.transform.position.z-0.5f);
			blackScreen.gameObject.SetActive(true);
			clickButton[104].gameObject.SetActive(false);
			cancelTimer = 0;
			
		}
		
		
		battleWaiting.iClass_BB = bb;
		battleWaiting.iClass_BC = bc;
		battleWaiting.iClass_CA = ca;
		battleWaiting.iClass_CL = cl;
		battleWaiting.iClass_DD = dd;
		battleWaiting.iClass_SS = ss;
		
		battleWaiting.tClass_BB.text = bb.ToString()+"  "+dialogue.sentence[86];
		battleWaiting.tClass_BC.text = bc.ToString()+"  "+dialogue.sentence[87];
		battleWaiting.tClass_CA.text = ca.ToString()+"  "+dialogue.sentence[88];
		battleWaiting.tClass_CL.text = cl.ToString()+"  "+dialogue.sentence[89];
		battleWaiting.tClass_DD.text = dd.ToString()+"  "+dialogue.sentence[90];
		battleWaiting.tClass_SS.text = ss.ToString()+"  "+dialogue.sentence[91];
		
		int previousTotal = battleWaiting.totalPlayer;
		// Total players in the room is the sum of the six class counts sent by the server.
		battleWaiting.totalPlayer = dd + cl + ca + bc + bb + ss;
		
		battleWaiting.totalPlayerText.text = dialogue.sentence[92]+battleWaiting.totalPlayer.ToString();
		
		
		battleWaiting.roomText.text = dialogue.sentence[93]+room.ToString();
		
		// The countdown is reset only when the room grew. An unchanged or smaller count keeps the
		// running timer. The reset value is 90 for a rated battle, otherwise 30 below 4 players,
		// 20 below 6 and 10 from 6 up. For example, growing from 2 to 5 players sets 20.
		// PlayerCancelBattle sets totalPlayer to 0, so the first update after a cancel always
		// resets the timer.
		if(previousTotal < battleWaiting.totalPlayer)
		{
			if(battleRate)
			{
				battleWaiting.roomTimer = 90;
			}
			else if(battleWaiting.totalPlayer < 4)
			{
				battleWaiting.roomTimer = 30;
			}
			else if(battleWaiting.totalPlayer < 6)
			{
				battleWaiting.roomTimer = 20;
			}
			else
			{
				battleWaiting.roomTimer = 10;
			}
		}
		
		// "F0" rounds the remaining time to a whole number for display.
		battleWaiting.timerText.text = dialogue.sentence[94] + battleWaiting.roomTimer.ToString("F0")+dialogue.sentence[95];
	}
	
	[RPC]
	void RequestMissionData(int room, int pos)
	{
		// pos indexes mission.selected. An out-of-range pos produces no reply.
		if(pos < 0 || pos >= mission.selected.Length)
		{
			return;
		}
		
		dialogue.room = room;
		// Replies with the selected mission entry at pos, echoing pos and the player number so the
		// server can match the answer.
		networkView.RPC ("MissionDataBack", RPCMode.Server, mission.selected[pos], pos, dialogue.number);
	}
	
	[RPC]
	void PlayerCancelBattle()
	{
		if(messageBuffer.Count > 0 && messageBuffer[0].message == 33)
		{
			ClearTopMessage();
		}
		
		battleWaiting.battleButton.gameObject.SetActive(true);
		blackScreen.gameObject.SetActive(false);
		// Restores the black screen to one-third opacity. The room update and battle start
		// handlers set it fully transparent.
		blackScreen.color = new Color(0.5f, 0.5f, 0.5f, 0.33333334f);
		allowRoomDisplay = false;
		// Resets the count so the next PlayerRoomUpdate sees growth and restarts the room timer.
		battleWaiting.totalPlayer = 0;
	}
	
	[RPC]
	void PlayerStartBattle(int room, int ch, int match, int condition, bool reliable)
	{
		dialogue.room = room;
		dialogue.group = ch;
		dialogue.match = match;
		dialogue.condition = condition;
		dialogue.multi = true;
		dialogue.reliable = reliable;
		// Start time is whole seconds since dialogue.epochStart, the base set by
		// UpdateAndCheckTime.
		dialogue.startTime = (int)(DateTime.UtcNow - dialogue.epochStart).TotalSeconds;
		
		// Moves the black screen to z 200 with alpha 0. The switch to BattleMap01 itself is
		// triggered by changeScene and targetScene.
		blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
				blackScreen.transform.position.y, 
				200);
		blackScreen.color = new Color(0.5f, 0.5f, 0.5f, 0);
		changeScene = true;
		// Hides the ad view before leaving the menu scene.
		AdMobManager.instance.hide();
		targetScene = "BattleMap01";
		
	}
	
	[RPC]
	void PlayerStartMission(int nation, int missNum, int stage, int condition)
	{
		dialogue.nation = nation;
		dialogue.mission = missNum;
		dialogue.match = stage;
		dialogue.condition = condition;
		// Marks the battle as single player, so the multiplayer fields such as room and reliable
		// are not set here.
		dialogue.multi = false;
		blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
				blackScreen.transform.position.y, 
				200);
		blackScreen.color = new Color(0.5f, 0.5f, 0.5f, 0);
		changeScene = true;
		AdMobManager.instance.hide();
		targetScene = "BattleMap01";
	}
	
	[RPC]
	void ReceivePlayerReward(int dock, int hits, int shipDes, int money, int exp, int prate, int rexp, bool levelUp, bool isPre)
	{
		PLAYERREWARD reward = new PLAYERREWARD();
		reward.dock = dock;
		reward.shipDes = shipDes;
		reward.hits = hits;
		reward.money = money;
		reward.exp = exp;
		reward.rexp = rexp;
		// prate is a percentage, and the bonus is the part above 100%. For example, prate 150 with
		// money 200 gives (1.5 - 1) * 200 = 100. prate 100 gives 0, and a prate below 100 gives a
		// negative value. The cast truncates toward zero.
		reward.pmoney = (int)(((float)prate/100-1)*money);
		reward.pexp = (int)(((float)prate/100-1)*exp);
		reward.isPre = isPre;
		
		// Rewards are appended to dialogue.reward. ClearScenePassData empties the list.
		dialogue.reward.Add(reward);
		
	}
	
	[RPC]
	void PlayerReceiveNationREXPdata(int nation, int us, int ijn, int rn, int km, int sn, int mn, int rm)
	{
		// nation -1 means a full refresh of all seven entries. Any other value updates only that
		// nation's entry, and it takes the value from the us parameter.
		if(nation != -1)
		{
			if(nation < 0 || nation >= dialogue.rEXP.nationREXP.Length || nation >= rEXP.nationREXP.Length)
			{
				return;
			}
			dialogue.rEXP.nationREXP[nation] = rEXP.nationREXP[nation] = us;
		}
		else
		{
			// This branch has no bounds check, so both nationREXP arrays need at least seven
			// entries.
			dialogue.rEXP.nationREXP[0] = rEXP.nationREXP[0] = us;
			dialogue.rEXP.nationREXP[1] = rEXP.nationREXP[1] = ijn;
			dialogue.rEXP.nationREXP[2] = rEXP.nationREXP[2] = rn;
			dialogue.rEXP.nationREXP[3] = rEXP.nationREXP[3] = km;
			dialogue.rEXP.nationREXP[4] = rEXP.nationREXP[4] = sn;
			dialogue.rEXP.nationREXP[5] = rEXP.nationREXP[5] = mn;
			dialogue.rEXP.nationREXP[6] = rEXP.nationREXP[6] = rm;
		}
		
	}
	
	[RPC]
	void UpdatePlayerProgress(int pro)
	{
		dialogue.playerProgress = pro;
		
		// Progress 0 opens the nation selection panel for dock 0. The header is hidden, and the
		// black screen is placed 0.5 units of z below the panel's local z and shown if it is
		// hidden. Other values only store the progress.
		if(dialogue.playerProgress == 0)
		{
			headerSelect.SetActive(false);
			
			nationPanel.dockUse = 0;
			nationPanel.mainPanel.SetActive(true);
			blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
			blackScreen.transform.position.y, 
			nationPanel.mainPanel.transform.localPosition.z-0.5f);
			if(!blackScreen.gameObject.activeSelf)
			{
				blackScreen.gameObject.SetActive(true);
			}
			bgTexture[9].gameObject.SetActive(true);
		}
	}
	
	[RPC]
	void RequestMultiPlayID()
	{
		// Answers the server's request with the active dock, the platform, a newly allocated
		// network view ID and the player number, sent to ConfirmPlayerID.
		networkView.RPC ("ConfirmPlayerID", RPCMode.Server, dockUse, platform, Network.AllocateViewID(), dialogue.number);
		
	}
	
	[RPC]
	void FailToConnect(int message)
	{
		if(messageBuffer.Count > 0)
		{
			// && binds tighter than ||, so this means 59 to 63 inclusive, or 131. The purchase
			// token and canPurchase are cleared only for those codes, and only while some message
			// is pending.
			if(message >= 59 && message <= 63 || message == 131)
			{
				PlayerPrefs.SetString("jsonCode", string.Empty);
				canPurchase = false;
			}
		}
			
		
        ClearTopMessage();
        ShowMessageBox(message, 2, true);
		
		if(message == 142)
		{
			ShowMessageBox(142, 2, true);
		}
	}
	
	[RPC]
	void ServerMessageToPlayer(int message)
	{
		ShowMessageBox(message, 2, true);
	}
	
	[RPC]
	void ServerPurchaseResponse(bool canPurchase)
	{
		// When the server allows the purchase and a token from an earlier purchase is still
		// stored, the shop moves to level 1 and canPurchase is set without a new store call.
		// Otherwise a new store purchase is started. PlayerPrefs.GetString returns an empty string
		// for a missing key, so a never-set token also starts a new purchase.
		if(canPurchase)
		{
			
			if(PlayerPrefs.GetString("jsonCode") != string.Empty)
			{
				shop.shopLevel = 1;
				this.canPurchase = canPurchase;
			}
			else
			{
				CallGoogleBuy();
			}
				
		}
		else
		{
			ClearTopMessage();
			ShowMessageBox(142, 2, true);
		}
	}
	
	[RPC]
	void PurchaseStateFinished()
	{
		// The server has finished with the purchase, so the stored token is cleared and message
		// 132 is shown.
		PlayerPrefs.SetString("jsonCode", string.Empty);
		ClearTopMessage();
		ShowMessageBox(132, 2, true);
		canPurchase = false;
	}
	#endregion

	#region Additional Clean UP
	/// <summary>
	/// Resets all cross-scene ship data. armorBuffer is indexed with the playerShips loop counter,
	/// so it must be at least as long as playerShips.
	/// </summary>
	private void ClearScenePassData()
	{
		for(int i = 0; i < dialogue.playerShips.Length; i++)
		{
			dialogue.playerShips[i].ship = -1;	
			dialogue.armorBuffer[i].shipID = -1;
			dialogue.armorBuffer[i].dock = -1;
		}
		dialogue.gunBuffer.Clear();	
		dialogue.reward.Clear();
	}
	
	private void ClearShipScenePassData(int dock)
	{
		// Removes every gun entry for this dock. The index is decremented after each removal, so
		// the element that shifts into the freed slot is still checked. For example, matches at 0
		// and 1 are both removed.
		for(int i = 0; i < dialogue.gunBuffer.Count; i++)
		{
			if(dialogue.gunBuffer[i].dock == dock)
			{
				dialogue.gunBuffer.RemoveAt(i);
				i--;
			}
		}
		dialogue.armorBuffer[dock].shipID = -1;
		dialogue.armorBuffer[dock].dock = -1;
	}
	#endregion
	
	#region  Connection State Control
	void OnDisconnectedFromServer(NetworkDisconnection info) {
		// A clean disconnect returns to the title scene and resets squad, task and scene-pass
		// data. Any other disconnection reason keeps the scene and marks it for reconnection.
		if (info == NetworkDisconnection.Disconnected)
		{
			blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
				blackScreen.transform.position.y, 
				200);
			blackScreen.color = new Color(0.5f, 0.5f, 0.5f, 0);
			blackScreen.gameObject.SetActive(true);
			changeScene = true;
			AdMobManager.instance.hide();
			targetScene = "TitleWars";
			
			dialogue.ResetSquad();
			
			// disConnection is set only when the player did not log out, so a deliberate logout is
			// not flagged as a dropped connection.
			if(!loggedOut)
			{
				dialogue.disConnection = true;
			}
			dialogue.task = 0;
			ClearScenePassData();
		}
		else 
		{
			// Shows message 180 only when it is not already at the head of the buffer, so repeated
			// disconnect events do not stack the same box.
			if(!(messageBuffer.Count > 0 && messageBuffer[0].message == 180))
			{
				ShowMessageBox(180, 1, true);
			}
			
			reconnect = true;
		}
	}
	
	void OnFailedToConnect(NetworkConnectionError error)
	{
		// Below three recorded attempts only connectionStage is reset. This method does not change
		// connectAttempted. From the third attempt on, it returns to the title scene the same way
		// a clean disconnect does.
		if(connectAttempted < 3)
		{
			connectionStage = 0;	
		}
		else
		{
			blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
				blackScreen.transform.position.y, 
				200);
			blackScreen.color = new Color(0.5f, 0.5f, 0.5f, 0);
			blackScreen.gameObject.SetActive(true);
			changeScene = true;
			AdMobManager.instance.hide();
			targetScene = "TitleWars";
			
			dialogue.ResetSquad();
			
			if(!loggedOut)
			{
				dialogue.disConnection = true;
			}
			dialogue.task = 0;
			ClearScenePassData();
			
		}
		
	}
	
	//Reconnection
	[RPC]
	void LoginDataRequest()
	{
		// Stage 2 marks that login data has been sent. ConnectionReconnected sets it back to 0.
		connectionStage = 2;
		networkView.RPC ("ReconnectToServer", RPCMode.Server, dialogue.acesseToken, dialogue.number);
	}
	
	[RPC]
	void ConnectionReconnected(string pass)
	{
		// The server issues a new token on reconnect. It replaces the stored one and is used by
		// the next LoginDataRequest.
		dialogue.acesseToken = pass;
		
		reconnect = false;
		connectionStage = 0;
		connectAttempted = 0;
		
		// Works through the messages queued during the outage, showing the next head each time and
		// hiding the message background once the buffer is empty.
		for(int i = 0; i < messageBuffer.Count; i++)
		{
			messageBuffer.RemoveAt(i);
			if(messageBuffer.Count > 0)
			{
				ShowMessageBox(messageBuffer[0].message, messageBuffer[0].buttonType);	
			}
			if(messageBuffer.Count == 0 && messBoxBg.gameObject.activeSelf)
			{
				messBoxBg.gameObject.SetActive(false);	
			}
		}
		
		// This loop exits only when messageBuffer is empty, so no message from the outage stays
		// open after reconnecting.
		while(messageBuffer.Count > 0)
		{
			ClearTopMessage();	
		}
		
		if(blackScreen.gameObject.activeSelf)
		{
			blackScreen.gameObject.SetActive(false);
		}
	}
	#endregion
	
	
	
	
	#region Payment Setup
	void CallGoogleBuy()
	{
		// The product ID comes from shop.goldCheck at the clicked shop index. The payload is that
		// ID followed by an 18-digit UTC timestamp from GetDate, which gives each purchase request
		// a different string.
		iabWrapper.purchase(shop.goldCheck[shop.shopClick], 10001, shop.goldCheck[shop.shopClick]+GetDate(), 
		delegate(object[] ret){
			// ret[0] is the success flag. On failure the pending message is replaced with message
			// 59.
			if(!(bool)ret[0])
			{
				Debug.Log("purchase cancelled");
				CancelAction();
			}
			else
			{
				string p = (string)ret[1];
				string s = (string)ret[2];
				// ret[1] and ret[2] from the purchase are passed straight to consume_inapp. A
				// failed consume shows message 63.
				iabWrapper.consume_inapp(p, s, 
				delegate(object[] ret2){
					if(!(bool)ret2[0])
					{
						PurchaseFailed();
					}
					else
					{
						// canPurchase must be true before AndroidDebugB runs, because that method
						// returns at once while it is false.
						canPurchase = true;
						AndroidDebugB(ret2[1].ToString());
					}
					return;
				});
			}
			return;
		});
	}
	
	/// <summary>
	/// Reads the purchase token out of the consume result and saves it under jsonCode. The message
	/// must contain the lower-case product ID. The token is taken from just after the text
	/// purchaseToken':' up to the next single quote, and each character is appended to the json
	/// field.
	/// </summary>
	private void AndroidDebugB(string message)
	{
		if(!canPurchase)
		{
			return;
		}
		if(!message.ToLower().Contains(shop.goldCheck[shop.shopClick]))
		{
			return;	
		}
		
		// The 16 added characters skip purchaseToken (13 characters) plus the three quote and
		// colon characters, so copying starts at the token's first character.
		int number = message.IndexOf("purchaseToken")+"purchaseToken':'".Length;
		for(int i = number; i < message.Length; i++)
		{
			if(message[i].ToString() != "'")
			{
				json += message[i];	
			}
			else
			{
				break;	
			}
		}
		PlayerPrefs.SetString("jsonCode", json);
	}
	
	private void AndroidDebugC(string message)
	{
	}
	
	string GetDate()
	{
		// Format yyyyMMddHHmmssffff is 18 digits, down to ten-thousandths of a second.
		return DateTime.UtcNow.ToString("yyyyMMddHHmmssffff");	
	}
	
	void PurchaseFailed()
	{
		ClearTopMessage();
        ShowMessageBox(63, 2, true);
	}
	
	void CancelAction()
	{
		ClearTopMessage();
        ShowMessageBox(59, 2, true);	
	}
	#endregion
	
	#region Updating using Server as a timebase
	
	//Updating time from server
	[RPC]
	void UpdateAndCheckTime(int serverTime)
	{
		// Sets epochStart to the Unix epoch moved by the server's seconds minus the device's Unix
		// seconds. For example, if the server sends 1000 more than the device clock, epochStart is
		// 1000 seconds after 1970-01-01 UTC. DockShipRecordUpdate and PlayerStartBattle measure
		// from this value.
		DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
        DateTime dtDisplay = dtDateTime;

        int nowTime = (int)(DateTime.UtcNow - dtDateTime).TotalSeconds;

        double corrected = (double)(serverTime - nowTime);
        dtDisplay = dtDisplay.AddSeconds(corrected);
        dialogue.epochStart = dtDisplay;
	}
	#endregion
	
	#region Squad RPC Sets
	/// <summary>
	/// Inspector-assigned references for the squad panel. playerList is indexed by squad slot, and
	/// kickButton[i-1] belongs to slot i, so slot 0 has no kick button.
	/// </summary>
	[System.Serializable]
	public class CommunityPanel
	{
		public Transform mainBoard;
		public Wars_MenuButtons boardTexture;
		public GameObject haveTeamBoard;
		public GameObject noTeamBoard;
		public GameObject[] kickButton;
		public ITEMSLOT[] playerList;
		public GUIText squadName;
		public GUIText squadID;
		public GUIText invite;
		public GUIText dismiss;
	}
	
	[RPC]
	void SquadDataUpdate(int sqID, string sqName, int playerPos, int sqNum)
	{
		// Message 318 at the head of the buffer is closed when squad data arrives.
		if(messageBuffer.Count > 0 && messageBuffer[0].message == 318)
		{
			ClearTopMessage();	
		}
		
		dialogue.squad.sqNum = sqNum;
		// playerPos -1 means the player has no squad. The no-team board is shown, and every slot's
		// name and ship are cleared to empty and -1. Slot 0 has no ready flag or kick button, so
		// those are reset only from slot 1 on.
		if(playerPos == -1)
		{
			community.squadName.text = dialogue.sentence[307];
			if(!community.noTeamBoard.activeSelf)
			{
				community.noTeamBoard.SetActive(true);
			}
			
			if(community.haveTeamBoard.activeSelf)
			{
				community.haveTeamBoard.SetActive(false);	
			}
			
			//Null Squad
			dialogue.squad.sqID = -1;
			dialogue.squad.playerPos = -1;
			dialogue.squad.sqName = string.Empty;
			
			for(int i = 0; i < dialogue.squad.playerShipSQ.Length; i++)
			{
				dialogue.squad.playerNameSQ[i] = string.Empty;
				dialogue.squad.playerShipSQ[i] = -1;	
				if(i > 0)
				{
					if(community.playerList[i].slotDisplay.activeSelf)
					{
						community.playerList[i].slotDisplay.SetActive(false);
					}
					dialogue.squad.playerReady[i-1] = false;
					
					if(community.kickButton[i-1].activeSelf)
					{
						community.kickButton[i-1].SetActive(false);	
					}
					
				}
			}
		}
		else
		{
			dialogue.squad.playerPos = playerPos;
			
			dialogue.squad.sqName = sqName;
			community.squadName.text = dialogue.sentence[307] + " : " + dialogue.squad.sqName;
			
			dialogue.squad.sqID = sqID;
			// The rating after the final colon is left blank here. SquadPlayerChange appends the
			// summed battle rating whenever a slot changes.
			community.squadID.text = "ID : " + dialogue.squad.sqID.ToString() + " , " + dialogue.sentence[308] + " : ";
			
			if(community.noTeamBoard.activeSelf)
			{
				community.noTeamBoard.SetActive(false);
			}
			
			if(!community.haveTeamBoard.activeSelf)
			{
				community.haveTeamBoard.SetActive(true);
			}
			
			// Position 0 gets its own pair of button texts, and every other position gets the
			// member texts.
			if(playerPos == 0)
			{
				community.invite.text = dialogue.sentence[313];
				community.dismiss.text = dialogue.sentence[314];
			}
			else
			{
				community.invite.text = dialogue.sentence[315];
				community.dismiss.text = dialogue.sentence[317];
			}
			
			if(!useCommunity)
			{
				useCommunity = true;
			}
		}
	}
	
	[RPC]
	void SquadPlayerChange(int pos, string pName, int shipID, bool ready)
	{
		// pos must fit both the squad arrays and the panel's slot list. Anything else is ignored.
		if(pos < 0 || pos >= dialogue.squad.playerShipSQ.Length || pos >= community.playerList.Length)
		{
			return;
		}
		
		// shipID -1 empties the slot. Any other value must be a valid index into both
		// dialogue.shipName and shipData.
		if(shipID != -1)
		{
			if(shipID < 0 || shipID >= dialogue.shipName.Length || shipID >= shipData.Length)
			{
				return;
			}
			
			dialogue.squad.playerShipSQ[pos] = shipID;
			if(pos > 0)
			{
				dialogue.squad.playerReady[pos-1] = ready;
			}
			
			// An empty pName keeps the name already stored for the slot, so an update can change
			// only the ship or ready state.
			if(pName != string.Empty)
			{
				dialogue.squad.playerNameSQ[pos] = pName;	
			}
			
			// Loads the icon for the slot's ship, then UnloadUnusedShipIcon is called right after
			// the texture is assigned.
			community.playerList[pos].slotDisplay.guiTexture.texture = shipIcon[LoadShipIconWithIndex(dialogue.squad.playerShipSQ[pos])];
			UnloadUnusedShipIcon();
			
			if(pName != string.Empty)
			{
				community.playerList[pos].slotName.text = dialogue.squad.playerNameSQ[pos];
			}
			
			community.playerList[pos].slotLevel.text = dialogue.shipName[shipID];
			
			// Kick buttons are shown only to the player at position 0, and only on other slots.
			// Every other player has them hidden.
			if(dialogue.squad.playerPos == 0)
			{
				if(pos > 0 && !community.kickButton[pos-1].activeSelf)
				{
					community.kickButton[pos-1].SetActive(true);
				}
			}
			else
			{
				if(pos > 0 && community.kickButton[pos-1].activeSelf)
				{
					community.kickButton[pos-1].SetActive(false);	
				}
			}
			
			if(!community.playerList[pos].slotDisplay.activeSelf)
			{
				community.playerList[pos].slotDisplay.SetActive(true);
			}
			
			//Ready State
			if(ready && community.playerList[pos].slotName.color != Color.green)
			{
				community.playerList[pos].slotName.color = Color.green;
			}
			else if(!ready && community.playerList[pos].slotName.color != Color.white)
			{
				community.playerList[pos].slotName.color = Color.white;
			}
			
			// For the local player in a non-zero slot, the ready flag also controls whether room
			// updates are shown. Readying enables PlayerRoomUpdate, and the invite button text
			// switches to match.
			if(pos == dialogue.squad.playerPos && dialogue.squad.playerPos > 0)
			{
				allowRoomDisplay = ready;
				community.invite.text = (!ready) ? dialogue.sentence[315] : dialogue.sentence[316];
			}
			
			// Rating is rebuilt from scratch as the sum of GetBattleRating over every occupied
			// slot, so removed or changed ships are never counted twice.
			dialogue.squad.battleRating = 0;
			for(int i = 0; i < dialogue.squad.playerShipSQ.Length; i++)
			{
				if(dialogue.squad.playerShipSQ[i] != -1)
				{
					dialogue.squad.battleRating += GetBattleRating(dialogue.squad.playerShipSQ[i]);
				}
			}
			
			community.squadID.text = "ID : " + dialogue.squad.sqID.ToString() + " , " + dialogue.sentence[308] + " : " + dialogue.squad.battleRating;
		}
		else
		{
			dialogue.squad.playerShipSQ[pos] = -1;
			dialogue.squad.playerNameSQ[pos] = string.Empty;
			if(pos > 0)
			{
				dialogue.squad.playerReady[pos-1] = ready;
			}
			// Clearing a slot resets its texts and icon, then hides the slot. The kick button is
			// hidden only when the local player is at position 0.
			community.playerList[pos].slotDisplay.guiTexture.texture = null;
			UnloadUnusedShipIcon();
			community.playerList[pos].slotName.text = string.Empty;
			community.playerList[pos].slotLevel.text = string.Empty;
			
			if(dialogue.squad.playerPos == 0 && pos > 0 && community.kickButton[pos-1].activeSelf)
			{
				community.kickButton[pos-1].SetActive(false);	
			}
			
			if(community.playerList[pos].slotDisplay.activeSelf)
			{
				community.playerList[pos].slotDisplay.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Rating is the ship's required level plus a bonus for its hull class: DD and SS +2, CL +3, CA
	/// +5, BC +7. For BB the bonus grows with level: +4 below 20, +6 below 25, otherwise +10. For
	/// example, a BB at level 22 rates 28. Any other class rates 0.
	/// </summary>
	private int GetBattleRating(int ship)
	{
		if(shipData[ship].shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.DD)
		{
			return shipData[ship].shipData[0].requiredLevel + 2;
		}
		else if(shipData[ship].shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.CL)
		{
			return shipData[ship].shipData[0].requiredLevel + 3;	
		}
		else if(shipData[ship].shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.CA)
		{
			return shipData[ship].shipData[0].requiredLevel + 5;
		}
		else if(shipData[ship].shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.BC)
		{
			return shipData[ship].shipData[0].requiredLevel + 7;
		}
		else if(shipData[ship].shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.BB)
		{
			if(shipData[ship].shipData[0].requiredLevel < 20)
			{
				return shipData[ship].shipData[0].requiredLevel + 4;
			}
			else if(shipData[ship].shipData[0].requiredLevel < 25)
			{
				return shipData[ship].shipData[0].requiredLevel + 6;	
			}
			return shipData[ship].shipData[0].requiredLevel + 10;
		}
		else if(shipData[ship].shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.SS)
		{
			return shipData[ship].shipData[0].requiredLevel + 2;
		}
		return 0;
	}
	
	[RPC]
	void SquadInvitation(string pName, int sqNum)
	{
		// Stores the inviting squad's number, then shows message 325 with button type 3 and the
		// inviter's name appended.
		dialogue.squad.sqNum = sqNum;
		ShowMessageBox(325, 3, true, " : " + pName);
	}
	
	[RPC] 
	void PlayerChatString(int chan, string name, string text)
	{
		// When the chat board is closed and the AlwaysChat preference is 0, the client asks the
		// server to remove it from its native chat room instead of storing the line.
		// PlayerPrefs.GetInt returns 0 for a missing key, so a never-set preference also leaves
		// the room.
		if(!chatBoard.chatBoardActive)
		{
			if(PlayerPrefs.GetInt("AlwaysChat") == 0)
			{
				networkView.RPC ("PlayerLeaveChatRoom", RPCMode.Server, chatBoard.native, dialogue.number);
			}
			else
			{
				chatBoard.InsertMessage(name, text, chan);
			}
		}
		else
		{
			chatBoard.InsertMessage(name, text, chan);
		}
	}
	#endregion	
	
	#region NotUsed SERVER SENSITIVE RPC
	/// <summary>
	/// Empty bodies on purpose: the server does the work for these. Several of them, such as
	/// ConfirmPlayerID, MissionDataBack, ReconnectToServer and PlayerLeaveChatRoom, are the names
	/// this client calls with RPCMode.Server.
	/// </summary>
	[RPC]
    void PlayerResearchShip(int good, int goodd, int number)
    { }

    [RPC]
    void CloseConnectionToServer(int num)
    { }

    [RPC]
    void ReconnectToServer(string pass, int num)
    { }

    [RPC]
    void PlayerAskingPurchase(int num)
    { }

    [RPC]
    void PlayerRequestBuy(int shopLevel, int click, string nameUse, int platform, int number)
    { }

    [RPC]
    void MenuDataRequest(int playerNum)
    { }

    [RPC]
    void PlayerRequestNewShip(string shipName, int nation, int dock, int playerNum)
    { }

    [RPC]
    void PlayerSellGun(int dock, int ship, int sets, int num)
    { }

    [RPC]
    void PlayerSellShip(int dock, int ship, int playerN)
    { }

    [RPC]
    void PlayerUpgradeShipRequest(int dockUse, int ships, int upBo, int uignRequired, int ugnRequired, int ignRequired, int dialog)
    { }

    [RPC]
    void PlayerModifyArmorDeck(int dock, int ship, int deckArmorF, int deckArmorM, int deckArmorR, int playerd)
    { }

    [RPC]
    void PlayerModifyArmorBelt(int dock, int ship, int beltArmorF, int beltArmorM, int beltArmorR, int players)
    { }

    [RPC]
    void PlayerModifyGunData(int dock, int ship, int sets, int gun, int typeA, int bulletA, int typeB, int bulletB, int num)
    { }

    [RPC]
    void PlayerApplyNewName(string shipName, int playerNum)
    { }

    [RPC]
    void RequestBattleSlot(int dock, int platform, int num)
    { }

    [RPC]
    void CancelBattleSlot(int num)
    { }

    [RPC]
    void RepairWithNormal(int ckUse, int cost, int num)
    { }

    [RPC]
    void RepairWithGold(int ckUse, int cost, int num)
    { }

    [RPC]
    void PlayerDockRepairFinish(int dock, int num)
    { }

    [RPC]
    void ConfirmPlayerID(int dock, int platform, NetworkViewID dasdas, int asdsad)
    { }

    [RPC]
    void MissionDataBack(int dock, int pos, int playerNum)
    { }

    [RPC]
    void PlayerRequestMission(int playerCount, int nation, int missNum, int playerNum)
    { }

    [RPC]
    void PlayerCreateSquadRequest(string sqName, int dock, int ship, int playerNum)
    { }

    [RPC]
    void PlayerJoinSquad(int sqID, int dock, int ship, int playerNum)
    { }

    [RPC]
    void PlayerSetSquadReady(int dock, int ship, int sqNum, int pos, bool ready, int playerNum)
    { }

    [RPC]
    void InvitePlayerToSquad(string pName, int sqNum, int playerNum)
    { }

    [RPC]
    void PlayerRequestShipName(int dockUse, string nameEnterd, int number)
    { }

    [RPC]
    void SquadKickPlayer(int pos, int sqNum, int playerNum)
    { }

    [RPC]
    void PlayerLeaveSquad(int playerNum)
    { }

    [RPC]
    void SquadInviteResponse(int sqNum, int dock, int ship, int playerNum)
    { }

    [RPC]
    void PlayerJoinChatRoom(int native, int playerNum)
    { }

    [RPC]
    void PlayerLeaveChatRoom(int native, int playerNum)
    { }

    [RPC]
    void PlayerSendChatString(int channel, int native, string text, int playerNum)
    { }
	#endregion

	#region Holds Ship Type and Properties
	/// <summary>
	/// Inspector-serializable ship definition: name, icon path, required level, speed,
	/// displacement, hull class, cost, and requiredShip, an int array of other ships.
	/// </summary>
	[System.Serializable]
	public class SHIPDATASET
	{
		public string shipName;
		public string iconPath;
		public int requiredLevel;
		public int speed;
		public int displacement;
		public Wars_ObjectData.ShipValues.HULLClASSIFICATION type;
		public int[] requiredShip;
		public int cost;
	}
	#endregion
}
