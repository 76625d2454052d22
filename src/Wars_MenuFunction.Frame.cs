/*
 * Runs the menu scene frame by frame. It feeds queued gun and armor data in one entry per frame,
 * fades the opening screen out, and fades a loading screen in before a scene change. It also
 * slides the pulldown menu and community board, moves the dock camera, and finishes drag-and-drop
 * of ship icons onto the upgrade, mission and research boards. repairTimer adds up frame time and,
 * about once a second, drives the dock repair, pTime and cancel countdowns. Early returns fix the
 * order: the fade-out blocks everything until menuStart is true, a scene change blocks the rest,
 * and an open tech tree stops menus, camera and input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Wars_MenuFunction : Wars_SceneElements
{
	/// <summary>
	/// Called by Unity once per frame; its branches depend on panel active states and flags set
	/// elsewhere in the class.
	/// </summary>
	private void Update()
	{
		// Only the entry at gunBufferCounter is tried this frame. An entry that ApplyGunBuffer
		// accepts (returns true) is removed, and a rejected one stays in the list to be tried
		// again on a later pass.
		if (gunBuffer.Count > 0)
		{
			if (ApplyGunBuffer(gunBuffer[gunBufferCounter]))
			{
				gunBuffer.Remove(gunBuffer[gunBufferCounter]);
			}
			gunBufferCounter++;
			// The index wraps to 0 on reaching the current Count, so three entries are visited 0,
			// 1, 2, 0; checking after a removal keeps the index inside the shorter list.
			if (gunBufferCounter >= gunBuffer.Count)
			{
				gunBufferCounter = 0;
			}
		}
		// Same round-robin as the gun buffer, with ApplyArmorData deciding whether an entry is
		// consumed.
		if (armorBuffer.Count > 0)
		{
			if (ApplyArmorData(armorBuffer[armorBufferCounter]))
			{
				armorBuffer.Remove(armorBuffer[armorBufferCounter]);
			}
			armorBufferCounter++;
			if (armorBufferCounter >= armorBuffer.Count)
			{
				armorBufferCounter = 0;
			}
		}
		// Start-up fade: alpha drops 1 per second, so a fully opaque overlay clears in about a
		// second, and nothing below runs until then.
		if (!menuStart)
		{
			dialogue.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, dialogue.guiTexture.color.a - Time.deltaTime * 1f);
			if (dialogue.guiTexture.color.a <= 0f)
			{
				dialogue.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0f);
				dialogue.guiTexture.enabled = false;
				// The texture is unloaded and the reference set to null; the scene-change branch
				// tests for null to know it must load a loading screen.
				Resources.UnloadAsset(dialogue.guiTexture.texture);
				dialogue.guiTexture.texture = null;
				Resources.UnloadUnusedAssets();
				menuStart = true;
			}
			return;
		}
		// Scene change: alpha rises 0.2 per second, so fading from 0 to the 0.5 threshold takes
		// about 2.5 seconds.
		if (changeScene)
		{
			if (dialogue.guiTexture.texture == null)
			{
				dialogue.guiTexture.enabled = true;
				// Random.Range with int arguments excludes the upper bound, so the index is always
				// 0 to Length-1; the path includes the language folder.
				dialogue.guiTexture.texture = (Resources.Load("Interface/" + dialogue.language + "/" + dialogue.loadScreen[UnityEngine.Random.Range(0, dialogue.loadScreen.Length)]) as Texture);
			}
			dialogue.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, dialogue.guiTexture.color.a + Time.deltaTime * 0.2f);
			// Music fades against the overlay: alpha 0 gives volume 0.5, alpha 0.3 gives 0.2, and
			// alpha 0.5 gives silence.
			bgm.volume = Mathf.Clamp(0.5f - dialogue.guiTexture.color.a, 0f, 0.5f);
			if (dialogue.guiTexture.color.a >= 0.5f)
			{
				dialogue.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 2f);
				textUse[85].gameObject.SetActive(true);
				// The server is told the player left chat only when connected, the chat board is
				// open and the AlwaysChat preference is 0.
				if (Network.connections.Length > 0 && chatBoard.chatBoardActive && PlayerPrefs.GetInt("AlwaysChat") == 0)
				{
					base.networkView.RPC("PlayerLeaveChatRoom", RPCMode.Server, chatBoard.native, dialogue.number);
				}
				Application.LoadLevel(targetScene);
			}
			return;
		}
		// connectionStage moves to 1 right after Connect, so later frames do not call it again
		// while the stage stays 1; each attempt is counted.
		if (reconnect && connectionStage == 0)
		{
			Network.Connect("203.0.113.10", 3478, "SERVER_PASSWORD_PLACEHOLDER");
			connectAttempted++;
			connectionStage = 1;
		}
		// While the tech tree is open, the slides, camera and mouse handling below are all skipped
		// for the frame.
		if (techTree.activeSelf)
		{
			return;
		}
		// The pulldown is activated before it moves so it is visible during the slide. It moves
		// 0.8 units per second and is clamped at y = 1 so it cannot overshoot.
		if (menuDown)
		{
			if (pulldownMenu.position.y > 1f)
			{
				if (!pulldownMenu.gameObject.activeSelf)
				{
					pulldownMenu.gameObject.SetActive(true);
				}
				pulldownMenu.position = new Vector3(pulldownMenu.position.x, pulldownMenu.position.y - 0.8f * Time.deltaTime, pulldownMenu.position.z);
				if (pulldownMenu.position.y < 1f)
				{
					pulldownMenu.position = new Vector3(pulldownMenu.position.x, 1f, pulldownMenu.position.z);
				}
			}
		}
		else if (!menuDown && pulldownMenu.position.y < pulldownValue)
		{
			// Sliding back, it stops at pulldownValue and is only deactivated after reaching it.
			pulldownMenu.position = new Vector3(pulldownMenu.position.x, pulldownMenu.position.y + 0.8f * Time.deltaTime, pulldownMenu.position.z);
			if (pulldownMenu.position.y >= pulldownValue)
			{
				if (pulldownMenu.gameObject.activeSelf)
				{
					pulldownMenu.gameObject.SetActive(false);
				}
				pulldownMenu.position = new Vector3(pulldownMenu.position.x, pulldownValue, pulldownMenu.position.z);
			}
		}
		// The community board slides left at 1.5 per second to communityMove. Its texture is
		// activated and loaded in the current language when the slide begins.
		if (useCommunity)
		{
			if (community.mainBoard.position.x > communityMove)
			{
				if (!community.boardTexture.gameObject.activeSelf)
				{
					community.boardTexture.gameObject.SetActive(true);
					community.boardTexture.LoadTexture(dialogue.language);
				}
				community.mainBoard.position = new Vector3(community.mainBoard.position.x - 1.5f * Time.deltaTime, community.mainBoard.position.y, community.mainBoard.position.z);
				if (community.mainBoard.position.x < communityMove)
				{
					community.mainBoard.position = new Vector3(communityMove, community.mainBoard.position.y, community.mainBoard.position.z);
				}
			}
		}
		else if (!useCommunity && community.mainBoard.position.x < 1f)
		{
			// Returning to x = 1, the board texture is deactivated and unloaded only once fully
			// back.
			community.mainBoard.position = new Vector3(community.mainBoard.position.x + 1.5f * Time.deltaTime, community.mainBoard.position.y, community.mainBoard.position.z);
			if (community.mainBoard.position.x > 1f)
			{
				community.mainBoard.position = new Vector3(1f, community.mainBoard.position.y, community.mainBoard.position.z);
				if (community.boardTexture.gameObject.activeSelf)
				{
					community.boardTexture.gameObject.SetActive(false);
					community.boardTexture.UnloadTexture();
				}
			}
		}
		// A dockUse of -1 means no dock is selected. Otherwise the camera heads to dockPos[1] at
		// (horizontal distance × 5 + 1) per second: 2 units away gives 11 per second, easing off
		// near the target but never below 1.
		if (dockUse != -1)
		{
			camPos = dockPos[1].position;
			float distance = Vector2.Distance(new Vector2(camPos.x, camPos.z), new Vector2(camTrans.position.x, camTrans.position.z));
			camTrans.position = Vector3.MoveTowards(camTrans.position, camPos, (distance * 5f + 1f) * Time.deltaTime);
			// While the button is held and nothing was clicked, the camera turns about y by half
			// the horizontal mouse move: 40 pixels turns it 20 degrees.
			if (mouseHold[0] && lastPos[0].x != Input.mousePosition.x && lastClick[0] == null)
			{
				camTrans.eulerAngles = new Vector3(0f, camTrans.eulerAngles.y + (Input.mousePosition.x - lastPos[0].x) * 0.5f, 0f);
			}
		}
		MousePositionCheck(0, Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			MouseDownCheck(0);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			int i;
			// A release with an active drag icon is resolved by the open board, checked in order:
			// upgrade, then mission, then research. Without a drag, the release is treated as a
			// button click.
			if (upBoard.upgradeDrag.gameObject.activeSelf)
			{
				if (upBoard.upgradeBoard.activeSelf)
				{
					// A dragID below 5 means a ship-list row (0–4) was dragged; 5 and above means
					// an already assigned slot, whose index is dragID - 5.
					if (upBoard.dragID < 5)
					{
						bool accepted = false;
						// The drop targets are icons 2–4. A drop is accepted only over an icon
						// whose required ship ID matches the dragged dock's shipID.
						for (i = 2; i < 5; i++)
						{
							if (upBoard.upgradeIcon[i].number != -1 && docks[upBoard.shipSelectList[upBoard.dragID].number].shipID == upBoard.upgradeIcon[i].number && upBoard.upgradeIcon[i].slotDisplay.GetComponent<Wars_MenuButtons>().CheckMouseOver(Input.mousePosition))
							{
								upBoard.upgradeDrag.gameObject.SetActive(false);
								upBoard.upgradeIcon[i].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
								upBoard.upgradeIcon[i].slotName.text = docks[upBoard.shipSelectList[upBoard.dragID].number].shipName;
								upBoard.upgradeIcon[i].slotName.color = Color.white;
								upBoard.upgradeIcon[i].slotLevel.text = "Lv " + docks[upBoard.shipSelectList[upBoard.dragID].number].level;
								upBoard.upgradeIcon[i].slotLevel.color = Color.red;
								upBoard.shipSelectList[upBoard.dragID].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);
								upBoard.shipSelectList[upBoard.dragID].slotName.color = new Color(0.1f, 0.1f, 0.1f, 1f);
								upBoard.shipSelectList[upBoard.dragID].slotLevel.color = new Color(0.1f, 0.1f, 0.1f, 1f);
								// listStart + dragID turns the visible row into an absolute dock
								// index.
								upBoard.dockUsed[upBoard.listStart + upBoard.dragID] = true;
								accepted = true;
								// assignRequired 0–2 pairs with icons 2–4. An empty slot just
								// takes the ship. An occupied one first frees its old ship: the
								// ship's row is relit if visible (rows 0–4) and dockUsed is
								// cleared.
								if (upBoard.assignRequired[i - 2] == -1)
								{
									upBoard.assignRequired[i - 2] = upBoard.shipSelectList[upBoard.dragID].number;
									break;
								}
								int listRow = upBoard.assignRequired[i - 2] - upBoard.listStart;
								if (listRow > -1 && listRow < 5)
								{
									upBoard.shipSelectList[listRow].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
									upBoard.shipSelectList[listRow].slotName.color = Color.white;
									upBoard.shipSelectList[listRow].slotLevel.color = Color.red;
								}
								upBoard.dockUsed[upBoard.assignRequired[i - 2]] = false;
								upBoard.assignRequired[i - 2] = upBoard.shipSelectList[upBoard.dragID].number;
								break;
							}
						}
						// A drop outside every matching icon cancels the drag.
						if (!accepted)
						{
							upBoard.upgradeDrag.gameObject.SetActive(false);
							upBoard.dragID = -1;
						}
					}
					else
					{
						// For dragID 5, icon index is 5 - 3 = 2 and assignRequired index is 5 - 5
						// = 0. The icon reverts to a grey placeholder naming the required ship,
						// and the freed dock's row is relit.
						int iconSlot = upBoard.dragID - 3;
						upBoard.upgradeIcon[iconSlot].slotDisplay.guiTexture.color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
						upBoard.upgradeIcon[iconSlot].slotName.text = shipData[upBoard.upgradeIcon[iconSlot].number].objectName;
						upBoard.upgradeIcon[iconSlot].slotName.color = new Color(0.5f, 0.5f, 0.5f, 1f);
						upBoard.upgradeIcon[iconSlot].slotLevel.text = string.Empty;
						int listRow = upBoard.assignRequired[upBoard.dragID - 5] - upBoard.listStart;
						if (listRow > -1 && listRow < 5)
						{
							upBoard.shipSelectList[listRow].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
							upBoard.shipSelectList[listRow].slotName.color = Color.white;
							upBoard.shipSelectList[listRow].slotLevel.color = Color.red;
						}
						upBoard.dockUsed[upBoard.assignRequired[upBoard.dragID - 5]] = false;
						upBoard.assignRequired[upBoard.dragID - 5] = -1;
						upBoard.upgradeDrag.gameObject.SetActive(false);
					}
				}
				else if (mission.mainPanel.activeSelf)
				{
					// Mission panel: the dragged ship is tested against each selectShip slot until
					// one lies under the pointer.
					bool onSlot = false;
					for (int j = 0; j < mission.selectShip.Length; j++)
					{
						if (mission.selectShip[j].slotDisplay.GetComponent<Wars_MenuButtons>().CheckMouseOver(Input.mousePosition))
						{
							if (upBoard.dragID < 5)
							{
								// A listed ship is taken only if some mounted gun has bullets[0] +
								// bullets[1] above 0 and it is not under repair; otherwise message
								// 32 or 150 is shown.
								bool hasAmmo = false;
								for (int k = 0; k < docks[mission.shipSelectList[upBoard.dragID].number].data.gunMounted.Length; k++)
								{
									if (docks[mission.shipSelectList[upBoard.dragID].number].data.gunMounted[k] != null && docks[mission.shipSelectList[upBoard.dragID].number].data.gunMounted[k].bullets[0] + docks[mission.shipSelectList[upBoard.dragID].number].data.gunMounted[k].bullets[1] > 0)
									{
										hasAmmo = true;
										break;
									}
								}
								if (!hasAmmo)
								{
									ShowMessageBox(32, 2, true);
								}
								else if (docks[mission.shipSelectList[upBoard.dragID].number].repairTime > 0)
								{
									ShowMessageBox(150, 2, true);
								}
								else
								{
									// currentDis is the running total displacement of the selected
									// ships. Replacing a 1000 ship with a 1500 one in a 3000 total
									// gives 3500.
									if (mission.selected[j] != -1)
									{
										mission.currentDis -= docks[mission.selected[j]].displacement;
									}
									mission.selected[j] = mission.shipSelectList[upBoard.dragID].number;
									mission.currentDis += docks[mission.shipSelectList[upBoard.dragID].number].displacement;
									// Slot 0 is shown as the flagship and slot 1 as the escort.
									// The other slot's values are read back from its displayed
									// texts, with the label prefix and "Lv " stripped; an empty
									// level counts as 0.
									if (j == 0)
									{
										DisplayMissionBoard(mission.nation, mission.missNum, dialogue.playerName, docks[mission.shipSelectList[upBoard.dragID].number].shipName, docks[mission.shipSelectList[upBoard.dragID].number].shipID, docks[mission.shipSelectList[upBoard.dragID].number].level, mission.selectShip[1].slotName.text, mission.escortShip.text.Replace(dialogue.sentence[82] + "  ", string.Empty), mission.selectShip[1].number, (!(mission.selectShip[1].slotLevel.text == string.Empty)) ? int.Parse(mission.selectShip[1].slotLevel.text.Replace("Lv ", string.Empty)) : 0, mission.currentDis);
									}
									else
									{
										DisplayMissionBoard(mission.nation, mission.missNum, mission.selectShip[0].slotName.text, mission.flagShip.text.Replace(dialogue.sentence[81] + "  ", string.Empty), mission.selectShip[0].number, (!(mission.selectShip[0].slotLevel.text == string.Empty)) ? int.Parse(mission.selectShip[0].slotLevel.text.Replace("Lv ", string.Empty)) : 0, dialogue.playerName, docks[mission.shipSelectList[upBoard.dragID].number].shipName, docks[mission.shipSelectList[upBoard.dragID].number].shipID, docks[mission.shipSelectList[upBoard.dragID].number].level, mission.currentDis);
									}
								}
							}
							// onSlot is set even when the ship was rejected, so dropping an
							// assigned ship back onto a slot never clears it.
							onSlot = true;
							break;
						}
					}
					// An assigned ship dragged off every slot is removed: its displacement is
					// subtracted, its selection set to -1, and its side redrawn empty.
					if (!onSlot && upBoard.dragID > 4)
					{
						int slotIndex = upBoard.dragID - 5;
						mission.currentDis -= docks[mission.selected[slotIndex]].displacement;
						mission.selected[slotIndex] = -1;
						if (slotIndex == 0)
						{
							DisplayMissionBoard(mission.nation, mission.missNum, string.Empty, string.Empty, -1, 0, mission.selectShip[1].slotName.text, mission.escortShip.text.Replace(dialogue.sentence[82] + "  ", string.Empty), mission.selectShip[1].number, (!(mission.selectShip[1].slotLevel.text == string.Empty)) ? int.Parse(mission.selectShip[1].slotLevel.text.Replace("Lv ", string.Empty)) : 0, mission.currentDis);
						}
						else
						{
							DisplayMissionBoard(mission.nation, mission.missNum, mission.selectShip[0].slotName.text, mission.flagShip.text.Replace(dialogue.sentence[81] + "  ", string.Empty), mission.selectShip[0].number, (!(mission.selectShip[0].slotLevel.text == string.Empty)) ? int.Parse(mission.selectShip[0].slotLevel.text.Replace("Lv ", string.Empty)) : 0, string.Empty, string.Empty, -1, 0, mission.currentDis);
						}
					}
					upBoard.upgradeDrag.gameObject.SetActive(false);
					upBoard.dragID = -1;
				}
				else if (r_researchBorad.mainBoard.gameObject.activeSelf)
				{
					// Research board: a list row dropped on the research slot becomes the research
					// ship, with its row dimmed and its texture, name and level copied to the
					// slot.
					if (upBoard.dragID < 5 && r_researchBorad.researchShip.slotDisplay.GetComponent<Wars_MenuButtons>().CheckMouseOver(Input.mousePosition))
					{
						r_researchBorad.dragShip[upBoard.dragID].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);
						r_researchBorad.dragShip[upBoard.dragID].slotName.color = new Color(0.1f, 0.1f, 0.1f, 1f);
						r_researchBorad.dragShip[upBoard.dragID].slotLevel.color = new Color(0.1f, 0.1f, 0.1f, 1f);
						r_researchBorad.researchShip.slotDisplay.guiTexture.texture = r_researchBorad.dragShip[upBoard.dragID].slotDisplay.guiTexture.texture;
						r_researchBorad.researchShip.slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						r_researchBorad.researchShip.slotName.text = docks[r_researchBorad.dragShip[upBoard.dragID].number].shipName;
						r_researchBorad.researchShip.slotName.color = Color.white;
						r_researchBorad.researchShip.slotLevel.text = "Lv " + docks[r_researchBorad.dragShip[upBoard.dragID].number].level;
						r_researchBorad.researchShip.slotLevel.color = Color.red;
						// The previous ship's row is lit again only if it is among the five rows shown.
						if (r_researchBorad.i_dockUse - r_researchBorad.i_startWith > -1 && r_researchBorad.i_dockUse - r_researchBorad.i_startWith < 5)
						{
							r_researchBorad.dragShip[r_researchBorad.i_dockUse - r_researchBorad.i_startWith].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
							r_researchBorad.dragShip[r_researchBorad.i_dockUse - r_researchBorad.i_startWith].slotName.color = Color.white;
							r_researchBorad.dragShip[r_researchBorad.i_dockUse - r_researchBorad.i_startWith].slotLevel.color = Color.red;
						}
						// i_dockUse holds the absolute dock index; subtracting i_startWith gives
						// its visible row, which is why the range 0–4 is tested above.
						r_researchBorad.i_dockUse = r_researchBorad.dragShip[upBoard.dragID].number;
						r_researchBorad.i_level = docks[r_researchBorad.dragShip[upBoard.dragID].number].level;
						r_researchBorad.t_level.text = "Lv " + docks[r_researchBorad.dragShip[upBoard.dragID].number].level;
						// Bar width = exp / tonew[level + 1] × f_barWidth. For example, 300 of
						// 1200 needed with a width of 200 gives 50 pixels.
						r_researchBorad.t_bar.pixelInset = new Rect(r_researchBorad.t_bar.pixelInset.x, r_researchBorad.t_bar.pixelInset.y, (float)docks[r_researchBorad.i_dockUse].exp / (float)paths.tonew[r_researchBorad.i_level + 1] * r_researchBorad.f_barWidth, r_researchBorad.t_bar.pixelInset.height);
						// The research experience in use is reset, and the texts show the nation's
						// available total with a cost of 0.
						r_researchBorad.i_useREXP = 0;
						r_researchBorad.t_rexp.text = rEXP.nationREXP[r_researchBorad.i_useNation].ToString();
						r_researchBorad.t_cost.text = "0";
					}
					else if (upBoard.dragID == 5 && !r_researchBorad.researchShip.slotDisplay.GetComponent<Wars_MenuButtons>().CheckMouseOver(Input.mousePosition))
					{
						// Dragging the research ship (dragID 5) out of the slot clears it and
						// relights its list row if visible. The level, bar and counters are reset.
						r_researchBorad.researchShip.slotDisplay.guiTexture.texture = null;
						r_researchBorad.researchShip.slotName.text = string.Empty;
						r_researchBorad.researchShip.slotLevel.text = string.Empty;
						if (r_researchBorad.i_dockUse - r_researchBorad.i_startWith > -1 && r_researchBorad.i_dockUse - r_researchBorad.i_startWith < 5)
						{
							r_researchBorad.dragShip[r_researchBorad.i_dockUse - r_researchBorad.i_startWith].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
							r_researchBorad.dragShip[r_researchBorad.i_dockUse - r_researchBorad.i_startWith].slotName.color = Color.white;
							r_researchBorad.dragShip[r_researchBorad.i_dockUse - r_researchBorad.i_startWith].slotLevel.color = Color.red;
						}
						r_researchBorad.i_dockUse = -1;
						r_researchBorad.i_level = 0;
						r_researchBorad.t_level.text = string.Empty;
						r_researchBorad.t_bar.pixelInset = new Rect(r_researchBorad.t_bar.pixelInset.x, r_researchBorad.t_bar.pixelInset.y, 0f, r_researchBorad.t_bar.pixelInset.height);
						r_researchBorad.i_useREXP = 0;
						r_researchBorad.t_rexp.text = rEXP.nationREXP[r_researchBorad.i_useNation].ToString();
						r_researchBorad.t_cost.text = "0";
					}
					upBoard.upgradeDrag.gameObject.SetActive(false);
					upBoard.dragID = -1;
				}
			}
			else
			{
				// No drag in progress, so the release is handled as an ordinary click.
				MouseUpAsButtonCheck(0);
			}
		}
		// Extra ship icons are unloaded once the modification panel leaves the Upgrade view;
		// clearing the flag makes this happen once.
		if (extraIcon && modPanel.displaying != ShipModificationPanel.DISPLAYSET.Upgrade)
		{
			UnloadUnusedShipIcon();
			extraIcon = false;
		}
		if (upBoard.upgradeDrag.gameObject.activeSelf)
		{
			// The drag icon follows the mouse in viewport units (pixels divided by screen size),
			// shifted by mouseShift.
			upBoard.upgradeDrag.transform.position = new Vector3(Input.mousePosition.x / Screen.width + upBoard.mouseShift.x, Input.mousePosition.y / Screen.height + upBoard.mouseShift.y, upBoard.upgradeDrag.transform.position.z);
		}
		if (battleWaiting.mainPanel.activeSelf)
		{
			// The room timer counts down, and text is shown only while at least one player is
			// present; "F0" rounds to whole seconds.
			if (battleWaiting.roomTimer > 0f)
			{
				battleWaiting.roomTimer -= Time.deltaTime;
				if (battleWaiting.totalPlayer > 0)
				{
					battleWaiting.timerText.text = dialogue.sentence[94] + battleWaiting.roomTimer.ToString("F0") + dialogue.sentence[95];
				}
				else
				{
					battleWaiting.timerText.text = string.Empty;
				}
			}
			else
			{
				battleWaiting.timerText.text = dialogue.sentence[99];
			}
		}
		// repairTimer runs from 0 to about 1 before the once-a-second block resets it, so it also
		// acts as a pulse. bgTexture 9 and 12 fade up to alpha 0.5 each second.
		repairTimer += Time.deltaTime;
		if (bgTexture[9].gameObject.activeSelf)
		{
			bgTexture[9].guiTexture.color = new Color(bgTexture[9].guiTexture.color.r, bgTexture[9].guiTexture.color.g, bgTexture[9].guiTexture.color.b, repairTimer * 0.5f);
		}
		if (bgTexture[12].gameObject.activeSelf)
		{
			bgTexture[12].guiTexture.color = new Color(bgTexture[12].guiTexture.color.r, bgTexture[12].guiTexture.color.g, bgTexture[12].guiTexture.color.b, repairTimer * 0.5f);
		}
		if (upBoard.upgradeBoard.activeSelf)
		{
			for (int i = 0; i < 3; i++)
			{
				// Upgrade icons whose required ship is not yet assigned have their names pulse
				// with alpha equal to repairTimer.
				if (upBoard.upgradeIcon[i + 2].number != -1 && upBoard.assignRequired[i] == -1)
				{
					upBoard.upgradeIcon[i + 2].slotName.color = new Color(upBoard.upgradeIcon[i + 2].slotName.color.r, upBoard.upgradeIcon[i + 2].slotName.color.g, upBoard.upgradeIcon[i + 2].slotName.color.b, repairTimer);
				}
			}
		}
		if (repairTimer >= 1f)
		{
			// pTime counts down in seconds. When it reaches 0, the texture is detached from the
			// bar before being unloaded, the bar is hidden, and the manager singleton's show() is
			// called.
			if (pTime > 0)
			{
				pTime--;
				pText.text = GetTimeFormTimeStamp(pTime);
				if (pTime <= 0)
				{
					Texture texture = pBar.guiTexture.texture;
					pBar.guiTexture.texture = null;
					pBar.normal = null;
					Resources.UnloadAsset(texture);
					pBar.gameObject.SetActive(false);
					AdMobManager.instance.show();
				}
			}
			// The reward board is loaded only when rewards are pending and no board exists.
			if (dialogue.reward.Count > 0 && rewardBoard == null)
			{
				LoadRewardBoard();
			}
			// Each dock's repairTime falls by one per second. For the selected dock, reaching 1
			// decrements repairCounter; at 0 the counter is rearmed to 5 and the server is told
			// the repair finished.
			for (int i = 0; i < docks.Length; i++)
			{
				if (docks[i].repairTime > 0)
				{
					docks[i].repairTime--;
					if (docks[i].repairTime == 1 && i == dockUse)
					{
						docks[i].repairCounter--;
						if (docks[i].repairCounter == 0)
						{
							docks[i].repairCounter = 5;
							base.networkView.RPC("PlayerDockRepairFinish", RPCMode.Server, i, dialogue.number);
						}
					}
				}
			}
			repairTimer = 0f;
			// The repair display refreshes only while the selected dock is still repairing.
			if (repairPanel.mainPanel.activeSelf && dockUse != -1 && docks[dockUse].repairTime > 0)
			{
				DisplayRepairTime();
			}
			// bgTexture[9] is shown only when none of the first dockOwned docks holds a ship.
			bool hasShip = false;
			for (int i = 0; i < dockOwned; i++)
			{
				if (docks[i].ship != null)
				{
					hasShip = true;
					if (bgTexture[9].gameObject.activeSelf)
					{
						bgTexture[9].gameObject.SetActive(false);
					}
					break;
				}
			}
			if (!hasShip)
			{
				bgTexture[9].gameObject.SetActive(true);
			}
			// While waiting for a battle, cancelTimer counts seconds. At 120 it enables button 104
			// and stops counting.
			if (battleWaiting.mainPanel.activeSelf && cancelTimer < 120)
			{
				cancelTimer++;
				if (cancelTimer >= 120)
				{
					clickButton[104].gameObject.SetActive(true);
				}
			}
		}
		// While activeArmorTimer is set, a held button repeats every 0.1 seconds. A button counts
		// as held while its texture is its mclick texture, and the first match wins, so there is
		// one action per tick.
		if (activeArmorTimer)
		{
			addArmorTimer += Time.deltaTime;
			if (addArmorTimer >= 0.1)
			{
				addArmorTimer = 0f;
				if (clickButton[58].guiTexture.texture == clickButton[58].mclick)
				{
					SetArmorValue(false);
				}
				else if (clickButton[59].guiTexture.texture == clickButton[59].mclick)
				{
					SetArmorValue(true);
				}
				else if (clickButton[60].guiTexture.texture == clickButton[60].mclick)
				{
					SetArmorValue(false, 0);
				}
				else if (clickButton[61].guiTexture.texture == clickButton[61].mclick)
				{
					SetArmorValue(false, 1);
				}
				else if (clickButton[62].guiTexture.texture == clickButton[62].mclick)
				{
					SetArmorValue(false, 2);
				}
				else if (clickButton[63].guiTexture.texture == clickButton[63].mclick)
				{
					SetArmorValue(true, 0);
				}
				else if (clickButton[64].guiTexture.texture == clickButton[64].mclick)
				{
					SetArmorValue(true, 1);
				}
				else if (clickButton[65].guiTexture.texture == clickButton[65].mclick)
				{
					SetArmorValue(true, 2);
				}
				else if (clickButton[153].guiTexture.texture == clickButton[153].mclick)
				{
					ResearchShip(false);
				}
				else if (clickButton[154].guiTexture.texture == clickButton[154].mclick)
				{
					ResearchShip(true);
				}
			}
		}
		// While buying is allowed and message 130 is first in the buffer, a pending json is sent
		// to the server once, kept in lastJson and cleared. If no new json arrives within 10
		// seconds, lastJson is restored, so the next frame sends it again.
		if (canPurchase && messageBuffer[0].message == 130)
		{
			if (json != string.Empty)
			{
				shop.mainPanel.SetActive(false);
				blackScreen.gameObject.SetActive(false);
				base.networkView.RPC("PlayerRequestBuy", RPCMode.Server, shop.shopLevel, shop.shopClick, json, platform, dialogue.number);
				lastJson = json;
				json = string.Empty;
				jsonTime = 0f;
			}
			else
			{
				jsonTime += Time.deltaTime;
				if (jsonTime >= 10f)
				{
					json = lastJson;
				}
			}
		}
	}

	/// <summary>
	/// The name field appears only after the start-up fade and while naming. TextField caps input
	/// at 15 characters, and its return value must be stored back or edits are lost.
	/// </summary>
	private void OnGUI()
	{
		if (menuStart && naming)
		{
			GUI.skin = menuGUI;
			nameEntered = GUI.TextField(usernameField, nameEntered, 15);
		}
	}
}
