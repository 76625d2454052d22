/*
 * Routes each mouse-button release in the menu scene to its action. After three guards, the type 1
 * path reads the id of the topmost box in messageBuffer and runs that box's branch for button 0,
 * or its other branch for any other button. The type 3 path dispatches on the index of a scene
 * button. Many flows take two calls: a scene button or one box opens an input box and sets naming,
 * and a later press on that box checks nameEntered, sends an RPC to the server and shows a
 * follow-up box. The static dockUse and docks, the blackScreen dimmer and the panel objects are
 * shared by all branches, and every RPC here passes dialogue.number as its last argument.
 */
using System;
using UnityEngine;

public partial class Wars_MenuFunction : Wars_SceneElements
{
	/// <summary>
	/// Handles one release: mouseID picks the mouse button, type picks the family (1 for the top
	/// message box, 3 for scene buttons) and button is the index inside that family. Any other type
	/// value still reaches the armor timer reset at the end.
	/// </summary>
	public override void MouseButtonUpAsButton(int mouseID, int type, int button)
	{
		// All input is dropped until menuStart is set.
		if (!this.menuStart)
		{
			return;
		}
		// Only mouse id 0 is handled.
		if (mouseID != 0)
		{
			return;
		}
		// canPurchase is set by the purchase-replay branches (box 374 and button 186), so all
		// further clicks are ignored once a stored purchase has been resent.
		if (this.canPurchase)
		{
			return;
		}
		// The type 1 path reads messageBuffer[0] without checking Count, so it assumes a box is on
		// screen when such a release arrives.
		if (type == 1)
		{
			if (button == 0)
			{
				// Box 46 ends the session. The dimmer is made visible at z 200 with zero alpha,
				// and changeScene plus targetScene are set so the scene switch can happen outside
				// this method. The squad and pass data are cleared, the server is told to close
				// this client's connection, and box 181 is shown.
				if (this.messageBuffer[0].message == 46)
				{
					// Only z changes here; x and y are kept from the current position.
					this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, 200f);
					this.blackScreen.color = new Color(0.5f, 0.5f, 0.5f, 0f);
					this.blackScreen.gameObject.SetActive(true);
					this.dialogue.task = 0;
					this.dialogue.disConnection = false;
					this.changeScene = true;
					AdMobManager.instance.hide();
					this.targetScene = "TitleWars";
					this.dialogue.ResetSquad();
					this.loggedOut = true;
					this.ClearScenePassData();
					base.networkView.RPC("CloseConnectionToServer", RPCMode.Server, new object[]
					{
						this.dialogue.number
					});
					this.ShowMessageBox(181, 1, true);
				}
				else if (this.messageBuffer[0].message == 17)
				{
					// Box 17 is replaced by box 22 and naming is turned on. In this method, naming
					// is set whenever a box opens whose later branch reads nameEntered.
					this.ClearTopMessage();
					this.ShowMessageBox(22, 2, true);
					this.naming = true;
				}
				else if (this.messageBuffer[0].message == 18)
				{
					// Box 18 checks the typed ship name twice, first with CheckName and then
					// against owned ship names. Each failure shows its own box, empties
					// nameEntered, drops naming and returns without any RPC. The failure boxes (21
					// and 23) set naming again when pressed, so the player can type once more.
					if (!Wars_LoginScene.CheckName(this.nameEntered))
					{
						this.ShowMessageBox(21, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					if (!this.CheckOwnedShipName(this.nameEntered))
					{
						this.ShowMessageBox(23, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					this.ClearTopMessage();
					this.ShowMessageBox(20, 1, true);
					this.naming = false;
					// The new ship uses the nation stored by buttons 69–75 and the dock stored by
					// button 33. Clearing nameEntered afterwards does not change the array, which
					// already holds the string that was sent.
					base.networkView.RPC("PlayerRequestNewShip", RPCMode.Server, new object[]
					{
						this.nameEntered,
						this.nationPanel.selectedNation,
						this.nationPanel.dockUse,
						this.dialogue.number
					});
					this.nameEntered = string.Empty;
				}
				else if (this.messageBuffer[0].message == 54)
				{
					// Box 54 runs the same two checks as box 18 but uses boxes 56 and 55 for
					// failures. On success it sends nothing and leaves nameEntered as typed.
					if (!Wars_LoginScene.CheckName(this.nameEntered))
					{
						this.ShowMessageBox(56, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					if (!this.CheckOwnedShipName(this.nameEntered))
					{
						this.ShowMessageBox(55, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					this.ClearTopMessage();
					this.ShowMessageBox(24, 1, true);
					this.naming = false;
				}
				else if (this.messageBuffer[0].message == 21 || this.messageBuffer[0].message == 55)
				{
					// Boxes 21 and 55 are the name-error boxes; closing one turns naming back on
					// so the player can retry.
					this.ClearTopMessage();
					this.naming = true;
				}
				else if (this.messageBuffer[0].message == 22)
				{
					// A player rename (box 22) checks only CheckName, not owned ship names. On
					// failure nameEntered is kept, so the typed text stays.
					if (!Wars_LoginScene.CheckName(this.nameEntered))
					{
						this.ShowMessageBox(21, 2, true);
						this.naming = false;
						return;
					}
					this.ClearTopMessage();
					this.ShowMessageBox(20, 1, true);
					this.naming = false;
					base.networkView.RPC("PlayerApplyNewName", RPCMode.Server, new object[]
					{
						this.nameEntered,
						this.dialogue.number
					});
				}
				else if (this.messageBuffer[0].message == 300)
				{
					// Box 300 sells the ship only when the typed text equals the generated code
					// exactly. Any other text, including an empty string, shows box 301.
					if (this.nameEntered != this.confirmSellShip)
					{
						this.naming = false;
						this.ClearTopMessage();
						this.ShowMessageBox(301, 2, true);
					}
					else
					{
						this.naming = false;
						this.ClearTopMessage();
						this.ShowMessageBox(24, 1, true);
						base.networkView.RPC("PlayerSellShip", RPCMode.Server, new object[]
						{
							Wars_SceneElements.dockUse,
							Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
							this.dialogue.number
						});
					}
				}
				else if (this.messageBuffer[0].message == 28)
				{
					// A ship below level 9 is sold at once. From level 9 up, the player must type
					// back a four-digit code first.
					if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].level < 9)
					{
						this.ClearTopMessage();
						this.ShowMessageBox(24, 1, true);
						base.networkView.RPC("PlayerSellShip", RPCMode.Server, new object[]
						{
							Wars_SceneElements.dockUse,
							Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
							this.dialogue.number
						});
					}
					else
					{
						this.ClearTopMessage();
						// Random.Range with int bounds excludes the upper bound, so each digit is
						// 0–8; for example the draws 3, 0, 7, 1 give "3071". The code is passed to
						// box 300 and nameEntered is emptied for the reply.
						this.confirmSellShip = global::UnityEngine.Random.Range(0, 9).ToString() + global::UnityEngine.Random.Range(0, 9).ToString() + global::UnityEngine.Random.Range(0, 9).ToString() + global::UnityEngine.Random.Range(0, 9).ToString();
						this.ShowMessageBox(300, 3, true, this.confirmSellShip);
						this.nameEntered = string.Empty;
						this.naming = true;
					}
				}
				else if (this.messageBuffer[0].message == 29)
				{
					// Box 29 is confirmed only through button 95, after the level and money checks
					// have passed. It sends the target ship type from upgradeIcon[1] and the three
					// docks picked as required material; an entry is -1 where no dock was
					// assigned.
					this.ClearTopMessage();
					this.ShowMessageBox(24, 1, true);
					base.networkView.RPC("PlayerUpgradeShipRequest", RPCMode.Server, new object[]
					{
						Wars_SceneElements.dockUse,
						Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
						this.upBoard.upgradeIcon[1].number,
						this.upBoard.assignRequired[0],
						this.upBoard.assignRequired[1],
						this.upBoard.assignRequired[2],
						this.dialogue.number
					});
					// The upgrade and modification panels are closed and their display state is
					// reset. Because needUpgrade is cleared, bgTexture[12] is hidden only once.
					this.upBoard.upgradeBoard.SetActive(false);
					this.modPanel.mainPanel.SetActive(false);
					this.modPanel.upgradePanel.SetActive(false);
					this.modPanel.displaying = Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.Nothing;
					if (this.dialogue.needUpgrade)
					{
						this.dialogue.needUpgrade = false;
						this.bgTexture[12].gameObject.SetActive(false);
					}
				}
				else if (this.messageBuffer[0].message == 326)
				{
					// The top box is cleared before the check, so on failure box 333 takes its
					// place and the typed squad name is dropped.
					this.ClearTopMessage();
					if (!Wars_LoginScene.CheckName(this.nameEntered))
					{
						this.naming = false;
						this.nameEntered = string.Empty;
						this.ShowMessageBox(333, 2, true);
						return;
					}
					this.ShowMessageBox(318, 1, true);
					base.networkView.RPC("PlayerCreateSquadRequest", RPCMode.Server, new object[]
					{
						this.nameEntered,
						Wars_SceneElements.dockUse,
						Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
						this.dialogue.number
					});
					this.naming = false;
					this.nameEntered = string.Empty;
				}
				else if (this.messageBuffer[0].message == 328)
				{
					this.ClearTopMessage();
					// int.Parse runs only after CheckSquadID accepts the text, which keeps
					// unchecked input from reaching a call that throws on non-numeric strings. No
					// wait box is shown for a join.
					if (!this.CheckSquadID(this.nameEntered))
					{
						this.naming = false;
						this.nameEntered = string.Empty;
						this.ShowMessageBox(329, 2, true);
						return;
					}
					base.networkView.RPC("PlayerJoinSquad", RPCMode.Server, new object[]
					{
						int.Parse(this.nameEntered),
						Wars_SceneElements.dockUse,
						Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
						this.dialogue.number
					});
					this.naming = false;
					this.nameEntered = string.Empty;
				}
				else if (this.messageBuffer[0].message == 170)
				{
					this.ClearTopMessage();
					// Box 170 requests a battle slot only on a local-area (wifi) connection. On
					// any other reachability it shows box 52, whose own button 0 then requests the
					// slot with 100 in place of platform.
					if (global::UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
					{
						this.ShowMessageBox(31, 1, true);
						this.battleWaiting.dockUse = Wars_SceneElements.dockUse;
						base.networkView.RPC("RequestBattleSlot", RPCMode.Server, new object[]
						{
							Wars_SceneElements.dockUse,
							this.platform,
							this.dialogue.number
						});
						// allowRoomDisplay is set right after the slot request and cleared again
						// by button 104 when the wait is cancelled.
						this.allowRoomDisplay = true;
					}
					else
					{
						this.ShowMessageBox(52, 3, true);
					}
				}
				else if (this.messageBuffer[0].message == 332)
				{
					// Box 332 toggles the player's ready flag by sending the opposite of the
					// current one. playerReady is indexed by playerPos - 1, so this needs a member
					// position of 1 or more; the leader at 0 has no entry.
					base.networkView.RPC("PlayerSetSquadReady", RPCMode.Server, new object[]
					{
						Wars_SceneElements.dockUse,
						Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
						this.dialogue.squad.sqNum,
						this.dialogue.squad.playerPos,
						!this.dialogue.squad.playerReady[this.dialogue.squad.playerPos - 1],
						this.dialogue.number
					});
				}
				else if (this.messageBuffer[0].message == 325)
				{
					this.ClearTopMessage();
					// Accepting a squad invite needs a selected dock (dockUse not -1), because the
					// dock and its shipID are sent with the reply.
					if (Wars_SceneElements.dockUse == -1)
					{
						this.ShowMessageBox(327, 2, true);
					}
					else
					{
						base.networkView.RPC("SquadInviteResponse", RPCMode.Server, new object[]
						{
							this.dialogue.squad.sqNum,
							Wars_SceneElements.dockUse,
							Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
							this.dialogue.number
						});
						this.ShowMessageBox(318, 1, true);
					}
				}
				else if (this.messageBuffer[0].message == 330)
				{
					// The invited player's name goes through the same CheckName test as ship
					// names. No wait box is shown.
					if (!Wars_LoginScene.CheckName(this.nameEntered))
					{
						this.ShowMessageBox(21, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					this.ClearTopMessage();
					this.naming = false;
					base.networkView.RPC("InvitePlayerToSquad", RPCMode.Server, new object[]
					{
						this.nameEntered,
						this.dialogue.squad.sqNum,
						this.dialogue.number
					});
					this.nameEntered = string.Empty;
				}
				else if (this.messageBuffer[0].message == 23 || this.messageBuffer[0].message == 56)
				{
					this.ClearTopMessage();
					this.naming = true;
				}
				else if (this.messageBuffer[0].message == 57)
				{
					// Box 57 opens the name box 54 with naming on.
					this.ClearTopMessage();
					this.ShowMessageBox(54, 3, true);
					this.naming = true;
				}
				else if (this.messageBuffer[0].message == 52)
				{
					this.ClearTopMessage();
					// This is the fallback from box 170 or button 130 on a connection that is not
					// local-area; it passes 100 in the platform slot.
					this.ShowMessageBox(31, 1, true);
					this.battleWaiting.dockUse = Wars_SceneElements.dockUse;
					base.networkView.RPC("RequestBattleSlot", RPCMode.Server, new object[]
					{
						Wars_SceneElements.dockUse,
						100,
						this.dialogue.number
					});
					this.allowRoomDisplay = true;
				}
				else if (this.messageBuffer[0].message == 67)
				{
					// The tutorial opens only when the player is not in a squad (playerPos -1);
					// any squad position shows box 321 instead.
					if (this.dialogue.squad.playerPos > -1)
					{
						this.ShowMessageBox(321, 2, true);
					}
					else
					{
						this.changeScene = true;
						AdMobManager.instance.hide();
						this.targetScene = "TutorialWars";
						this.dialogue.needTutorial = false;
						this.ClearTopMessage();
					}
				}
				else if (this.messageBuffer[0].message == 127)
				{
					// Box 127 buys a shop item that needs a ship name. It runs the same two name
					// checks as box 54, then closes the shop and dimmer before sending the request
					// with the typed name.
					if (!Wars_LoginScene.CheckName(this.nameEntered))
					{
						this.ShowMessageBox(56, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					if (!this.CheckOwnedShipName(this.nameEntered))
					{
						this.ShowMessageBox(55, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					this.ClearTopMessage();
					this.naming = false;
					this.shop.mainPanel.SetActive(false);
					this.blackScreen.gameObject.SetActive(false);
					this.ShowMessageBox(128, 1, true);
					base.networkView.RPC("PlayerRequestBuy", RPCMode.Server, new object[]
					{
						this.shop.shopLevel,
						this.shop.shopClick,
						this.nameEntered,
						this.platform,
						this.dialogue.number
					});
					this.nameEntered = string.Empty;
				}
				else if (this.messageBuffer[0].message == 239)
				{
					// Box 239 is the paid ship rename opened by button 148. After sending, it
					// closes the modification panel and resets the tabs in the same way as button
					// 34.
					if (!Wars_LoginScene.CheckName(this.nameEntered))
					{
						this.ShowMessageBox(56, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					if (!this.CheckOwnedShipName(this.nameEntered))
					{
						this.ShowMessageBox(55, 2, true);
						this.nameEntered = string.Empty;
						this.naming = false;
						return;
					}
					this.ClearTopMessage();
					this.naming = false;
					this.ShowMessageBox(128, 1, true);
					base.networkView.RPC("PlayerRequestShipName", RPCMode.Server, new object[]
					{
						Wars_SceneElements.dockUse,
						this.nameEntered,
						this.dialogue.number
					});
					this.nameEntered = string.Empty;
					this.modPanel.mainPanel.SetActive(false);
					this.blackScreen.gameObject.SetActive(false);
					this.modPanel.lastPanel.SetActive(false);
					this.modPanel.displaying = Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.Nothing;
					this.modPanel.statusTab.guiTexture.texture = this.modPanel.statusTab.mclick;
					this.modPanel.weaponTab.guiTexture.texture = this.modPanel.weaponTab.normal;
					this.modPanel.armorTab.guiTexture.texture = this.modPanel.armorTab.normal;
					this.modPanel.upgradeTab.guiTexture.texture = this.modPanel.upgradeTab.normal;
					this.modPanel.camouflageTab.guiTexture.texture = this.modPanel.camouflageTab.normal;
				}
				else if (this.messageBuffer[0].message == 129)
				{
					// Items from shop levels above 1 are bought directly with an empty name. At
					// level 1 or below, the clicked index is stored under "LastPurchase" before
					// the server is asked to start a purchase; box 374 and button 186 later read
					// that index back.
					if (this.shop.shopLevel > 1)
					{
						this.ClearTopMessage();
						this.shop.mainPanel.SetActive(false);
						this.blackScreen.gameObject.SetActive(false);
						this.ShowMessageBox(128, 1, true);
						base.networkView.RPC("PlayerRequestBuy", RPCMode.Server, new object[]
						{
							this.shop.shopLevel,
							this.shop.shopClick,
							string.Empty,
							this.platform,
							this.dialogue.number
						});
					}
					else
					{
						this.ClearTopMessage();
						this.ShowMessageBox(130, 1, true);
						PlayerPrefs.SetInt("LastPurchase", this.shop.shopClick);
						base.networkView.RPC("PlayerAskingPurchase", RPCMode.Server, new object[]
						{
							this.dialogue.number
						});
					}
				}
				else if (this.messageBuffer[0].message == 157)
				{
					// The gun in set wpInfo.sets of dock wpInfo.dock is sold, and the weapon info
					// panel closes at once without waiting for a reply.
					this.ClearTopMessage();
					this.ShowMessageBox(24, 1, true);
					base.networkView.RPC("PlayerSellGun", RPCMode.Server, new object[]
					{
						this.wpInfo.dock,
						Wars_SceneElements.docks[this.wpInfo.dock].shipID,
						this.wpInfo.sets,
						this.dialogue.number
					});
					this.wpInfo.infoPanel.SetActive(false);
				}
				else if (this.messageBuffer[0].message == 374)
				{
					// Box 374 resends the stored purchase: canPurchase blocks all later input, the
					// stored json string and item index are read from PlayerPrefs, shopLevel is
					// forced to 0 and jsonTime is reset before the request goes out.
					this.canPurchase = true;
					this.ClearTopMessage();
					this.ShowMessageBox(130, 1, true);
					this.lastJson = PlayerPrefs.GetString("jsonCode");
					this.shop.shopClick = PlayerPrefs.GetInt("LastPurchase");
					this.shop.shopLevel = 0;
					this.shop.mainPanel.SetActive(false);
					this.blackScreen.gameObject.SetActive(false);
					this.jsonTime = 0f;
					base.networkView.RPC("PlayerRequestBuy", RPCMode.Server, new object[]
					{
						this.shop.shopLevel,
						this.shop.shopClick,
						this.lastJson,
						this.platform,
						this.dialogue.number
					});
				}
				else
				{
					// Any other box is simply closed by button 0.
					this.ClearTopMessage();
				}
			}
			else if (this.messageBuffer[0].message == 18 || this.messageBuffer[0].message == 54)
			{
				// Cancelling box 18 or 54 also drops the nation and dock picked on the nation
				// panel, so a later name cannot be sent with an old choice.
				this.nationPanel.dockUse = -1;
				this.nationPanel.selectedNation = -1;
				this.naming = false;
				this.ClearTopMessage();
			}
			else if (this.messageBuffer[0].message == 239)
			{
				this.nameEntered = string.Empty;
				this.naming = false;
				this.ClearTopMessage();
			}
			else if (this.messageBuffer[0].message == 67)
			{
				// The other button on box 67 skips the tutorial for good and requests a battle
				// slot at once, without the connection check that box 170 and button 130 make.
				this.ClearTopMessage();
				this.dialogue.needTutorial = false;
				this.ShowMessageBox(31, 1, true);
				this.battleWaiting.dockUse = Wars_SceneElements.dockUse;
				base.networkView.RPC("RequestBattleSlot", RPCMode.Server, new object[]
				{
					Wars_SceneElements.dockUse,
					this.platform,
					this.dialogue.number
				});
				this.allowRoomDisplay = true;
			}
			else if (this.messageBuffer[0].message == 127)
			{
				this.naming = false;
				this.ClearTopMessage();
			}
			else if (this.messageBuffer[0].message == 300)
			{
				this.naming = false;
				this.ClearTopMessage();
			}
			else if (this.messageBuffer[0].message == 325)
			{
				this.ClearTopMessage();
				// Declining a squad invite resets sqNum to -1.
				this.dialogue.squad.sqNum = -1;
			}
			else if (this.messageBuffer[0].message == 374)
			{
				this.ClearTopMessage();
				// The other button on box 374 drops the replay and reopens box 129 for the last
				// clicked item, passing its title with line breaks removed.
				this.ShowMessageBox(129, 3, true, this.shop.title[this.shop.shopClick].text.Replace("\n", string.Empty));
			}
			else
			{
				// Any other box closes on its other button and also drops naming and any typed
				// text.
				this.naming = false;
				this.nameEntered = string.Empty;
				this.ClearTopMessage();
			}
		}
		else if (type == 3)
		{
			// While the settings board is open, every scene button is ignored.
			if (this.settingBoard.useSetting)
			{
				return;
			}
			if (button == 108)
			{
				// Button 108 closes the reward board. The field is set to null before Destroy so
				// nothing keeps a reference to it, and UnloadUnusedAssets then frees what the
				// board used.
				this.clickButton[108].gameObject.SetActive(false);
				GameObject board = this.rewardBoard;
				this.rewardBoard = null;
				UnityEngine.Object.Destroy(board);
				this.blackScreen.gameObject.SetActive(false);
				Resources.UnloadUnusedAssets();
			}
			else if (button == 185 && !this.chatBoard.chatBoardActive)
			{
				if (this.chatBoard.chatBoardActive)
				{
					this.chatBoard.DisableChat();
					if (PlayerPrefs.GetInt("AlwaysChat") == 0)
					{
						base.networkView.RPC("PlayerLeaveChatRoom", RPCMode.Server, new object[]
						{
							this.chatBoard.native,
							this.dialogue.number
						});
					}
				}
				else
				{
					// The chat board is opened and the server is asked to add this client to room
					// chatBoard.native.
					this.chatBoard.ActiveChat();
					base.networkView.RPC("PlayerJoinChatRoom", RPCMode.Server, new object[]
					{
						this.chatBoard.native,
						this.dialogue.number
					});
				}
			}
			else if (this.battleWaiting.mainPanel.activeSelf)
			{
				// While the battle wait panel is shown, only button 104 does anything, because the
				// else-if chain stops here for every other index. Cancelling hides the panel and
				// dimmer, tells the server, stops room display, resets the player count and shows
				// box 33.
				if (button == 104)
				{
					this.battleWaiting.mainPanel.gameObject.SetActive(false);
					if (this.blackScreen.gameObject.activeSelf)
					{
						this.blackScreen.gameObject.SetActive(false);
					}
					base.networkView.RPC("CancelBattleSlot", RPCMode.Server, new object[]
					{
						this.dialogue.number
					});
					this.allowRoomDisplay = false;
					this.battleWaiting.totalPlayer = 0;
					this.ShowMessageBox(33, 1, true);
				}
			}
			else if (button == 66)
			{
				// Button 66 flips menuDown, which menu code outside this method reads.
				this.menuDown = !this.menuDown;
			}
			else if (button == 67)
			{
				if (!this.shop.mainPanel.activeSelf)
				{
					this.DisplayShopElements(0);
				}
			}
			else if (button == 30)
			{
				this.headerSelect.SetActive(false);
				// The chosen dock is the visible slot plus the list offset; for example
				// shipListStart 5 and shipListSlot 2 give dock 7. That dock becomes the global
				// dockUse before its data is loaded.
				Wars_SceneElements.dockUse = this.shipListSlot + this.shipListStart;
				this.LoadModificationsMainData(Wars_SceneElements.dockUse);
			}
			else if (button == 32)
			{
				// Button 32 opens box 28, which leads to the sale.
				this.ShowMessageBox(28, 3, true);
			}
			else if (button == 33)
			{
				this.headerSelect.SetActive(false);
				// The nation panel stores the current dock for the later new-ship request. The
				// dimmer is placed at the panel's z minus 0.5, the same layering used for every
				// panel below.
				this.nationPanel.dockUse = Wars_SceneElements.dockUse;
				this.nationPanel.mainPanel.SetActive(true);
				this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, this.nationPanel.mainPanel.transform.localPosition.z - 0.5f);
				if (!this.blackScreen.gameObject.activeSelf)
				{
					this.blackScreen.gameObject.SetActive(true);
				}
			}
			else if (button >= 68 && button <= 75)
			{
				if (button == 68)
				{
					// Button 68 closes the nation panel and clears its stored dock.
					this.nationPanel.dockUse = -1;
					this.nationPanel.mainPanel.SetActive(false);
					if (this.blackScreen.gameObject.activeSelf)
					{
						this.blackScreen.gameObject.SetActive(false);
					}
				}
				else if (button >= 69 && button <= 75)
				{
					// Buttons 69–75 map to nations 0–6; for example 71 gives nation 2. The name
					// box 18 opens next with naming on.
					this.nationPanel.selectedNation = button - 69;
					this.nationPanel.mainPanel.SetActive(false);
					if (this.blackScreen.gameObject.activeSelf)
					{
						this.blackScreen.gameObject.SetActive(false);
					}
					this.ShowMessageBox(18, 3, true);
					this.naming = true;
				}
			}
			else if (button == 34)
			{
				// Closing the modification panel resets its display state and tab textures. The
				// status tab shows as clicked and the rest as normal, so the panel opens on status
				// next time.
				this.modPanel.mainPanel.SetActive(false);
				this.blackScreen.gameObject.SetActive(false);
				this.modPanel.lastPanel.SetActive(false);
				this.modPanel.displaying = Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.Nothing;
				this.modPanel.statusTab.guiTexture.texture = this.modPanel.statusTab.mclick;
				this.modPanel.weaponTab.guiTexture.texture = this.modPanel.weaponTab.normal;
				this.modPanel.armorTab.guiTexture.texture = this.modPanel.armorTab.normal;
				this.modPanel.upgradeTab.guiTexture.texture = this.modPanel.upgradeTab.normal;
				this.modPanel.camouflageTab.guiTexture.texture = this.modPanel.camouflageTab.normal;
			}
			else if (button >= 42 && button <= 43)
			{
				if (button == 42)
				{
					// Button 42 goes back one page while the current page is 1 or higher; the list
					// that is redrawn depends on which weapon view is showing.
					if (this.modPanel.weaponPage - 1 >= 0)
					{
						if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.WeaponMain)
						{
							this.ModUpdateMainGunSets(this.modPanel.weaponPage - 1);
						}
						else if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.WeaponSub)
						{
							this.ModUpdateSubGunSets(this.modPanel.weaponPage - 1);
						}
						else if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.WeaponTorp)
						{
							this.ModUpdateTorpGunSets(this.modPanel.weaponPage - 1);
						}
						else if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.DepthCharges)
						{
							this.ModUpdateDepthChargeSets(this.modPanel.weaponPage - 1);
						}
					}
				}
				else if (button == 43)
				{
					if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.WeaponMain)
					{
						// Pages hold 8 guns. The test count - (page+2)*8 > -8 is the same as count
						// > (page+1)*8. With 17 main guns, page 1 moves on (17 > 16) and page 2
						// stops (17 > 24 is false).
						if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].mainGuns - (this.modPanel.weaponPage + 2) * 8 > -8)
						{
							this.ModUpdateMainGunSets(this.modPanel.weaponPage + 1);
						}
					}
					else if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.WeaponSub)
					{
						if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].subGuns - (this.modPanel.weaponPage + 2) * 8 > -8)
						{
							this.ModUpdateSubGunSets(this.modPanel.weaponPage + 1);
						}
					}
					else if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.WeaponTorp)
					{
						if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].torpGuns - (this.modPanel.weaponPage + 2) * 8 > -8)
						{
							this.ModUpdateTorpGunSets(this.modPanel.weaponPage + 1);
						}
					}
					else if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.DepthCharges)
					{
						if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].dcGuns - (this.modPanel.weaponPage + 2) * 8 > -8)
						{
							this.ModUpdateDepthChargeSets(this.modPanel.weaponPage + 1);
						}
					}
				}
			}
			else if (button >= 44 && button <= 46)
			{
				if (button == 45)
				{
					// Button 45 goes back a weapon-select page and button 44 goes forward, using
					// the same 8-per-page test on listedGun.Count.
					if (this.wpSelector.wpSelectPage - 1 > -1)
					{
						this.DisplayWeaponSelectPage(this.wpSelector.wpSelectPage - 1);
					}
				}
				else if (button == 44)
				{
					if (this.wpSelector.listedGun.Count - (this.wpSelector.wpSelectPage + 2) * 8 > -8)
					{
						this.DisplayWeaponSelectPage(this.wpSelector.wpSelectPage + 1);
					}
				}
				else if (button == 46)
				{
					// Closing the weapon selector moves the dimmer back behind the modification
					// panel if it is open, and hides the dimmer otherwise.
					this.wpSelector.wpSelectBox.SetActive(false);
					if (this.modPanel.mainPanel.activeSelf)
					{
						this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, this.modPanel.mainPanel.transform.localPosition.z - 0.5f);
					}
					else
					{
						this.blackScreen.gameObject.SetActive(false);
					}
				}
			}
			else if ((button >= 47 && button <= 53) || (button >= 99 && button <= 102))
			{
				if (button >= 47 && button <= 50)
				{
					if (button == 47)
					{
						// Shell counts change in steps of bind. An increase must keep that count
						// at 999 or less and both counts together within magazine. With bind 2,
						// magazine 20, A at 10 and B at 8, one press makes A 12 (total 20) and the
						// next is refused (total 22).
						if (this.wpInfo.bulletCount[0] + this.wpInfo.infoGun.bind <= 999 && this.wpInfo.bulletCount[0] + this.wpInfo.infoGun.bind + this.wpInfo.bulletCount[1] <= this.wpInfo.infoGun.magazine)
						{
							this.wpInfo.bulletCount[0] += this.wpInfo.infoGun.bind;
							this.wpInfo.typeABullet.text = this.wpInfo.bulletCount[0].ToString();
						}
					}
					else if (button == 48)
					{
						// A decrease is allowed only if the count stays at zero or more.
						if (this.wpInfo.bulletCount[0] - this.wpInfo.infoGun.bind >= 0)
						{
							this.wpInfo.bulletCount[0] -= this.wpInfo.infoGun.bind;
							this.wpInfo.typeABullet.text = this.wpInfo.bulletCount[0].ToString();
						}
					}
					else if (button == 49)
					{
						if (this.wpInfo.bulletCount[1] + this.wpInfo.infoGun.bind <= 999 && this.wpInfo.bulletCount[1] + this.wpInfo.infoGun.bind + this.wpInfo.bulletCount[0] <= this.wpInfo.infoGun.magazine)
						{
							this.wpInfo.bulletCount[1] += this.wpInfo.infoGun.bind;
							this.wpInfo.typeBBullet.text = this.wpInfo.bulletCount[1].ToString();
						}
					}
					else if (button == 50 && this.wpInfo.bulletCount[1] - this.wpInfo.infoGun.bind >= 0)
					{
						this.wpInfo.bulletCount[1] -= this.wpInfo.infoGun.bind;
						this.wpInfo.typeBBullet.text = this.wpInfo.bulletCount[1].ToString();
					}
					// Cost and weight are recomputed after any of buttons 47–50, even when the
					// press was refused.
					this.WeaponInfoDisplayCostWeight();
				}
				else if (button >= 51 && button <= 52)
				{
					// Before the shell picker opens, each type button is enabled or greyed out
					// according to whether infoGun.bulletUsed marks that type.
					for (int i = 0; i < this.wpInfo.typeButtons.Length; i++)
					{
						if (this.wpInfo.infoGun.bulletUsed[i])
						{
							this.wpInfo.typeButtons[i].disabled = false;
							this.wpInfo.typeButtons[i].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						}
						else
						{
							this.wpInfo.typeButtons[i].disabled = true;
							this.wpInfo.typeButtons[i].guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.5f);
						}
					}
					if (button == 51)
					{
						// The picker is placed at the icon's right edge and vertical middle.
						// pixelInset is treated as an offset from the screen centre and turned
						// into a 0–1 fraction: with a width of 800, x -100 and width 50, the x
						// position is (-100+50+400)/800 = 0.4375.
						this.wpInfo.shellSelect.transform.position = new Vector3((this.wpInfo.typeAIcon.pixelInset.x + this.wpInfo.typeAIcon.pixelInset.width + Screen.width / 2f) / Screen.width, (this.wpInfo.typeAIcon.pixelInset.y + this.wpInfo.typeAIcon.pixelInset.height / 2f + Screen.height / 2f) / Screen.height, this.wpInfo.shellSelect.transform.position.z);
						// aTypeChange records which side the next pick from buttons 16–21 will
						// set: side A for button 51, side B for button 52.
						this.wpInfo.aTypeChange = true;
					}
					else if (button == 52)
					{
						this.wpInfo.shellSelect.transform.position = new Vector3((this.wpInfo.typeBIcon.pixelInset.x + this.wpInfo.typeBIcon.pixelInset.width + Screen.width / 2f) / Screen.width, (this.wpInfo.typeBIcon.pixelInset.y + this.wpInfo.typeBIcon.pixelInset.height / 2f + Screen.height / 2f) / Screen.height, this.wpInfo.shellSelect.transform.position.z);
						this.wpInfo.aTypeChange = false;
					}
					this.wpInfo.shellSelect.SetActive(true);
					this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, this.wpInfo.shellSelect.transform.localPosition.z - 0.5f);
				}
				else if (button == 53)
				{
					// Button 53 closes the weapon info panel and hands control back to the
					// modification panel.
					this.wpInfo.infoPanel.SetActive(false);
					this.ReturnModPanelData(false);
				}
				else if (button >= 99 && button <= 102)
				{
					if (button == 99)
					{
						// Reset uses the gun's default counts times bind while the buy set is
						// shown, and otherwise the counts and types already mounted in that set.
						if (this.wpInfo.buySet.activeSelf)
						{
							this.wpInfo.bulletCount[0] = this.wpInfo.infoGun.defaultBulletCount[0] * this.wpInfo.infoGun.bind;
							this.wpInfo.bulletCount[1] = this.wpInfo.infoGun.defaultBulletCount[1] * this.wpInfo.infoGun.bind;
							this.wpInfo.bulletType[0] = this.wpInfo.infoGun.defaultBulletType[0];
							this.wpInfo.bulletType[1] = this.wpInfo.infoGun.defaultBulletType[1];
						}
						else
						{
							this.wpInfo.bulletCount[0] = Wars_SceneElements.docks[this.wpInfo.dock].data.gunMounted[this.wpInfo.sets].bullets[0];
							this.wpInfo.bulletCount[1] = Wars_SceneElements.docks[this.wpInfo.dock].data.gunMounted[this.wpInfo.sets].bullets[1];
							this.wpInfo.bulletType[0] = Wars_SceneElements.docks[this.wpInfo.dock].data.gunMounted[this.wpInfo.sets].bulletType[0];
							this.wpInfo.bulletType[1] = Wars_SceneElements.docks[this.wpInfo.dock].data.gunMounted[this.wpInfo.sets].bulletType[1];
						}
						this.wpInfo.typeABullet.text = this.wpInfo.bulletCount[0].ToString();
						this.wpInfo.typeBBullet.text = this.wpInfo.bulletCount[1].ToString();
						this.wpInfo.typeAIcon.texture = this.bulletTypes[this.wpInfo.bulletType[0]];
						this.wpInfo.typeBIcon.texture = this.bulletTypes[this.wpInfo.bulletType[1]];
						this.WeaponInfoDisplayCostWeight();
					}
					else if (button == 100)
					{
						this.ShowMessageBox(157, 3, true);
					}
					else if (button >= 101)
					{
						// Button 101 changes a mounted gun and button 102 buys a new one. For 101,
						// changed becomes true at the first count or type that differs from the
						// mounted data; a purchase always counts as changed.
						bool changed = false;
						if (button == 101)
						{
							for (int j = 0; j < 2; j++)
							{
								if (this.wpInfo.bulletCount[j] != Wars_SceneElements.docks[this.wpInfo.dock].data.gunMounted[this.wpInfo.sets].bullets[j])
								{
									changed = true;
									break;
								}
								if (this.wpInfo.bulletType[j] != Wars_SceneElements.docks[this.wpInfo.dock].data.gunMounted[this.wpInfo.sets].bulletType[j])
								{
									changed = true;
									break;
								}
							}
						}
						else
						{
							changed = true;
						}
						// The checks run in this order: money, displacement over the maximum of
						// the ship at dockUse, gun level over ship level, and then whether
						// anything changed. Only the first failure is shown.
						if (this.wpInfo.totalCost > this.moneyN)
						{
							this.ShowMessageBox(26, 2, true);
						}
						else if (this.wpInfo.displacement > Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].maxDisplace)
						{
							this.ShowMessageBox(27, 2, true);
						}
						else if (this.wpInfo.infoGun.level > Wars_SceneElements.docks[Wars_SceneElements.dockUse].level)
						{
							this.ShowMessageBox(156, 2, true);
						}
						else if (changed)
						{
							this.ShowMessageBox(24, 1, true);
							if (button == 101)
							{
								// A change resends the gun already mounted with the new shell
								// setup, while a purchase sends infoGun's id.
								base.networkView.RPC("PlayerModifyGunData", RPCMode.Server, new object[]
								{
									this.wpInfo.dock,
									Wars_SceneElements.docks[this.wpInfo.dock].shipID,
									this.wpInfo.sets,
									Wars_SceneElements.docks[this.wpInfo.dock].data.gunMounted[this.wpInfo.sets].gunData.gunID,
									this.wpInfo.bulletType[0],
									this.wpInfo.bulletCount[0],
									this.wpInfo.bulletType[1],
									this.wpInfo.bulletCount[1],
									this.dialogue.number
								});
							}
							else
							{
								// A new gun can be bought only into an empty set. If the slot
								// already holds a gun, box 202 takes the wait box's place and
								// nothing is sent.
								if (Wars_SceneElements.docks[this.wpInfo.dock].data.gunMounted[this.wpInfo.sets] != null)
								{
									this.ClearTopMessage();
									this.ShowMessageBox(202, 2, true);
									return;
								}
								base.networkView.RPC("PlayerModifyGunData", RPCMode.Server, new object[]
								{
									this.wpInfo.dock,
									Wars_SceneElements.docks[this.wpInfo.dock].shipID,
									this.wpInfo.sets,
									this.wpInfo.infoGun.gunID,
									this.wpInfo.bulletType[0],
									this.wpInfo.bulletCount[0],
									this.wpInfo.bulletType[1],
									this.wpInfo.bulletCount[1],
									this.dialogue.number
								});
							}
							// The info panel closes as soon as the request is sent.
							this.wpInfo.infoPanel.SetActive(false);
						}
						else
						{
							// Pressing apply with no change shows box 25 and sends nothing.
							this.ShowMessageBox(25, 2, true);
						}
					}
				}
			}
			else if (button >= 16 && button <= 21)
			{
				// Buttons 16–21 map to shell types 0–5; for example 18 gives type 2. The type goes
				// to side A or B as aTypeChange says.
				int shellType = button - 16;
				if (this.wpInfo.aTypeChange)
				{
					this.wpInfo.bulletType[0] = shellType;
					this.wpInfo.typeAIcon.texture = this.bulletTypes[this.wpInfo.bulletType[0]];
				}
				else
				{
					this.wpInfo.bulletType[1] = shellType;
					this.wpInfo.typeBIcon.texture = this.bulletTypes[this.wpInfo.bulletType[1]];
				}
				this.wpInfo.shellSelect.SetActive(false);
				// Once the picker closes, the dimmer returns to just behind the info panel.
				this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, this.wpInfo.infoPanel.transform.localPosition.z - 0.5f);
			}
			else if (button >= 54 && button <= 55)
			{
				if (button == 54)
				{
					// Button 54 picks the basic armor view and 55 the advanced one. Each resets
					// the edited values and redraws the current deck or belt view.
					this.modPanel.advanced = false;
					this.ArmorDataReset();
					this.ModDisplayArmorPanel(this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.ArmorDeck);
				}
				else
				{
					this.modPanel.advanced = true;
					this.ArmorDataReset();
					this.ModDisplayArmorPanel(this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.ArmorDeck);
				}
			}
			else if (button >= 58 && button <= 65)
			{
				// A release on any of buttons 58–65 stops the armor step timer.
				this.activeArmorTimer = false;
				this.addArmorTimer = 0f;
			}
			else if (button >= 97 && button <= 98)
			{
				if (button == 97)
				{
					// Only the view on screen is compared, three values each for deck or belt, and
					// the loop stops at the first difference.
					bool armorChanged = false;
					for (int k = 0; k < 3; k++)
					{
						if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.ArmorDeck)
						{
							if (this.modPanel.deckArmor[k] != Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.deckArmor[k])
							{
								armorChanged = true;
								break;
							}
						}
						else if (this.modPanel.beltArmor[k] != Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.beltArmor[k])
						{
							armorChanged = true;
							break;
						}
					}
					// Money and displacement are checked before the change test. A valid change
					// sends the deck or belt request that matches the view and closes the panel.
					if (this.modPanel.modCost > this.moneyN)
					{
						this.ShowMessageBox(26, 2, true);
					}
					else if (this.modPanel.displacement > Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].maxDisplace)
					{
						this.ShowMessageBox(27, 2, true);
					}
					else if (armorChanged)
					{
						this.ShowMessageBox(24, 1, true);
						if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.ArmorDeck)
						{
							base.networkView.RPC("PlayerModifyArmorDeck", RPCMode.Server, new object[]
							{
								Wars_SceneElements.dockUse,
								Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
								this.modPanel.deckArmor[0],
								this.modPanel.deckArmor[1],
								this.modPanel.deckArmor[2],
								this.dialogue.number
							});
						}
						else if (this.modPanel.displaying == Wars_MenuFunction.ShipModificationPanel.DISPLAYSET.ArmorBelt)
						{
							base.networkView.RPC("PlayerModifyArmorBelt", RPCMode.Server, new object[]
							{
								Wars_SceneElements.dockUse,
								Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
								this.modPanel.beltArmor[0],
								this.modPanel.beltArmor[1],
								this.modPanel.beltArmor[2],
								this.dialogue.number
							});
						}
						this.modPanel.mainPanel.SetActive(false);
					}
					else
					{
						this.ShowMessageBox(25, 2, true);
					}
				}
				else if (button == 98)
				{
					// Button 98 discards the edited armor values.
					this.ArmorDataReset();
				}
			}
			else if (button >= 94 && button <= 96)
			{
				if (button == 94)
				{
					// Button 94 fills every empty material slot (icons 2 and up). For each, it
					// takes the first dock that holds a ship of the required type, is not the ship
					// being upgraded and is not already used. dockUsed keeps one dock from filling
					// two slots.
					for (int icon = 2; icon < this.upBoard.upgradeIcon.Length; icon++)
					{
						if (this.upBoard.assignRequired[icon - 2] == -1)
						{
							for (int dock = 0; dock < Wars_SceneElements.docks.Length; dock++)
							{
								if (Wars_SceneElements.docks[dock].ship != null && Wars_SceneElements.docks[dock].shipID == this.upBoard.upgradeIcon[icon].number && dock != Wars_SceneElements.dockUse && !this.upBoard.dockUsed[dock] && this.upBoard.assignRequired[icon - 2] == -1)
								{
									int requiredSlot = icon - 2;
									this.upBoard.upgradeIcon[icon].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
									this.upBoard.upgradeIcon[icon].slotName.text = Wars_SceneElements.docks[dock].shipName;
									this.upBoard.upgradeIcon[icon].slotName.color = Color.white;
									this.upBoard.upgradeIcon[icon].slotLevel.text = "Lv " + Wars_SceneElements.docks[dock].level;
									this.upBoard.upgradeIcon[icon].slotLevel.color = Color.red;
									// The ship list shows 5 entries starting at listStart, so a
									// used dock is greyed only if it is visible; with listStart 3,
									// dock 5 is list entry 2.
									int listSlot = dock - this.upBoard.listStart;
									if (dock < this.upBoard.listStart + 5 && dock >= this.upBoard.listStart)
									{
										this.upBoard.shipSelectList[listSlot].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);
										this.upBoard.shipSelectList[listSlot].slotName.color = new Color(0.1f, 0.1f, 0.1f, 1f);
										this.upBoard.shipSelectList[listSlot].slotLevel.color = new Color(0.1f, 0.1f, 0.1f, 1f);
									}
									this.upBoard.dockUsed[dock] = true;
									this.upBoard.assignRequired[requiredSlot] = dock;
									break;
								}
							}
						}
					}
				}
				else if (button == 95)
				{
					// Button 95 counts the required icons (number not -1) and how many of them
					// have a dock. When all are filled, the level and money checks run before box
					// 29 can confirm.
					int requiredCount = 0;
					int assignedCount = 0;
					for (int icon = 2; icon < this.upBoard.upgradeIcon.Length; icon++)
					{
						if (this.upBoard.upgradeIcon[icon].number != -1)
						{
							requiredCount++;
							if (this.upBoard.assignRequired[icon - 2] != -1)
							{
								assignedCount++;
							}
						}
					}
					if (requiredCount == assignedCount)
					{
						if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].level < this.shipData[this.upBoard.upgradeIcon[1].number].shipData[0].requiredLevel)
						{
							this.ShowMessageBox(156, 2, true);
						}
						else if (this.moneyN < this.shipData[this.upBoard.upgradeIcon[1].number].shipData[0].cost)
						{
							this.ShowMessageBox(26, 2, true);
						}
						else
						{
							this.ShowMessageBox(29, 3, true);
						}
					}
					else
					{
						// When material is missing, box 30 gets the names of the unfilled required
						// ships: the first after a space, then a line break, the second, and the
						// third after " , ".
						this.ShowMessageBox(30, 2, true, ((this.upBoard.upgradeIcon[2].number == -1 || this.upBoard.assignRequired[0] != -1) ? string.Empty : (" " + this.dialogue.shipName[this.upBoard.upgradeIcon[2].number])) + "\n" + ((this.upBoard.upgradeIcon[3].number == -1 || this.upBoard.assignRequired[1] != -1) ? string.Empty : this.dialogue.shipName[this.upBoard.upgradeIcon[3].number]) + ((this.upBoard.upgradeIcon[4].number == -1 || this.upBoard.assignRequired[2] != -1) ? string.Empty : (" , " + this.dialogue.shipName[this.upBoard.upgradeIcon[4].number])));
					}
				}
				else if (button == 96)
				{
					// Button 96 closes the upgrade board and returns to the modification panel.
					this.upBoard.upgradeBoard.SetActive(false);
					this.ReturnModPanelData(false);
				}
			}
			else if (button == 103)
			{
				// A ship over its maximum displacement cannot open the battle menu.
				if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].ship != null && Wars_SceneElements.docks[Wars_SceneElements.dockUse].displacement > Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].maxDisplace)
				{
					this.ShowMessageBox(27, 2, true);
					return;
				}
				if (!this.battleModeBoard.activeSelf)
				{
					// The battle mode board opens for a solo player (-1) or a squad leader (0); a
					// squad member (above 0) gets box 319.
					if (this.dialogue.squad.playerPos <= 0)
					{
						this.battleModeBoard.SetActive(true);
						this.battleWaiting.battleButton.gameObject.SetActive(false);
						this.blackScreen.gameObject.SetActive(true);
						this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, this.battleModeBoard.transform.position.z - 0.5f);
					}
					else if (this.dialogue.squad.playerPos > 0)
					{
						this.ShowMessageBox(319, 2, true);
					}
				}
			}
			else if (button >= 106 && button <= 107)
			{
				// With pTime nonzero, the repair time is cut to 70% and truncated; 500 seconds
				// becomes 350.
				int repairTime = (this.pTime == 0) ? Wars_SceneElements.docks[Wars_SceneElements.dockUse].repairTime : ((int)((float)Wars_SceneElements.docks[Wars_SceneElements.dockUse].repairTime * 0.7f));
				if (button == 106)
				{
					// The normal fee is 150 per minute of repair time, counting whole minutes plus
					// one; under a minute costs 150. For 350 seconds, 350/60 is 5, so the fee is
					// 900. The same formula is worked out again for the RPC argument.
					int normalCost = (repairTime / 60 <= 0) ? 150 : ((repairTime / 60 + 1) * 150);
					if (normalCost > this.moneyN)
					{
						this.ShowMessageBox(26, 2, true);
					}
					else
					{
						base.networkView.RPC("RepairWithNormal", RPCMode.Server, new object[]
						{
							Wars_SceneElements.dockUse,
							(repairTime / 60 <= 0) ? 150 : ((repairTime / 60 + 1) * 150),
							this.dialogue.number
						});
						this.ShowMessageBox(20, 1, true);
					}
				}
				else if (button == 107)
				{
					// The gold fee is one per hour, counting whole hours plus one: 3599 seconds
					// cost 1 and 7200 seconds cost 3.
					int goldCost = (repairTime / 60 / 60 <= 0) ? 1 : ((repairTime / 60 / 60 + 1) * 1);
					if (goldCost > this.moneyG)
					{
						this.ShowMessageBox(26, 2, true);
					}
					else
					{
						base.networkView.RPC("RepairWithGold", RPCMode.Server, new object[]
						{
							Wars_SceneElements.dockUse,
							(repairTime / 60 / 60 <= 0) ? 1 : ((repairTime / 60 / 60 + 1) * 1),
							this.dialogue.number
						});
						this.ShowMessageBox(20, 1, true);
					}
				}
			}
			else if (button == 109)
			{
				// nullDock takes the index of the first dock with no ship. A free dock leads to
				// box 57 and the naming flow; otherwise box 50 is shown.
				for (int dockIndex = 0; dockIndex < Wars_SceneElements.docks.Length; dockIndex++)
				{
					if (Wars_SceneElements.docks[dockIndex].ship == null)
					{
						this.nullDock = dockIndex;
						break;
					}
				}
				if (this.nullDock != -1)
				{
					this.ShowMessageBox(57, 3, true);
				}
				else
				{
					this.ShowMessageBox(50, 2, true);
				}
			}
			else if (button == 111)
			{
				// Button 111 closes the shop if it is open.
				if (this.shop.mainPanel.activeSelf)
				{
					this.shop.mainPanel.SetActive(false);
					this.blackScreen.gameObject.SetActive(false);
				}
			}
			else if (button >= 112 && button <= 116)
			{
				this.ShipClickFunction(button - 113);
			}
			else if (button == 131)
			{
				// Button 131 closes the battle mode board and brings back the battle button.
				this.battleModeBoard.SetActive(false);
				this.battleWaiting.battleButton.gameObject.SetActive(true);
				this.blackScreen.gameObject.SetActive(false);
			}
			else if (button == 130)
			{
				// Starting a battle is refused for squad members.
				if (this.dialogue.squad.playerPos > 0)
				{
					this.ShowMessageBox(319, 2, true);
				}
				else
				{
					if (this.dialogue.squad.playerPos == 0)
					{
						// A leader needs every occupied seat to be ready. playerShipSQ is offset
						// by one from playerReady because slot 0 of playerShipSQ is the leader,
						// and a seat counts as occupied when its entry is not -1.
						for (int squadSlot = 0; squadSlot < this.dialogue.squad.playerReady.Length; squadSlot++)
						{
							if (!this.dialogue.squad.playerReady[squadSlot] && this.dialogue.squad.playerShipSQ[squadSlot + 1] != -1)
							{
								this.ShowMessageBox(331, 2, true);
								return;
							}
						}
					}
					if (this.CheckHasGun())
					{
						if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].repairTime > 0)
						{
							this.ShowMessageBox(150, 2, true);
							return;
						}
						// By now playerPos is 0 or -1, so only a leader with a squad rating above
						// 80 is sent through box 170, which repeats the connection check.
						if (this.dialogue.squad.playerPos >= 0 && this.dialogue.squad.battleRating > 80)
						{
							this.ShowMessageBox(170, 3, true);
							return;
						}
						if (global::UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
						{
							this.ShowMessageBox(31, 1, true);
							this.battleWaiting.dockUse = Wars_SceneElements.dockUse;
							base.networkView.RPC("RequestBattleSlot", RPCMode.Server, new object[]
							{
								Wars_SceneElements.dockUse,
								this.platform,
								this.dialogue.number
							});
							this.allowRoomDisplay = true;
						}
						else
						{
							this.ShowMessageBox(52, 3, true);
						}
					}
					else if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].repairTime != 0)
					{
						// A ship with no usable gun gets box 38 or 39 while repairing, depending
						// on its repair flag, and box 32 otherwise.
						this.ShowMessageBox(Wars_SceneElements.docks[Wars_SceneElements.dockUse].repair ? 38 : 39, 2, true);
					}
					else
					{
						this.ShowMessageBox(32, 2, true);
					}
					// The board closes after every outcome that reaches here; the early returns
					// above leave it open.
					this.battleModeBoard.SetActive(false);
					this.battleWaiting.battleButton.gameObject.SetActive(true);
					this.blackScreen.gameObject.SetActive(false);
				}
			}
			else if (button == 129)
			{
				// Button 129 opens the tutorial under the same squad rule as box 67.
				if (this.dialogue.squad.playerPos > -1)
				{
					this.ShowMessageBox(321, 2, true);
				}
				else
				{
					this.changeScene = true;
					AdMobManager.instance.hide();
					this.targetScene = "TutorialWars";
					this.dialogue.needTutorial = false;
					this.battleModeBoard.SetActive(false);
					this.ClearTopMessage();
				}
			}
			else if (button == 128)
			{
				if (this.dialogue.squad.playerPos > -1)
				{
					this.ShowMessageBox(320, 2, true);
				}
				else
				{
					this.battleModeBoard.SetActive(false);
					this.mission.listStart = 0;
					for (int tabIndex = 0; tabIndex < this.mission.nationTab.Length; tabIndex++)
					{
						this.mission.nationTab[tabIndex].transform.localPosition = new Vector3(this.mission.nationTab[tabIndex].transform.position.x, this.mission.nationTab[tabIndex].transform.position.y, this.mission.mainPanel.transform.position.z - 1f);
					}
					// The mission tab follows the ship's nation: nations 1 and 3 open tab 1, and 0
					// and 2 open tab 0. Any other nation keeps the last mission.nation.
					if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].nation == 1 || Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].nation == 3)
					{
						this.mission.nation = 1;
					}
					else if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].nation == 0 || Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].nation == 2)
					{
						this.mission.nation = 0;
					}
					this.mission.missNum = 0;
					this.DisplayMissionBoard(this.mission.nation, 0, string.Empty, string.Empty, -1, -1, string.Empty, string.Empty, -1, -1, 0);
				}
			}
			else if (button == 124)
			{
				// Button 124 closes the mission board, frees its map texture and clears both picks
				// before CheckBattleButton updates the battle button.
				this.mission.map.UnloadTexture();
				this.mission.mainPanel.SetActive(false);
				this.blackScreen.gameObject.SetActive(false);
				this.mission.selected[1] = (this.mission.selected[0] = -1);
				this.CheckBattleButton();
			}
			else if (button == 125)
			{
				// The mission ship list shows 5 entries, so listStart can rise only while 5 more
				// docks remain; with 8 owned docks it stops at 3.
				if (this.mission.listStart + 5 < Wars_SceneElements.dockOwned)
				{
					this.mission.listStart++;
					this.MissionListPlayShip(this.mission.listStart);
				}
			}
			else if (button == 126)
			{
				if (this.mission.listStart - 1 > -1)
				{
					this.mission.listStart--;
					this.MissionListPlayShip(this.mission.listStart);
				}
			}
			else if (button == 127)
			{
				// A mission needs at least the first ship picked. Mode 2 is sent when a second
				// ship is picked, and mode 1 otherwise.
				if (this.mission.selected[0] == -1)
				{
					this.ShowMessageBox(122, 2, true);
					return;
				}
				base.networkView.RPC("PlayerRequestMission", RPCMode.Server, new object[]
				{
					(this.mission.selected[1] != -1) ? 2 : 1,
					this.mission.nation,
					this.mission.missNum,
					this.dialogue.number
				});
				this.ShowMessageBox(24, 1, true);
			}
			else if (button == 132)
			{
				// Switching nation tabs (buttons 132, 133, 183, 184) does something only when the
				// tab changes. It clears both picks, puts the old tab back at the panel's z minus
				// 1, and redraws from the first mission and list entry.
				if (this.mission.nation != 0)
				{
					this.mission.selected[1] = (this.mission.selected[0] = -1);
					this.mission.nationTab[this.mission.nation].transform.localPosition = new Vector3(this.mission.nationTab[this.mission.nation].transform.position.x, this.mission.nationTab[this.mission.nation].transform.position.y, this.mission.mainPanel.transform.position.z - 1f);
					this.mission.nation = 0;
					this.mission.missNum = 0;
					this.mission.listStart = 0;
					this.DisplayMissionBoard(this.mission.nation, this.mission.missNum, string.Empty, string.Empty, -1, -1, string.Empty, string.Empty, -1, -1, 0);
				}
			}
			else if (button == 133)
			{
				if (this.mission.nation != 1)
				{
					this.mission.selected[1] = (this.mission.selected[0] = -1);
					this.mission.nationTab[this.mission.nation].transform.localPosition = new Vector3(this.mission.nationTab[this.mission.nation].transform.position.x, this.mission.nationTab[this.mission.nation].transform.position.y, this.mission.mainPanel.transform.position.z - 1f);
					this.mission.nation = 1;
					this.mission.missNum = 0;
					this.mission.listStart = 0;
					this.DisplayMissionBoard(this.mission.nation, this.mission.missNum, string.Empty, string.Empty, -1, -1, string.Empty, string.Empty, -1, -1, 0);
				}
			}
			else if (button == 134)
			{
				if (!this.shop.mainPanel.activeSelf)
				{
					this.DisplayShopElements(0);
				}
			}
			else if (button == 135 && !this.chatBoard.chatBoardActive)
			{
				if (!this.clickButton[137].gameObject.activeSelf)
				{
					this.clickButton[137].gameObject.SetActive(true);
				}
			}
			else if (button == 136 && !this.chatBoard.chatBoardActive)
			{
				this.clickButton[136].UnloadTexture();
				this.clickButton[136].gameObject.SetActive(false);
			}
			else if (button == 137)
			{
				this.clickButton[137].gameObject.SetActive(false);
			}
			else if (button == 138)
			{
				this.ListWeaponSelection(this.wpInfo.dock, this.wpInfo.sets);
			}
			else if (button == 141)
			{
				if (!this.settingBoard.useSetting)
				{
					this.settingBoard.ActiveSettings();
				}
			}
			else if (button == 142)
			{
				// Box 46 is not stacked twice; the Count check keeps an empty buffer from being
				// indexed.
				if (this.messageBuffer.Count == 0 || this.messageBuffer[0].message != 46)
				{
					this.ShowMessageBox(46, 3, true);
				}
			}
			else if (button == 139)
			{
				// Button 139 turns the community view on and closes the menu.
				this.useCommunity = true;
				this.menuDown = false;
			}
			else if (button == 140)
			{
				if (!this.techTree.activeSelf)
				{
					// The tech tree opens at its first page.
					this.techTree.gameObject.SetActive(true);
					this.techTree.GetComponent<Wars_TechTree>().LoadTechTree(0);
				}
			}
			else if (button == 143)
			{
				// Mission paging stays inside the selected nation's missions array.
				if (this.mission.missNum + 1 < this.missionData.nationMission[this.mission.nation].missions.Length)
				{
					this.mission.missNum++;
					this.DisplayMissionBoard(this.mission.nation, this.mission.missNum, string.Empty, string.Empty, -1, -1, string.Empty, string.Empty, -1, -1, 0);
				}
			}
			else if (button == 144)
			{
				if (this.mission.missNum - 1 >= 0)
				{
					this.mission.missNum--;
					this.DisplayMissionBoard(this.mission.nation, this.mission.missNum, string.Empty, string.Empty, -1, -1, string.Empty, string.Empty, -1, -1, 0);
				}
			}
			else if (button == 145)
			{
				// Opens one of three external videos chosen by the system language: Chinese,
				// Japanese, or any other.
				if (global::UnityEngine.Application.systemLanguage == SystemLanguage.Chinese)
				{
					global::UnityEngine.Application.OpenURL("http://www.youtube.com/watch?v=_ubk-rbsWGA");
				}
				else if (global::UnityEngine.Application.systemLanguage == SystemLanguage.Japanese)
				{
					global::UnityEngine.Application.OpenURL("http://www.youtube.com/watch?v=m3oAEpjhTps");
				}
				else
				{
					global::UnityEngine.Application.OpenURL("http://www.youtube.com/watch?v=S5LohdcRIoo");
				}
			}
			else if (button == 146)
			{
				// Forward moves between shop levels 3→4, 4→7 and 5→6, and button 147 reverses each
				// of these. Other levels do nothing.
				if (this.shop.shopLevel == 3)
				{
					this.DisplayShopElements(4);
				}
				else if (this.shop.shopLevel == 5)
				{
					this.DisplayShopElements(6);
				}
				else if (this.shop.shopLevel == 4)
				{
					this.DisplayShopElements(7);
				}
			}
			else if (button == 147)
			{
				if (this.shop.shopLevel == 4)
				{
					this.DisplayShopElements(3);
				}
				else if (this.shop.shopLevel == 6)
				{
					this.DisplayShopElements(5);
				}
				else if (this.shop.shopLevel == 7)
				{
					this.DisplayShopElements(4);
				}
			}
			else if (button == 148)
			{
				if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].ship != null)
				{
					// The paid rename costs trunc(cost × 0.025) + 1; a ship costing 10000 gives
					// 251. That fee is shown in box 239 with ")" added.
					if (this.moneyN >= (int)(Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].cost * 0.025f) + 1)
					{
						this.nameEntered = string.Empty;
						this.ShowMessageBox(239, 3, true, (int)(Wars_SceneElements.docks[Wars_SceneElements.dockUse].data.shipData.shipData[0].cost * 0.025f) + 1 + ")");
						this.naming = true;
					}
					else
					{
						this.ShowMessageBox(26, 2, true);
					}
				}
			}
			else if (button == 150)
			{
				// Button 150 opens the research board at entry 0 if it is not already open, and
				// 151 closes it with its texture and the dimmer.
				if (!this.r_researchBorad.mainBoard.gameObject.activeSelf)
				{
					this.LoadResearchBoard(0);
				}
			}
			else if (button == 151)
			{
				if (this.r_researchBorad.mainBoard.gameObject.activeSelf)
				{
					this.r_researchBorad.mainBoard.UnloadTexture();
					this.r_researchBorad.mainBoard.gameObject.SetActive(false);
					this.blackScreen.gameObject.SetActive(false);
				}
			}
			else if (button == 161)
			{
				// The research list shows 5 ships and scrolls by one within dockOwned.
				if (this.r_researchBorad.i_startWith - 1 >= 0)
				{
					this.r_researchBorad.i_startWith--;
					this.ListResearchShip(this.r_researchBorad.i_startWith);
				}
			}
			else if (button == 162)
			{
				if (this.r_researchBorad.i_startWith + 5 < Wars_SceneElements.dockOwned)
				{
					this.r_researchBorad.i_startWith++;
					this.ListResearchShip(this.r_researchBorad.i_startWith);
				}
			}
			else if (button >= 163 && button <= 167)
			{
				if (this.r_researchBorad.mainBoard.gameObject.activeSelf)
				{
					// Buttons 163–167 pick research entries 0–4 while the board is open.
					this.LoadResearchBoard(button - 163);
				}
			}
			else if (button == 152)
			{
				// Research needs a chosen dock and a nonzero amount. The money check uses
				// trunc(amount × 1.25), so 400 needs 500, while the server is sent the amount
				// itself.
				if (this.r_researchBorad.i_dockUse != -1 && this.r_researchBorad.i_useREXP != 0)
				{
					if ((int)(this.r_researchBorad.i_useREXP * 1.25f) > this.moneyN)
					{
						this.ShowMessageBox(26, 2, true);
					}
					else
					{
						base.networkView.RPC("PlayerResearchShip", RPCMode.Server, new object[]
						{
							this.r_researchBorad.i_dockUse,
							this.r_researchBorad.i_useREXP,
							this.dialogue.number
						});
						this.ShowMessageBox(24, 1, true);
						if (this.r_researchBorad.mainBoard.gameObject.activeSelf)
						{
							this.r_researchBorad.mainBoard.UnloadTexture();
							this.r_researchBorad.mainBoard.gameObject.SetActive(false);
							this.blackScreen.gameObject.SetActive(false);
						}
					}
				}
			}
			else if (button == 173)
			{
				// The community flag and the button's texture flip together.
				this.useCommunity = !this.useCommunity;
				this.clickButton[173].guiTexture.texture = ((!this.useCommunity) ? this.clickButton[173].normal : this.clickButton[173].mclick);
			}
			else if (button == 174)
			{
				// Creating or joining a squad needs a selected dock; without one, box 327 is
				// shown.
				if (Wars_SceneElements.dockUse != -1)
				{
					this.ShowMessageBox(326, 3, true);
					this.nameEntered = string.Empty;
					this.naming = true;
				}
				else
				{
					this.ShowMessageBox(327, 2, true);
				}
			}
			else if (button == 175)
			{
				if (Wars_SceneElements.dockUse != -1)
				{
					this.ShowMessageBox(328, 3, true);
					this.nameEntered = string.Empty;
					this.naming = true;
				}
				else
				{
					this.ShowMessageBox(327, 2, true);
				}
			}
			else if (button == 176)
			{
				// At position 0 this button invites a player by name. For any other position it
				// toggles ready, with the same dock, gun, repair and connection gates as a battle
				// start; off a local-area connection, box 332 repeats the toggle.
				if (this.dialogue.squad.playerPos == 0)
				{
					this.ShowMessageBox(330, 3, true);
					this.nameEntered = string.Empty;
					this.naming = true;
				}
				else if (Wars_SceneElements.dockUse == -1)
				{
					this.ShowMessageBox(327, 2, true);
					return;
				}
				else if (this.CheckHasGun())
				{
					if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].repairTime > 0)
					{
						this.ShowMessageBox(150, 2, true);
						return;
					}
					if (global::UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
					{
						base.networkView.RPC("PlayerSetSquadReady", RPCMode.Server, new object[]
						{
							Wars_SceneElements.dockUse,
							Wars_SceneElements.docks[Wars_SceneElements.dockUse].shipID,
							this.dialogue.squad.sqNum,
							this.dialogue.squad.playerPos,
							!this.dialogue.squad.playerReady[this.dialogue.squad.playerPos - 1],
							this.dialogue.number
						});
					}
					else
					{
						this.ShowMessageBox(332, 3, true);
					}
				}
				else if (Wars_SceneElements.docks[Wars_SceneElements.dockUse].repairTime != 0)
				{
					this.ShowMessageBox(Wars_SceneElements.docks[Wars_SceneElements.dockUse].repair ? 38 : 39, 2, true);
				}
				else
				{
					this.ShowMessageBox(32, 2, true);
				}
			}
			else if (button == 177)
			{
				// Leaving a squad shows box 318 until the server replies.
				this.ShowMessageBox(318, 1, true);
				base.networkView.RPC("PlayerLeaveSquad", RPCMode.Server, new object[]
				{
					this.dialogue.number
				});
			}
			else if (button >= 178 && button <= 182)
			{
				// Only the leader can kick. Buttons 178–182 send seats 1–5; for example 180 kicks
				// seat 3.
				if (this.dialogue.squad.playerPos == 0)
				{
					base.networkView.RPC("SquadKickPlayer", RPCMode.Server, new object[]
					{
						button - 177,
						this.dialogue.squad.sqNum,
						this.dialogue.number
					});
				}
			}
			else if (button == 183)
			{
				if (this.mission.nation != 2)
				{
					this.mission.selected[0] = (this.mission.selected[1] = -1);
					this.mission.nationTab[this.mission.nation].transform.localPosition = new Vector3(this.mission.nationTab[this.mission.nation].transform.position.x, this.mission.nationTab[this.mission.nation].transform.position.y, this.mission.mainPanel.transform.position.z - 1f);
					this.mission.nation = 2;
					this.mission.missNum = 0;
					this.mission.listStart = 0;
					this.DisplayMissionBoard(this.mission.nation, this.mission.missNum, string.Empty, string.Empty, -1, -1, string.Empty, string.Empty, -1, -1, 0);
				}
			}
			else if (button == 184)
			{
				if (this.mission.nation != 3)
				{
					this.mission.selected[0] = (this.mission.selected[1] = -1);
					this.mission.nationTab[this.mission.nation].transform.localPosition = new Vector3(this.mission.nationTab[this.mission.nation].transform.position.x, this.mission.nationTab[this.mission.nation].transform.position.y, this.mission.mainPanel.transform.position.z - 1f);
					this.mission.nation = 3;
					this.mission.missNum = 0;
					this.mission.listStart = 0;
					this.DisplayMissionBoard(this.mission.nation, this.mission.missNum, string.Empty, string.Empty, -1, -1, string.Empty, string.Empty, -1, -1, 0);
				}
			}
			else if (button == 186)
			{
				// Button 186 resends the stored purchase like box 374, but with shopLevel 1
				// instead of 0.
				this.canPurchase = true;
				this.ShowMessageBox(130, 1, true);
				this.lastJson = PlayerPrefs.GetString("jsonCode");
				this.shop.shopClick = PlayerPrefs.GetInt("LastPurchase");
				this.shop.shopLevel = 1;
				this.shop.mainPanel.SetActive(false);
				this.blackScreen.gameObject.SetActive(false);
				this.jsonTime = 0f;
				base.networkView.RPC("PlayerRequestBuy", RPCMode.Server, new object[]
				{
					this.shop.shopLevel,
					this.shop.shopClick,
					this.lastJson,
					this.platform,
					this.dialogue.number
				});
			}
			else if (button == 187)
			{
				// Button 187 hides nonLanguageBG[26].
				this.nonLanguageBG[26].gameObject.SetActive(false);
			}
		}
		// Every call that reaches this point, including one with no matching branch, stops the
		// armor step timer. Calls that return early skip it.
		if (this.activeArmorTimer)
		{
			this.activeArmorTimer = false;
			this.addArmorTimer = 0f;
		}
	}
}
