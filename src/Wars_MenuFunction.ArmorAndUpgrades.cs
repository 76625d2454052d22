/*
 * Drives the ship modification panel for the ship in docks[dockUse]: the torpedo and depth-charge
 * weapon pages, the deck and belt armor editor, the list of upgrade targets and the upgrade board.
 * Each tab method highlights its tab, hides the sub-panel held in modPanel.lastPanel, shows its
 * own, sets modPanel.displaying and then fills slots. Armor edits change only the working copies
 * in modPanel (deckArmor, beltArmor, displacement); the dock's data is read for comparison but
 * never written here. The gunIcon and gunIconLoaded lists form a shared icon cache.
 * ModShowUpgradeBoard hides the main panel and fills the board, which UpgradeListPlayShip then
 * completes.
 */
using UnityEngine;

public partial class Wars_MenuFunction : Wars_SceneElements
{
    /// <summary>
    /// Fills the eight reusable weapon slots with the torpedo mounts shown on the given page. Page
    /// 0 covers positions 0–7, page 1 covers 8–15 and page 2 covers 16–19. The array entry used is
    /// seek - page * 8, so slot[0..7] are shared by all pages. It does nothing while the main panel
    /// is hidden.
    /// </summary>
    public void ModUpdateTorpGunSets(int page)
    {
        if(!modPanel.mainPanel.activeSelf)
        {
            return;
        }
        int targetDockN = dockUse;

        // Tab textures are rewritten only when the weapon tab is not already in its clicked state.
        if (modPanel.weaponTab.guiTexture.texture != modPanel.weaponTab.mclick)
        {
            modPanel.statusTab.guiTexture.texture = modPanel.statusTab.normal;
            modPanel.weaponTab.guiTexture.texture = modPanel.weaponTab.mclick;
            modPanel.armorTab.guiTexture.texture = modPanel.armorTab.normal;
            modPanel.upgradeTab.guiTexture.texture = modPanel.upgradeTab.normal;
            modPanel.camouflageTab.guiTexture.texture = modPanel.camouflageTab.normal;
        }

        // lastPanel holds the sub-panel now visible; it is hidden before the weapon panel takes
        // its place.
        if (modPanel.lastPanel != modPanel.weaponPanel)
        {
            modPanel.lastPanel.SetActive(false);
            modPanel.lastPanel = modPanel.weaponPanel;
            modPanel.weaponPanel.SetActive(true);
        }

        if (modPanel.torpGun.guiTexture.texture != modPanel.torpGun.mclick)
        {
            modPanel.torpGun.guiTexture.texture = modPanel.torpGun.mclick;
            modPanel.mainGun.guiTexture.texture = modPanel.mainGun.normal;
            modPanel.subGun.guiTexture.texture = modPanel.subGun.normal;
            modPanel.depthCharge.guiTexture.texture = modPanel.depthCharge.normal;
        }

        modPanel.displaying = ShipModificationPanel.DISPLAYSET.WeaponTorp;
        modPanel.displaceText.text = dialogue.sentence[96] + " : " + docks[dockUse].displacement + " / " + docks[dockUse].data.shipData.shipData[0].maxDisplace;
        modPanel.weaponPage = page;

        Wars_ShipLocalValue checkDock = docks[targetDockN].data;
        // This resets the displacement preview to the dock's stored value, so any pending armor
        // preview figure is dropped when this page opens.
        modPanel.displacement = docks[targetDockN].displacement;
        modPanel.displaceText.text = dialogue.sentence[96] + " : " + modPanel.displacement + " / " + docks[targetDockN].data.shipData.shipData[0].maxDisplace;
		
        // This caps the page at position 20. For page 1, (1+1)*8 = 16 gives positions 8–15; for
        // page 2, 24 is clipped to 20, so only 16–19 are filled.
        int pageLimit = ((page + 1) * 8 <= 20) ? (page + 1) * 8 : 20;
		for(int seek = page * 8; seek < pageLimit; seek++)
        {
            // Positions past the ship's torpedo mount count are blanked and hidden.
            if (seek >= docks[targetDockN].torpGuns)
            {
				slot[seek - page * 8].SetNullSlot(true);
				slot[seek - page * 8].slotDisplay.SetActive(false);
                continue;
            }
            // Only gun sets that accept TORPEDO or SS_TORPEDO are searched. torpNumber[gunSeek] is
            // the display position given to gun set gunSeek, and the first set that matches this
            // position wins through the break. If no set matches, the slot keeps whatever it
            // showed before.
            for (int gunSeek = 0; gunSeek < checkDock.shipData.gunSets.Length; gunSeek++)
            {
                if (checkDock.shipData.gunSets[gunSeek].availableType[Wars_GlobalGunData.GUNTYPE.TORPEDO] || checkDock.shipData.gunSets[gunSeek].availableType[Wars_GlobalGunData.GUNTYPE.SS_TORPEDO])
                {
                    if (docks[dockUse].torpNumber[gunSeek] == seek)
                    {
						if(!slot[seek - page * 8].slotDisplay.activeSelf)
						{
							slot[seek - page * 8].slotDisplay.SetActive(true);
						}
						
						// slot.number receives the gun-set index, not the display position.
						slot[seek - page * 8].number = gunSeek;
                        // An empty mount shows the numbered placeholder slotNumber[seek], which is
                        // indexed by absolute position rather than by position on the page.
                        if (checkDock.gunMounted[gunSeek] == null)
                        {
							slot[seek - page * 8].slotDisplay.guiTexture.texture = slotNumber[seek];
							slot[seek - page * 8].slotName.text = string.Empty;
                        }
                        else
                        {
							// gunIcon and gunIconLoaded are parallel lists, so the texture for a
							// gun ID sits at the same index as that ID. iconUse is set to Count
							// before both Adds, and that value is exactly the index the new
							// entries receive. Each ID is therefore loaded from Resources once.
							if(!gunIconLoaded.Contains(checkDock.gunMounted[gunSeek].gunData.gunID))
							{
								slot[seek - page * 8].iconUse = gunIconLoaded.Count;
								gunIcon.Add(Resources.Load<Texture>(checkDock.gunMounted[gunSeek].gunData.iconPath));
								gunIconLoaded.Add(checkDock.gunMounted[gunSeek].gunData.gunID);
							}
							else
							{
								slot[seek - page * 8].iconUse = gunIconLoaded.IndexOf(checkDock.gunMounted[gunSeek].gunData.gunID);
							}
							
							slot[seek - page * 8].slotDisplay.guiTexture.texture = gunIcon[slot[seek - page * 8].iconUse];
							// The display name is looked up in gunData by the mounted gun's gunID.
							slot[seek - page * 8].slotName.text = gunData[checkDock.gunMounted[gunSeek].gunData.gunID].gunName;
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same paging and slot layout as ModUpdateTorpGunSets, but limited by dcGuns and matched
    /// through dcNumber against gun sets that accept DEPTH_CHARGE.
    /// </summary>
    public void ModUpdateDepthChargeSets(int page)
    {
        if (!modPanel.mainPanel.activeSelf)
        {
            return;
        }
        int targetDockN = dockUse;
		
		if(modPanel.weaponTab.guiTexture.texture != modPanel.weaponTab.mclick)
		{
			modPanel.statusTab.guiTexture.texture = modPanel.statusTab.normal;
			modPanel.weaponTab.guiTexture.texture = modPanel.weaponTab.mclick;
			modPanel.armorTab.guiTexture.texture = modPanel.armorTab.normal;
			modPanel.upgradeTab.guiTexture.texture = modPanel.upgradeTab.normal;
			modPanel.camouflageTab.guiTexture.texture = modPanel.camouflageTab.normal;
		}
		
		if(modPanel.lastPanel != modPanel.weaponPanel)
		{
			modPanel.lastPanel.SetActive(false);
			modPanel.lastPanel = modPanel.weaponPanel;
			modPanel.weaponPanel.SetActive(true);
		}
		
		if(modPanel.depthCharge.guiTexture.texture != modPanel.depthCharge.mclick)
		{
			modPanel.depthCharge.guiTexture.texture = modPanel.depthCharge.mclick;
			modPanel.torpGun.guiTexture.texture = modPanel.torpGun.normal;
			modPanel.mainGun.guiTexture.texture = modPanel.mainGun.normal;
			modPanel.subGun.guiTexture.texture = modPanel.subGun.normal;
		}
		
		modPanel.displaying = ShipModificationPanel.DISPLAYSET.DepthCharges;
        modPanel.displaceText.text = dialogue.sentence[96] + " : " + docks[dockUse].displacement + " / " + docks[dockUse].data.shipData.shipData[0].maxDisplace;
        modPanel.weaponPage = page;
		
		// As on the torpedo page, the displacement preview goes back to the dock's stored value.
		Wars_ShipLocalValue checkDock = docks[targetDockN].data;
        modPanel.displacement = docks[targetDockN].displacement;
        modPanel.displaceText.text = dialogue.sentence[96] + " : " + modPanel.displacement + " / " + docks[targetDockN].data.shipData.shipData[0].maxDisplace;
        // Same cap as the torpedo page: page 2 ends at position 20, so its last four slots are
        // blanked.
        int pageLimit = ((page + 1) * 8 <= 20) ? (page + 1) * 8 : 20;

        for(int seek = page * 8; seek < pageLimit; seek++)
        {
            if(seek >= docks[targetDockN].dcGuns)
            {
				slot[seek - page * 8].SetNullSlot(true);
				slot[seek - page * 8].slotDisplay.SetActive(false);
				continue;
            }
            for(int gunSeek = 0; gunSeek < checkDock.shipData.gunSets.Length; gunSeek++)
            {
                // Only DEPTH_CHARGE is accepted here; torpedo-capable sets are skipped even when
                // their dcNumber matches.
                if(checkDock.shipData.gunSets[gunSeek].availableType[Wars_GlobalGunData.GUNTYPE.DEPTH_CHARGE])
                {
                    if(docks[dockUse].dcNumber[gunSeek] == seek)
                    {
						if(!slot[seek - page * 8].slotDisplay.activeSelf)
						{
							slot[seek - page * 8].slotDisplay.SetActive(true);
						}
						
						slot[seek - page * 8].number = gunSeek;
						
                        if (checkDock.gunMounted[gunSeek] == null)
                        {
							slot[seek - page * 8].slotDisplay.guiTexture.texture = slotNumber[seek];
							slot[seek - page * 8].slotName.text = string.Empty;
                        }
                        else
                        {
							// This uses the same parallel-list icon cache as the torpedo page, so
							// an icon loaded on either page is reused on the other.
							if(!gunIconLoaded.Contains(checkDock.gunMounted[gunSeek].gunData.gunID))
							{
								slot[seek - page * 8].iconUse = gunIconLoaded.Count;
								gunIcon.Add(Resources.Load<Texture>(checkDock.gunMounted[gunSeek].gunData.iconPath));
								gunIconLoaded.Add(checkDock.gunMounted[gunSeek].gunData.gunID);
							}
							else
							{
								slot[seek - page * 8].iconUse = gunIconLoaded.IndexOf(checkDock.gunMounted[gunSeek].gunData.gunID);
							}
							
							slot[seek - page * 8].slotDisplay.guiTexture.texture = gunIcon[slot[seek - page * 8].iconUse];
							slot[seek - page * 8].slotName.text = gunData[checkDock.gunMounted[gunSeek].gunData.gunID].gunName;
                        }
                        break;
                    }
                }
            }
        }

    }

	/// <summary>
	/// Opens the armor tab on the deck page (deck true) or the belt page (deck false). The working
	/// armor values are copied from the dock only when the panel switches in, so moving between
	/// deck and belt keeps pending edits.
	/// </summary>
	void ModDisplayArmorPanel(bool deck)
	{
		if(!modPanel.mainPanel.activeSelf)
		{
			return;
		}
		
		if(modPanel.armorTab.guiTexture.texture != modPanel.armorTab.mclick)
		{
			modPanel.statusTab.guiTexture.texture = modPanel.statusTab.normal;
			modPanel.weaponTab.guiTexture.texture = modPanel.weaponTab.normal;
			modPanel.armorTab.guiTexture.texture = modPanel.armorTab.mclick;
			modPanel.upgradeTab.guiTexture.texture = modPanel.upgradeTab.normal;
			modPanel.camouflageTab.guiTexture.texture = modPanel.camouflageTab.normal;
		}
		
		if(modPanel.lastPanel != modPanel.armorPanel)
		{
			modPanel.lastPanel.SetActive(false);
			modPanel.lastPanel = modPanel.armorPanel;
			modPanel.armorPanel.SetActive(true);
			// Three deck and three belt values are copied. The three-step loops in ArmorDataReset
			// and ArmorDisplayCostDisplacement use the same count.
			modPanel.deckArmor[0] = docks[dockUse].data.deckArmor[0];
			modPanel.deckArmor[1] = docks[dockUse].data.deckArmor[1];
			modPanel.deckArmor[2] = docks[dockUse].data.deckArmor[2];
			modPanel.beltArmor[0] = docks[dockUse].data.beltArmor[0];
			modPanel.beltArmor[1] = docks[dockUse].data.beltArmor[1];
			modPanel.beltArmor[2] = docks[dockUse].data.beltArmor[2];
			modPanel.displacement = docks[dockUse].displacement;
        	modPanel.displaceText.text = dialogue.sentence[96] + " : " + modPanel.displacement + " / " + docks[dockUse].data.shipData.shipData[0].maxDisplace;
		}
		
		modPanel.mainGun.guiTexture.texture = modPanel.mainGun.normal;
		modPanel.subGun.guiTexture.texture = modPanel.subGun.mclick;
		
		// Advanced mode edits the three parts separately through SetArmorValue(add, part). Basic
		// mode shows one value that stands for all three.
		if(modPanel.advanced)
		{
			if(!modPanel.advancedSet.activeSelf)
			{
				modPanel.advancedSet.SetActive(true);
			}
			if(modPanel.basicSet.activeSelf)
			{
				modPanel.basicSet.SetActive(false);
			}
		}
		else
		{
			if(modPanel.advancedSet.activeSelf)
			{
				modPanel.advancedSet.SetActive(false);
			}
			if(!modPanel.basicSet.activeSelf)
			{
				modPanel.basicSet.SetActive(true);
			}
			
			// In basic mode parts 1 and 2 are forced to equal part 0, and this can change totals.
			// ArmorDisplayCostDisplacement(true) therefore recomputes displacement from the dock's
			// stored armor instead of stepping it.
			modPanel.deckArmor[1] = modPanel.deckArmor[2] = modPanel.deckArmor[0];
			modPanel.beltArmor[1] = modPanel.beltArmor[2] = modPanel.beltArmor[0];
			ArmorDisplayCostDisplacement(true);
		}
		
		// displaying tells SetArmorValue, ArmorDataReset and the cost call which armor kind is
		// being edited.
		if(deck)
		{
			modPanel.displaying = ShipModificationPanel.DISPLAYSET.ArmorDeck;
			if(modPanel.deck.guiTexture.guiTexture.texture != modPanel.deck.mclick)
			{
				modPanel.deck.guiTexture.guiTexture.texture = modPanel.deck.mclick;
				modPanel.belt.guiTexture.guiTexture.texture = modPanel.belt.normal;
			}
		}
		else
		{
			modPanel.displaying = ShipModificationPanel.DISPLAYSET.ArmorBelt;
			if(modPanel.belt.guiTexture.guiTexture.texture != modPanel.belt.mclick)
			{
				modPanel.belt.guiTexture.guiTexture.texture = modPanel.belt.mclick;
				modPanel.deck.guiTexture.guiTexture.texture = modPanel.deck.normal;
			}
		}
		
		ModUpdateArmorData(deck);
	}

	/// <summary>
	/// Writes the armor labels for deck or belt. Values are stored in tenths of an inch, so 35 is
	/// shown as "3.5 Inch". The basic label always shows part 0.
	/// </summary>
	void ModUpdateArmorData(bool deck)
	{
		if(deck)
		{
			modPanel.advancedText[0].text = (modPanel.deckArmor[0] / 10f).ToString("F1") + " Inch";
			modPanel.advancedText[1].text = (modPanel.deckArmor[1] / 10f).ToString("F1") + " Inch";
			modPanel.advancedText[2].text = (modPanel.deckArmor[2] / 10f).ToString("F1") + " Inch";
			modPanel.basicText.text = (modPanel.deckArmor[0] / 10f).ToString("F1") + " Inch";
		}
		else
		{
			modPanel.advancedText[0].text = (modPanel.beltArmor[0] / 10f).ToString("F1") + " Inch";
			modPanel.advancedText[1].text = (modPanel.beltArmor[1] / 10f).ToString("F1") + " Inch";
			modPanel.advancedText[2].text = (modPanel.beltArmor[2] / 10f).ToString("F1") + " Inch";
			modPanel.basicText.text = (modPanel.beltArmor[0] / 10f).ToString("F1") + " Inch";
		}
	}
	
	/// <summary>
	/// Basic-mode step: it moves part 0 by one tenth, then copies it to parts 1 and 2. Displacement
	/// changes by three times the per-unit weight because all three parts move together. For
	/// example, with armorWeightDeck 5, raising deck from 10 to 11 adds 15. Any display state other
	/// than ArmorDeck is treated as belt.
	/// </summary>
	void SetArmorValue(bool add)
	{
		if(add)
		{
			if(modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck)
			{
				// The deck limit is 200 (20.0 inches). A step that would pass it is ignored, and
				// displacement is left unchanged.
				if(modPanel.deckArmor[0] + 1 <= 200)
				{
					modPanel.deckArmor[0] ++;
					modPanel.displacement += docks[dockUse].data.shipData.shipData[0].armorWeightDeck * 3;
				}
			}
			else
			{
				// The belt limit is 300 (30.0 inches).
				if(modPanel.beltArmor[0] + 1 <= 300)
				{
					modPanel.beltArmor[0] ++;
					modPanel.displacement += docks[dockUse].data.shipData.shipData[0].armorWeightBelt * 3;
				}
			}
			
			// Deck and belt are both mirrored on every call, not only the kind being edited.
			modPanel.deckArmor[1] = modPanel.deckArmor[2] = modPanel.deckArmor[0];
			modPanel.beltArmor[1] = modPanel.beltArmor[2] = modPanel.beltArmor[0];
			
		}
		else
		{
			if(modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck)
			{
				// Values never drop below 0. A decrement at 0 changes nothing.
				if(modPanel.deckArmor[0] - 1 >= 0)
				{
					modPanel.deckArmor[0] --;
					modPanel.displacement -= docks[dockUse].data.shipData.shipData[0].armorWeightDeck * 3;
				}
			}
			else
			{
				if(modPanel.beltArmor[0] - 1 >= 0)
				{
					modPanel.beltArmor[0] --;
					modPanel.displacement -= docks[dockUse].data.shipData.shipData[0].armorWeightBelt * 3;
				}
			}
			modPanel.deckArmor[1] = modPanel.deckArmor[2] = modPanel.deckArmor[0];
			modPanel.beltArmor[1] = modPanel.beltArmor[2] = modPanel.beltArmor[0];
		}
		
		ModUpdateArmorData(modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck);
		// Passing false keeps the stepped displacement as it is and only refreshes the cost and
		// colours.
		ArmorDisplayCostDisplacement(false);
	}

	/// <summary>
	/// Advanced-mode step: it changes only armor part part by one tenth, using the same 200 and 300
	/// limits. Displacement moves by one unit weight, not three. part indexes the three-entry armor
	/// arrays.
	/// </summary>
	void SetArmorValue(bool add, int part)
	{
		if(add)
		{
			if(modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck)
			{
				if(modPanel.deckArmor[part] + 1 <= 200)
				{
					modPanel.deckArmor[part] ++;
					modPanel.displacement += docks[dockUse].data.shipData.shipData[0].armorWeightDeck;
				}
			}
			else
			{
				if(modPanel.beltArmor[part] + 1 <= 300)
				{
					modPanel.beltArmor[part] ++;
					modPanel.displacement += docks[dockUse].data.shipData.shipData[0].armorWeightBelt;
				}
			}
			
		}
		else
		{
			if(modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck)
			{
				if(modPanel.deckArmor[part] - 1 >= 0)
				{
					modPanel.deckArmor[part] --;
					modPanel.displacement -= docks[dockUse].data.shipData.shipData[0].armorWeightDeck;
				}
			}
			else
			{
				if(modPanel.beltArmor[part] - 1 >= 0)
				{
					modPanel.beltArmor[part] --;
					modPanel.displacement -= docks[dockUse].data.shipData.shipData[0].armorWeightBelt;
				}
			}
		}
		ModUpdateArmorData(modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck);
		ArmorDisplayCostDisplacement(false);
	}
	
	/// <summary>
	/// Discards pending armor edits. Working values, cost and displacement return to the dock's
	/// stored state, and both labels go back to white.
	/// </summary>
	void ArmorDataReset()
	{
		for(int seek = 0; seek < 3; seek++)
		{
			modPanel.beltArmor[seek] = docks[dockUse].data.beltArmor[seek];
			modPanel.deckArmor[seek] = docks[dockUse].data.deckArmor[seek];
		}
		
		ModUpdateArmorData(modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck);

        // Cost is set to 0 directly rather than through CalculateArmorModCost.
        modPanel.modCost = 0;
        modPanel.displacement = docks[dockUse].displacement;

        modPanel.costText.text = modPanel.modCost.ToString();
        modPanel.displaceText.color = Color.white;
        modPanel.costText.color = Color.white;
        modPanel.displaceText.text = dialogue.sentence[96] + " : " + modPanel.displacement + " / " + docks[dockUse].data.shipData.shipData[0].maxDisplace;
	}

    /// <summary>
    /// Refreshes the cost and displacement labels. With cal true it first rebuilds displacement as
    /// the stored displacement plus, for each of the three parts, the armor change times the unit
    /// weight for deck and belt. For example, deck stored [10,10,10], working [12,12,12] and weight
    /// 5 gives 3 × 2 × 5 = 30 added.
    /// </summary>
    void ArmorDisplayCostDisplacement(bool cal)
    {
        if (cal)
        {
            int targetMod = 0;
            for (int seek = 0; seek < 3; seek++)
            {
                targetMod += (modPanel.deckArmor[seek] - docks[dockUse].data.deckArmor[seek]) * docks[dockUse].data.shipData.shipData[0].armorWeightDeck;
                targetMod += (modPanel.beltArmor[seek] - docks[dockUse].data.beltArmor[seek]) * docks[dockUse].data.shipData.shipData[0].armorWeightBelt;
            }

            modPanel.displacement = docks[dockUse].displacement;
            modPanel.displacement += targetMod;
        }

        // The deck flag passed in comes from the current displaying value.
        modPanel.modCost = CalculateArmorModCost(dockUse, (modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck));

        modPanel.costText.text = modPanel.modCost.ToString();

        // Red marks a cost above the current money (moneyN). It does not block anything here.
        if (modPanel.modCost > moneyN)
        {
            modPanel.costText.color = Color.red;
        }
        else
        {
            modPanel.costText.color = Color.white;
        }

        modPanel.displaceText.text = dialogue.sentence[96] + " : " + modPanel.displacement + " / " + docks[dockUse].data.shipData.shipData[0].maxDisplace;

        // Red marks a displacement above the hull's maxDisplace.
        if (modPanel.displacement > docks[dockUse].data.shipData.shipData[0].maxDisplace)
        {
            modPanel.displaceText.color = Color.red;
        }
        else
        {
            modPanel.displaceText.color = Color.white;
        }

    }

	/// <summary>
	/// Lists the ships this hull can be upgraded into, one per upgradeSlot entry. It returns early
	/// if the main panel is hidden or the dock holds no ship.
	/// </summary>
	void ModListShipUpgrades()
	{
		if(!modPanel.mainPanel.activeSelf)
		{
			return;
		}
		if(docks[dockUse].ship == null)
		{
			return;
		}
		if(modPanel.upgradeTab.guiTexture.texture != modPanel.upgradeTab.mclick)
		{
			modPanel.statusTab.guiTexture.texture = modPanel.statusTab.normal;
			modPanel.weaponTab.guiTexture.texture = modPanel.weaponTab.normal;
			modPanel.armorTab.guiTexture.texture = modPanel.armorTab.normal;
			modPanel.upgradeTab.guiTexture.texture = modPanel.upgradeTab.mclick;
			modPanel.camouflageTab.guiTexture.texture = modPanel.camouflageTab.normal;
		}
		
		if(modPanel.lastPanel != modPanel.upgradePanel)
		{
			modPanel.lastPanel.SetActive(false);
			modPanel.lastPanel = modPanel.upgradePanel;
			modPanel.upgradePanel.SetActive(true);
		}
		
		modPanel.displaying = ShipModificationPanel.DISPLAYSET.Upgrade;
		
		for(int seek = 0; seek < upgradeSlot.Length; seek++)
		{
			// An entry is shown only if the hull's upgradeShip array reaches this slot and the
			// entry is not -1. Every other slot is blanked and hidden.
			if(seek < docks[dockUse].data.shipData.shipData[0].upgradeShip.Length && docks[dockUse].data.shipData.shipData[0].upgradeShip[seek] != -1)
			{
				// LoadShipIconWithIndex returns the index into shipIcon; that index is kept in
				// iconUse and used right after.
				upgradeSlot[seek].iconUse = LoadShipIconWithIndex(docks[dockUse].data.shipData.shipData[0].upgradeShip[seek]);
				
				upgradeSlot[seek].slotDisplay.guiTexture.texture = shipIcon[upgradeSlot[seek].iconUse];
				
				upgradeSlot[seek].slotName.text = shipData[docks[dockUse].data.shipData.shipData[0].upgradeShip[seek]].objectName;
				
				upgradeSlot[seek].slotLevel.text = dialogue.sentence[97] + " : " + shipData[docks[dockUse].data.shipData.shipData[0].upgradeShip[seek]].shipData[0].requiredLevel;
				
				upgradeSlot[seek].slotDisplay.SetActive(true);
				
				modPanel.upgradeCost[seek].text = dialogue.sentence[98] + " : $" + shipData[docks[dockUse].data.shipData.shipData[0].upgradeShip[seek]].shipData[0].cost;

				// A slot is drawn bright only when both the dock's level and the money meet the
				// target's requiredLevel and cost.
				if(docks[dockUse].level >= shipData[docks[dockUse].data.shipData.shipData[0].upgradeShip[seek]].shipData[0].requiredLevel
				   && moneyN >= shipData[docks[dockUse].data.shipData.shipData[0].upgradeShip[seek]].shipData[0].cost)
				{
					upgradeSlot[seek].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f);
					upgradeSlot[seek].slotLevel.color = new Color(0.39215687f, 0.74509805f, 1f);
					modPanel.upgradeCost[seek].color = new Color(1f, 0.47058824f, 0f);
					upgradeSlot[seek].slotName.color = Color.white;
					upgradeSlot[seek].number = docks[dockUse].data.shipData.shipData[0].upgradeShip[seek];
				}
				else
				{
					// In the dimmed case each unmet condition is coloured red and each met one
					// gray, showing which requirement fails.
					upgradeSlot[seek].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f);
					
					if(docks[dockUse].level < shipData[docks[dockUse].data.shipData.shipData[0].upgradeShip[seek]].shipData[0].requiredLevel)
					{
						upgradeSlot[seek].slotLevel.color = Color.red;
					}
					else
					{
						upgradeSlot[seek].slotLevel.color = Color.gray;
					}
					
					if(moneyN < shipData[docks[dockUse].data.shipData.shipData[0].upgradeShip[seek]].shipData[0].cost)
					{
						modPanel.upgradeCost[seek].color = Color.red;
					}
					else
					{
						modPanel.upgradeCost[seek].color = Color.gray;
					}
					
					upgradeSlot[seek].slotName.color = Color.gray;
					// number holds the target ship ID in both branches. Only the colours tell an
					// affordable upgrade from one that is not.
					upgradeSlot[seek].number = docks[dockUse].data.shipData.shipData[0].upgradeShip[seek];
				}
			}
			else
			{
				upgradeSlot[seek].SetNullSlot(true);
				upgradeSlot[seek].slotDisplay.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Opens the upgrade board for upgradeSlot[showSlot] and hides the main panel. upgradeIcon[0]
	/// shows the current ship, [1] the target, and [2]–[4] up to three required ships.
	/// </summary>
	void ModShowUpgradeBoard(int showSlot)
	{
		upBoard.upgradeBoard.SetActive(true);
		if(modPanel.mainPanel.activeSelf)
		{
			modPanel.mainPanel.SetActive(false);
		}

		// The current ship's icon is found by its ID in shipIconLoaded.
		upBoard.upgradeIcon[0].slotDisplay.guiTexture.texture = shipIcon[shipIconLoaded.IndexOf(docks[dockUse].shipID)];
		upBoard.upgradeIcon[0].slotName.text = docks[dockUse].shipName;
		upBoard.upgradeIcon[0].slotLevel.text = "Lv " + docks[dockUse].level;

		upBoard.upgradeIcon[1].slotDisplay.guiTexture.texture = shipIcon[shipIconLoaded.IndexOf(upgradeSlot[showSlot].number)];
		upBoard.upgradeIcon[1].slotName.text = shipData[upgradeSlot[showSlot].number].objectName;
		upBoard.upgradeIcon[1].number = upgradeSlot[showSlot].number;

		// assignRequired always holds three entries, one per required-ship icon. All are reset to
		// -1 in the loop below.
		if(upBoard.assignRequired.Length != 3)
		{
			upBoard.assignRequired = new int[3];
		}

		// dockUsed keeps one flag per dock and is cleared here. UpgradeListPlayShip reads it to
		// dim docks already used.
		if (upBoard.dockUsed.Length != docks.Length)
		{
			upBoard.dockUsed = new bool[docks.Length];
		}
		for(int seek = 0; seek < upBoard.dockUsed.Length; seek++)
		{
			upBoard.dockUsed[seek] =false;
		}
		
		// seek 2–4 maps to requiredShip index seek - 2. Positions beyond the required list get
		// number -1 and are hidden.
		for(int seek = 2; seek < 5; seek++)
		{
			if(seek - 2 < shipData[upgradeSlot[showSlot].number].shipData[0].requiredShip.Length)
			{
				upBoard.upgradeIcon[seek].slotDisplay.SetActive(true);
				int iconIndex = LoadShipIconWithIndex(shipData[upgradeSlot[showSlot].number].shipData[0].requiredShip[seek - 2]);
				upBoard.upgradeIcon[seek].slotDisplay.guiTexture.texture = shipIcon[iconIndex];
				// Required ships start dimmed with red names.
				upBoard.upgradeIcon[seek].slotDisplay.guiTexture.color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
				upBoard.upgradeIcon[seek].slotName.text = shipData[shipData[upgradeSlot[showSlot].number].shipData[0].requiredShip[seek - 2]].objectName;
				upBoard.upgradeIcon[seek].slotName.color = Color.red;
				upBoard.upgradeIcon[seek].number = shipData[upgradeSlot[showSlot].number].shipData[0].requiredShip[seek - 2];
			}
			else
			{
				upBoard.upgradeIcon[seek].number = -1;
				upBoard.upgradeIcon[seek].SetNullSlot(true);
				upBoard.upgradeIcon[seek].slotDisplay.SetActive(false);
			}

			upBoard.assignRequired[seek - 2] = -1;
		}
		
		// The ship list always starts from the first dock when the board opens.
		upBoard.listStart = 0;
		upBoard.showSlot = showSlot;
		UpgradeListPlayShip(upBoard.listStart, showSlot);
		
		if(!blackScreen.gameObject.activeSelf)
		{
			blackScreen.gameObject.SetActive(true);
		}
		
		// The black screen is placed 0.5 below the board's local z, so it sits just behind the
		// board.
		blackScreen.transform.position = new Vector3(blackScreen.transform.position.x, blackScreen.transform.position.y, (upBoard.upgradeBoard.transform.localPosition.z - 0.5f));
		extraIcon = true;
	}

	/// <summary>
	/// Fills shipSelectList with docks starting at startWith. It stops at whichever runs out first,
	/// the list or the docks.
	/// </summary>
	void UpgradeListPlayShip(int startWith, int showSlot)
	{
		for(int seek = 0; seek < upBoard.shipSelectList.Length && seek + startWith < docks.Length; seek++)
		{
			// Docks that are not owned are hidden. Owned docks without a ship show the nullSlot
			// texture with number -1.
			if(docks[seek + startWith].owned)
			{
				if(!upBoard.shipSelectList[seek].slotDisplay.activeSelf)
				{
					upBoard.shipSelectList[seek].slotDisplay.SetActive(true);
				}
                if (docks[seek + startWith].ship != null)
                {
                    upBoard.shipSelectList[seek].slotDisplay.guiTexture.texture = shipIcon[shipIconLoaded.IndexOf(docks[seek + startWith].shipID)];
					upBoard.shipSelectList[seek].slotName.text = docks[seek + startWith].shipName;
					upBoard.shipSelectList[seek].slotLevel.text = "Lv " + docks[seek + startWith].level;
					// number is set to the dock index first, because the requirement check below
					// reads it back.
					upBoard.shipSelectList[seek].number = seek + startWith;

                    bool isRequired = false;

                    // A dock counts as required if its shipID matches any entry in the target's
                    // requiredShip. The dock being upgraded (dockUse) never counts, even when its
                    // ship ID is listed.
                    for (int require = 0; require < shipData[upgradeSlot[showSlot].number].shipData[0].requiredShip.Length; require++)
                    {
						if(shipData[upgradeSlot[showSlot].number].shipData[0].requiredShip[require] == docks[upBoard.shipSelectList[seek].number].shipID &&
                           upBoard.shipSelectList[seek].number != dockUse)
                        {
                            isRequired = true;
                        }
                    }

                    // A required dock already flagged in dockUsed is drawn dimmed like an
                    // unrelated one.
                    if (isRequired && !upBoard.dockUsed[seek + startWith])
                    {
						// Selectable docks keep their dock index in number and get iconUse 1.
						upBoard.shipSelectList[seek].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						upBoard.shipSelectList[seek].slotName.color = Color.white;
						upBoard.shipSelectList[seek].slotLevel.color = Color.red;
                        upBoard.shipSelectList[seek].iconUse = 1;
                    }
                    else
                    {

						// Unselectable docks get number and iconUse -1, replacing the index set
						// above.
						upBoard.shipSelectList[seek].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);
						upBoard.shipSelectList[seek].slotName.color = new Color(0.1f, 0.1f, 0.1f, 1f);
						upBoard.shipSelectList[seek].slotLevel.color = new Color(0.1f, 0.1f, 0.1f, 1f);
						upBoard.shipSelectList[seek].number = -1;
						upBoard.shipSelectList[seek].iconUse = -1;
                    }
                }
                else
                {
					upBoard.shipSelectList[seek].SetNullSlot(false);
					upBoard.shipSelectList[seek].slotDisplay.guiTexture.texture = nullSlot;
					upBoard.shipSelectList[seek].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);
					upBoard.shipSelectList[seek].number = -1;
                }
			}
			else
			{
				upBoard.shipSelectList[seek].SetNullSlot(false);
				upBoard.shipSelectList[seek].slotDisplay.SetActive(false);
                
			}
		}
	}
	
	/// <summary>
	/// Moves the drag icon over the centre of targetGUI and takes over its texture. Positions are
	/// in 0–1 screen units: the root x times Screen.width gives pixels, then the inset offset and
	/// half its width are added and the sum is divided back. For example, width 800, root x 0.5,
	/// inset x -50 and inset width 100 give (400 - 50 + 50) / 800 = 0.5.
	/// </summary>
	void SetUpgradeDragActive(GUITexture targetGUI)
	{
		upBoard.upgradeDrag.transform.position = new Vector3(((targetGUI.transform.root.position.x * Screen.width) + targetGUI.pixelInset.x + (targetGUI.pixelInset.width / 2)) / Screen.width,
			((targetGUI.transform.root.position.y * Screen.height) + targetGUI.pixelInset.y + (targetGUI.pixelInset.height / 2)) / Screen.height,
			targetGUI.transform.position.z + 15f);
		// mouseShift is the offset from the cursor to the icon's centre, in the same 0–1 units.
		upBoard.mouseShift = new Vector2(upBoard.upgradeDrag.transform.position.x - (Input.mousePosition.x / Screen.width), upBoard.upgradeDrag.transform.position.y - (Input.mousePosition.y / Screen.height));
		upBoard.upgradeDrag.texture = targetGUI.texture;
		upBoard.upgradeDrag.gameObject.SetActive(true);
	}

}
