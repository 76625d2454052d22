/*
 * Sends a left click (mouseID 0, type 3) on a numbered menu button to the matching action of the
 * ship menu. It acts only while menuStart is set, canPurchase is clear, the settings board is not
 * in use and the battle waiting panel is hidden. Button ids fall into ranges: armor steps, weapon
 * slots and weapon picks, the squad ship list and its paging, modification tabs, drag sources for
 * the upgrade, mission and research boards, and research actions. The branches share class state
 * such as dockUse, lastDock, shipListStart and upBoard.dragID.
 */
using UnityEngine;

public partial class Wars_MenuFunction : Wars_SceneElements 
{		
	/// <summary>
	/// Only type 3 does any work; types 5 and 6 break at once and then reach the header check at
	/// the end.
	/// </summary>
	public override void MouseButtonClick(int mouseID, int type, int button)
	{
		if(menuStart)
		{
			if(!canPurchase)
			{
				if(mouseID == 0)
				{
					switch(type)
					{
						case 3:
						{
							if(!settingBoard.useSetting)
							{
								if(!battleWaiting.mainPanel.activeSelf)
								{
									// Buttons 58 and 59 step all armor down or up. 60-62 step one
									// part down and 63-65 step one part up, with index 0-2 (for
									// example, button 61 calls SetArmorValue(false, 1)). Each of
									// these ids first sets activeArmorTimer and zeroes
									// addArmorTimer.
									if(button >= 58 && button <= 65)
									{
										activeArmorTimer = true;
										addArmorTimer = 0;
										if(button == 59)
										{
											SetArmorValue(true);
										}
										else if(button == 58)
										{
											SetArmorValue(false);
										}
										else if(button >= 60 && button <= 62)
										{
											SetArmorValue(false, (button -60));
										}
										else if(button >= 63 && button <= 65)
										{
											SetArmorValue(true, (button - 63));
										}
									}
									else if(button >= 0 && button <= 7)
									{
										// slot[button].number maps the on-screen slot to a mount
										// index of the current dock. A filled mount shows its
										// weapon info, and an empty one opens the weapon list.
										if(docks[dockUse].data.gunMounted[slot[button].number] != null)
										{
											DisplayRelatedWeaponInfo(dockUse, slot[button].number);
										}
										else
										{
											ListWeaponSelection(dockUse, slot[button].number);
										}
									}
									//wepaon selection
									else if(button >= 8 && button <= 15)
									{
										wpSelector.wpSelectBox.SetActive(false);
										if(modPanel.mainPanel.activeSelf)
											modPanel.mainPanel.SetActive(false);
										// The list index is the button offset plus eight per page,
										// so button 10 on page 2 picks listedGun[2 + 16] =
										// listedGun[18].
										DisplayRelatedWeaponInfo(wpSelector.listedGun[button - 8 + (wpSelector.wpSelectPage * 8)], wpSelector.use, wpSelector.sets);
									}
									//squad screen
									else if(button >= 22 && button <= 28)
									{
										// Buttons 22-26 select one of five visible ship slots, and
										// 27 and 28 page the list.
										if(button < 27)
										{

											// playerPos is 1-based, with 0 meaning not in a squad.
											// Selection is blocked only when the player is in a
											// squad and already marked ready.
											if(!(dialogue.squad.playerPos > 0 && dialogue.squad.playerReady[dialogue.squad.playerPos - 1]))
											{
												if(!headerSelect.activeSelf)
													headerSelect.SetActive(true);
												int selectID = button-22;
												shipListSlot = selectID;
												// Slot 2 with shipListStart 3 selects dock 5.
												dockUse = shipListSlot + shipListStart;
												
												// Gives a screen fraction for the header's x. Slot 0
												// aligns to the background's width, and the other
												// slots use their own pixelInset.x.
												float headerPos = (selectID == 0)? (Screen.width-nonLanguageBG[0].pixelInset.width)/Screen.width : (Screen.width+shipList[selectID].slotDisplay.guiTexture.pixelInset.x)/Screen.width;
												headerSelect.transform.position = new Vector3(headerPos, 1, 0);
												
												// Runs only when the selection changes. The new ship
												// is moved to dockPos[1] and shown, and the old one
												// is hidden and returned to dockPos[0].
												if(lastDock != dockUse)
												{
													if(dockUse != -1)
													{
														if(docks[dockUse].ship != null)
														{
															docks[dockUse].ship.transform.position = dockPos[1].position;
															docks[dockUse].ship.transform.rotation = dockPos[1].rotation;
															docks[dockUse].ship.gameObject.SetActive(true);
															// Tells the server which ship this player now uses,
															// with ready set to false. This is sent when not in
															// a squad, or in a squad but not yet ready.
															if((dialogue.squad.playerPos > 0 && !dialogue.squad.playerReady[dialogue.squad.playerPos - 1]) || dialogue.squad.playerPos == 0)
																networkView.RPC("PlayerSetSquadReady", RPCMode.Server, dockUse, docks[dockUse].shipID, dialogue.squad.sqNum, dialogue.squad.playerPos, false, dialogue.number);
														}
													}
													
													if(lastDock != -1)
													{
														if(docks[lastDock].ship != null)
														{
															docks[lastDock].ship.gameObject.SetActive(false);
															docks[lastDock].ship.transform.position = dockPos[0].position;
															docks[lastDock].ship.transform.rotation = dockPos[0].rotation;
														}
													}
													
													if(dockUse != -1)
													{
														if(docks[dockUse].ship != null)
														{
															// Distance is interpolated between camMinDis and
															// camMaxDis by camDisValue and negated to sit behind
															// the ship. For example, 0.5 with min 10 and max 30
															// gives z = -20.
															Camera.main.transform.localPosition = new Vector3(0,docks[dockUse].data.shipData.shipData[0].camHeightMenu,
																(camDisValue *
																(docks[dockUse].data.shipData.shipData[0].camMaxDis - docks[dockUse].data.shipData.shipData[0].camMinDis) +
																docks[dockUse].data.shipData.shipData[0].camMinDis) * -1);
															Camera.main.transform.LookAt(new Vector3(camTrans.position.x,
															camTrans.position.y + docks[dockUse].data.shipData.shipData[0].centerHeightMenu, camTrans.position.z));
														}
														else if(docks[dockUse].ship == null)
														{
															// An empty dock gets no battle button and a fixed
															// camera pose.
															if(battleWaiting.battleButton.gameObject.activeSelf)
																battleWaiting.battleButton.gameObject.SetActive(false);
															
															Camera.main.transform.localPosition = new Vector3(0,8,-30);
															Camera.main.transform.LookAt(new Vector3(camTrans.position.x,
															camTrans.position.y + 4, camTrans.position.z));
														}
													}
													
													// Recording the dock here keeps the next click on
													// the same slot from re-running the show/hide and
													// RPC steps.
													lastDock = dockUse;
												}
												
												//header color set
												
												if(docks[dockUse].repairTime != 0)
												{
													// A nonzero repairTime means the ship is under
													// repair. The mod and new headers are hidden, the
													// repair time is shown, the repair panel opens and
													// the battle button is hidden.
													if(headerSelectMod.activeSelf)
														headerSelectMod.SetActive(false);
													if(headerSelectNew.activeSelf)
														headerSelectNew.SetActive(false);
													
													DisplayRepairTime();
													
													if(!repairPanel.mainPanel.activeSelf)
													{
														repairPanel.mainPanel.SetActive(true);
														blackScreen.gameObject.SetActive(true);
														// Puts the black screen 0.5 in front of the repair
														// panel in z so it covers what lies behind the
														// panel.
														blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
															blackScreen.transform.position.y, repairPanel.mainPanel.transform.position.z - 0.5f);
													}
													
													if(battleWaiting.battleButton.gameObject.activeSelf)
														battleWaiting.battleButton.gameObject.SetActive(false);
												}
												else
												{
													CheckBattleButton();
													
													// A slot number of -1 marks an empty slot, which
													// shows headerSelectNew instead of the mod header.
													if(shipList[selectID].number != -1)
													{
														if(docks[shipList[selectID].number].ready)
														{
															if(!headerSelectMod.activeSelf)
																headerSelectMod.SetActive(true);
															if(headerSelectNew.activeSelf)
																headerSelectNew.SetActive(false);
															if(bgTexture[9].gameObject.activeSelf)
																bgTexture[9].gameObject.SetActive(false);
															
															// Scans the ship's upgrade targets. The first one
															// whose requiredLevel is at or below the dock's
															// level shows badge bgTexture[12] and stores
															// HasUpgrade = 1. If none qualifies, only the badge
															// is hidden and the stored flag is left as it was.
															if(dialogue.needUpgrade)
															{
																bool hasUpgrade = false;
																for(int i = 0; i < docks[dockUse].data.shipData.shipData[0].upgradeShip.Length; i++)
																{
																	if(shipData[docks[dockUse].data.shipData.shipData[0].upgradeShip[i]].shipData[0].requiredLevel <=
																		docks[dockUse].level)
																	{
																		hasUpgrade = true;
																		bgTexture[12].gameObject.SetActive(true);
																		PlayerPrefs.SetInt("HasUpgrade", 1);
																		break;
																	}
																}
																if(hasUpgrade)
																{
																	bgTexture[12].gameObject.SetActive(true);
																	PlayerPrefs.SetInt("HasUpgrade", 1);
																}
																else
																	bgTexture[12].gameObject.SetActive(false);
															}
														}
														else
														{
															if(headerSelectMod.activeSelf)
																headerSelectMod.SetActive(false);
															if(headerSelectNew.activeSelf)
																headerSelectNew.SetActive(false);
														}
														
														// Closes a repair panel left open from a ship
														// selected earlier.
														if(repairPanel.mainPanel.activeSelf)
														{
															repairPanel.mainPanel.SetActive(false);
															blackScreen.gameObject.SetActive(false);
														}
													}
													else
													{
														if(headerSelectMod.activeSelf)
															headerSelectMod.SetActive(false);
														if(!headerSelectNew.activeSelf)
															headerSelectNew.SetActive(true);
														
														if(repairPanel.mainPanel.activeSelf)
														{
															repairPanel.mainPanel.SetActive(false);
															blackScreen.gameObject.SetActive(false);
														}
													}
												}
												
											}
										}
										else if(button == 27)
										{
											// Five slots are visible, so paging stops once
											// shipListStart + 5 reaches dockOwned. With 8 ships,
											// the start can reach 3 at most.
											if(shipListStart+5 < dockOwned){
												shipListStart++;
												ListPlayerShip(shipListStart);
											}
										}
										else if(button == 28)
										{
											// Keeps shipListStart from going below 0.
											if(shipListStart-1 > -1){
												shipListStart--;
												ListPlayerShip(shipListStart);
											}
										}
									}
									//new ship upgrade selection
									else if(button >= 35 && button <= 39)
									{
										// Modification tabs: 35 shows status, 36 shows main guns,
										// 37 shows armor, 38 shows upgrades and 39 does nothing.
										// Tabs 36-38 are skipped when their view is already
										// displayed.
										if(button == 35)
											ModUpdateShipStatus();
										else if(button == 36)
										{
											if(!(modPanel.displaying == ShipModificationPanel.DISPLAYSET.WeaponMain ||
												modPanel.displaying == ShipModificationPanel.DISPLAYSET.WeaponSub || modPanel.displaying == ShipModificationPanel.DISPLAYSET.WeaponTorp))
											{
												ModUpdateMainGunSets(0);
												modPanel.costText.text = "0";
											}
										}
										else if(button == 37)
										{
											if(!(modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck || modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorBelt))
											{
												// The armor panel opens in advanced mode when any of
												// the three deck or belt values differ from the
												// others.
												if(docks[dockUse].data.deckArmor[0] == docks[dockUse].data.deckArmor[1] && docks[dockUse].data.deckArmor[0] == docks[dockUse].data.deckArmor[2] &&
												   docks[dockUse].data.beltArmor[0] == docks[dockUse].data.beltArmor[1] && docks[dockUse].data.beltArmor[0] == docks[dockUse].data.beltArmor[2])
													modPanel.advanced = false;
												else
													modPanel.advanced = true;
												
												ModDisplayArmorPanel(true);
												modPanel.costText.text = "0";
											}
										}
										else if(button == 38)
										{
											if(modPanel.displaying != ShipModificationPanel.DISPLAYSET.Upgrade)
												ModListShipUpgrades();
										}
										else if(button == 39)
										{
										}
									}
									else if(button >= 40 && button <= 43 || button == 105 || button == 149)
									{
										// 40, 41, 105 and 149 pick the main, sub, torpedo or depth
										// charge set. 42 and 43 fall inside the range but match no
										// branch.
										if(button == 40)
										{
											ModUpdateMainGunSets(0);
										}
										else if (button == 41)
										{
											ModUpdateSubGunSets(0);
										}
										else if(button == 105)
										{
											ModUpdateTorpGunSets(0);
										}
										else if(button == 149)
										{
											ModUpdateDepthChargeSets(0);
										}
									}
									else if(button >= 56 && button <= 57)
									{
										if(button == 56)
										{
											// Both ids reset the armor data first. 56 then opens
											// the panel in advanced mode and 57 in simple mode.
											ArmorDataReset();
											ModDisplayArmorPanel(true);
										}
										else if(button == 57)
										{
											ArmorDataReset();
											ModDisplayArmorPanel(false);
										}
									}
									//upgrade board
									else if(button >= 76 && button <= 83)
									{
										// Upgrade slots 76-83 map to indices 0-7 and only open
										// when a ship is assigned.
										if(upgradeSlot[button-76].number != -1)
											ModShowUpgradeBoard(button-76);
									}
									else if(button >= 84 && button <= 93)
									{
										if(button < 89)
										{
											// Buttons 84-88 start a drag from the ship list with
											// dragID 0-4. A ship whose dock (listStart + offset)
											// is already used cannot be dragged.
											if(upBoard.shipSelectList[button-84].number != -1)
											{
												if(!upBoard.dockUsed[upBoard.listStart + button-84])
												{
													upBoard.dragID = button-84;
													SetUpgradeDragActive(upBoard.shipSelectList[upBoard.dragID].slotDisplay.guiTexture);
												}
											}
										}
										else if(button < 92)
										{
											if(upBoard.assignRequired[button-89] != -1)
											{
												// Buttons 89-91 give dragID 5-7, and the icon index
												// dragID - 5 + 2 runs 2-4. For example, button 90
												// gives dragID 6 and upgradeIcon[3].
												upBoard.dragID = button - 84;
												SetUpgradeDragActive(upBoard.upgradeIcon[upBoard.dragID - 5 + 2].slotDisplay.guiTexture);
											}
										}
										else if(button < 93)
										{
											// 92 pages the upgrade ship list forward under the
											// same five-slot limit, and 93 pages it back.
											if(upBoard.listStart+5 < dockOwned){
												upBoard.listStart++;
												UpgradeListPlayShip(upBoard.listStart, upBoard.showSlot);
											}
										}
										else
										{
											if(upBoard.listStart-1 > -1){
												upBoard.listStart--;
												UpgradeListPlayShip(upBoard.listStart, upBoard.showSlot);
											}
										}
									}
									else if(button >= 117 && button <= 123)
									{
										if(button < 122)
										{
											// Buttons 117-121 drag from the mission ship list with
											// dragID 0-4. Buttons 122-123 drag an already selected
											// ship with dragID 5-6.
											if(mission.shipSelectList[button-117].number != -1)
											{
												upBoard.dragID = button-117;
												SetUpgradeDragActive(mission.shipSelectList[upBoard.dragID].slotDisplay.guiTexture);
											}
										}
										else if(button >= 122)
										{
											if(mission.selected[button-122] != -1)
											{
												upBoard.dragID = button-117;
												SetUpgradeDragActive(mission.selectShip[button-122].slotDisplay.guiTexture);
											}
										}
									}
									else if(button >= 156 && button <= 160)
									{
										// Buttons 156-160 drag a research candidate with dragID
										// 0-4. They skip empty slots and the dock already set as
										// the research ship.
										if(r_researchBorad.dragShip[button-156].number != -1 && r_researchBorad.dragShip[button-156].number != r_researchBorad.i_dockUse)
										{
											upBoard.dragID = button-156;
											SetUpgradeDragActive(r_researchBorad.dragShip[upBoard.dragID].slotDisplay.guiTexture);
										}
									}
									else if(button == 155)
									{
										if(r_researchBorad.i_dockUse != -1)
										{
											// dragID 5 stands for the research ship slot itself,
											// which can only be dragged when one is set.
											upBoard.dragID = 5;
											SetUpgradeDragActive(r_researchBorad.researchShip.slotDisplay.guiTexture);
										}
									}
									else if(button == 153)
									{
										// 153 and 154 call ResearchShip with false or true and
										// zero addArmorTimer as the armor buttons do.
										activeArmorTimer = true;
										addArmorTimer = 0;
										ResearchShip(false);
									}
									else if(button == 154)
									{
										activeArmorTimer = true;
										addArmorTimer = 0;
										ResearchShip(true);
									}
								}
							}
							else
								return;
							break;
						}
						case 5:
						{
							break;
						}	
						case 6:
						{
							break;
						}
					}
					
					// The settings-board case returns before this. Any other id outside 22-33, and
					// the paging ids 27 and 28, hide the selection header. So button 25 keeps the
					// header and button 27 hides it.
					if(!(button >= 22 && button <= 33) || button == 27 || button == 28)
					{
						if(headerSelect.activeSelf)
							headerSelect.SetActive(false);
					}
				}
			}
		}
	}
}
