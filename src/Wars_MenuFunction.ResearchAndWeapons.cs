/*
 * Runs the research board and the weapon and ship-modification panels of a menu scene. On the
 * research board the player picks a nation and a docked ship, spends that nation's research points
 * on it in steps of 1000, and sees the cost at 1.25 times the points. The weapon info panel shows
 * either a mounted gun or a candidate gun, estimates its range, and works out cost, weight and the
 * resulting displacement, marking in red anything over money, level or the displacement limit. The
 * modification panel shows a status page with level progress and load-dependent speed, plus paged
 * slot lists of main and sub guns. State is shared through r_researchBorad, wpInfo, modPanel,
 * dockUse and the parallel gunIcon/gunIconLoaded cache. Each panel moves blackScreen to half a
 * unit below its own z.
 */
using UnityEngine;


public partial class Wars_MenuFunction : Wars_SceneElements
{
    /// <summary>
    /// Opens the research board or, if it is already open, switches it to another nation; every
    /// selection field is reset so no ship is chosen and no points are spent.
    /// </summary>
    private void LoadResearchBoard(int nation)
    {
        // The texture load, overlay and scroll reset happen only on first opening, so switching
        // nation while the board is shown keeps the current scroll position in i_startWith.
        if (!r_researchBorad.mainBoard.gameObject.activeSelf)
        {
            r_researchBorad.mainBoard.LoadTexture(this.dialogue.language);

            r_researchBorad.mainBoard.gameObject.SetActive(true);

            this.blackScreen.gameObject.SetActive(true);
            // Ties the overlay's depth to the board by placing it 0.5 below the board's z.
            this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, r_researchBorad.mainBoard.transform.position.z - 0.5f);

            r_researchBorad.i_startWith = 0;
        }

        // Flags are matched to nations by array index, so nationFlags must use the same nation
        // numbering as rEXP.nationREXP and the ships' nation field.
        for (int i = 0; i < r_researchBorad.nationFlags.Length; i++)
        {
            if (nation != i)
            {
                r_researchBorad.nationFlags[i].guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.5f);
            }
            else
            {
                r_researchBorad.nationFlags[i].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }
        r_researchBorad.i_useNation = nation;
        r_researchBorad.i_level = 0;
        // -1 means no ship is chosen; ResearchShip does nothing until a dock index is stored here.
        r_researchBorad.i_dockUse = -1;
        r_researchBorad.i_useREXP = 0;

        // Collapses the progress bar to zero width while keeping its position and height.
        r_researchBorad.t_bar.pixelInset = new Rect(r_researchBorad.t_bar.pixelInset.x, r_researchBorad.t_bar.pixelInset.y, 0, r_researchBorad.t_bar.pixelInset.height);
        r_researchBorad.t_rexp.text = rEXP.nationREXP[nation].ToString();
        r_researchBorad.t_cost.text = "0";
        r_researchBorad.t_level.text = string.Empty;

        r_researchBorad.researchShip.slotDisplay.guiTexture.texture = null;
        r_researchBorad.researchShip.slotLevel.text = string.Empty;
        r_researchBorad.researchShip.slotName.text = string.Empty;

        // Re-listing after the nation changes re-applies the nation filter, so ships of other
        // nations become dimmed and undraggable.
        ListResearchShip(r_researchBorad.i_startWith);
    }

    /// <summary>
    /// Raises or lowers the points spent on the chosen dock, then redraws the remaining points, the
    /// level preview, the cost and the bar; the new total is capped by both the nation's pool and
    /// the next level threshold.
    /// </summary>
    private void ResearchShip(bool add)
    {
        if (r_researchBorad.i_dockUse == -1)
            return;

        if (!add)
        {
            // Lowering first snaps an off-step amount down to a whole thousand: 2800 becomes 2000,
            // 3000 becomes 2000, and 1000 becomes 0 because 1000 - 1000 is not above zero.
            if (r_researchBorad.i_useREXP % 1000 > 0)
            {
                r_researchBorad.i_useREXP -= r_researchBorad.i_useREXP % 1000;
            }
            else if (r_researchBorad.i_useREXP - 1000 > 0)
            {
                r_researchBorad.i_useREXP -= 1000;
            }
            else
            {
                r_researchBorad.i_useREXP = 0;
            }
        }
        else
        {
            // One press adds up to 1000 points; the two clamps below can only shrink the step.
            int step = 1000;

            // Clamp the step so the total spent never exceeds the nation's available research
            // points; when the pool is exhausted step becomes 0.
            if (r_researchBorad.i_useREXP + step > rEXP.nationREXP[r_researchBorad.i_useNation])
            {
                step = rEXP.nationREXP[r_researchBorad.i_useNation] - r_researchBorad.i_useREXP;
            }

            // Clamp again so dock exp plus the points being spent stops exactly at the next level
            // threshold. For example, with threshold 5000, exp 3200 and 1000 already spent, step
            // becomes 800, not 1000.
            if (docks[r_researchBorad.i_dockUse].exp + r_researchBorad.i_useREXP + step > paths.tonew[r_researchBorad.i_level + 1])
            {
                step = paths.tonew[r_researchBorad.i_level + 1] - docks[r_researchBorad.i_dockUse].exp - r_researchBorad.i_useREXP;
            }

            r_researchBorad.i_useREXP += step;
        }

        // Shows the pool left after this plan; nothing is taken from rEXP here.
        r_researchBorad.t_rexp.text = (rEXP.nationREXP[r_researchBorad.i_useNation] - r_researchBorad.i_useREXP).ToString();

        r_researchBorad.t_level.text = "Lv " + r_researchBorad.i_level.ToString();
        // The level preview goes up only when the spent points exactly fill the gap to the next
        // threshold, which the add clamp makes reachable: threshold 5000 and exp 3200 reach Lv+1
        // at 1800 spent.
        if (r_researchBorad.i_useREXP == paths.tonew[r_researchBorad.i_level + 1] - docks[r_researchBorad.i_dockUse].exp)
        {
            r_researchBorad.t_level.text = "Lv " + (r_researchBorad.i_level + 1).ToString();
        }

        // Cost is 1.25 times the points, truncated to an int: 1800 points cost 2250, 801 points
        // cost 1001.
        r_researchBorad.t_cost.text = ((int)(r_researchBorad.i_useREXP * 1.25f)).ToString();

        if ((int)(r_researchBorad.i_useREXP * 1.25f) > moneyN)
        {
            r_researchBorad.t_cost.color = Color.red;
        }
        else
        {
            r_researchBorad.t_cost.color = Color.white;
        }

        // Bar width is the share of the next threshold filled by exp plus planned points: (3200 +
        // 1800) / 5000 gives the full f_barWidth.
        r_researchBorad.t_bar.pixelInset = new Rect(r_researchBorad.t_bar.pixelInset.x, r_researchBorad.t_bar.pixelInset.y, ((float)(docks[r_researchBorad.i_dockUse].exp + r_researchBorad.i_useREXP) / (float)paths.tonew[r_researchBorad.i_level + 1]) * r_researchBorad.f_barWidth, r_researchBorad.t_bar.pixelInset.height);
    }

    /// <summary>
    /// Fills the draggable ship slots from docks, starting at dock index startWith, so slot i shows
    /// dock i + startWith.
    /// </summary>
    private void ListResearchShip(int startWith)
    {
        // Stops at whichever ends first, the slots or the docks.
        for (int i = 0; (i < r_researchBorad.dragShip.Length && i + startWith < docks.Length); i++)
        {
            if (docks[i + startWith].owned)
            {
                if (!r_researchBorad.dragShip[i].slotDisplay.activeSelf)
                {
                    r_researchBorad.dragShip[i].slotDisplay.SetActive(true);
                }

                if (docks[i + startWith].ship != null)
                {
                    // Assumes the ship's icon is already in the shipIconLoaded/shipIcon cache;
                    // IndexOf gives -1 for a missing id.
                    r_researchBorad.dragShip[i].slotDisplay.guiTexture.texture = shipIcon[shipIconLoaded.IndexOf(docks[i + startWith].shipID)];
                    r_researchBorad.dragShip[i].slotName.text = docks[i + startWith].shipName;
                    r_researchBorad.dragShip[i].slotLevel.text = "Lv " + docks[i + startWith].level.ToString();

                    // number is set before the eligibility test; the dimmed branch below
                    // overwrites it with -1.
                    r_researchBorad.dragShip[i].number = i + startWith;

                    // A ship may take research only if it belongs to the chosen nation, is at
                    // level 29 or below, and is not the dock already chosen for research.
                    if ((shipData[docks[i + startWith].shipID].shipData[0].nation == r_researchBorad.i_useNation) && (docks[i + startWith].level <= 29) && (i + startWith != r_researchBorad.i_dockUse))
                    {
                        r_researchBorad.dragShip[i].slotDisplay.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

                        r_researchBorad.dragShip[i].slotName.color = Color.white;
                        r_researchBorad.dragShip[i].slotLevel.color = Color.red;

                        // iconUse 1 marks the slot as eligible; the dimmed branch sets -1 instead.
                        r_researchBorad.dragShip[i].iconUse = 1;
                    }
                    else
                    {
                        r_researchBorad.dragShip[i].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);

                        r_researchBorad.dragShip[i].slotName.color = new Color(0.1f, 0.1f, 0.1f, 1);
                        r_researchBorad.dragShip[i].slotLevel.color = new Color(0.1f, 0.1f, 0.1f, 1);

                        // -1 in number and iconUse marks a slot whose ship can't be chosen.
                        r_researchBorad.dragShip[i].number = -1;
                        r_researchBorad.dragShip[i].iconUse = -1;
                    }
                }
                else
                {
                    // An owned but empty dock stays visible with the null-slot texture, dimmed,
                    // and no dock index.
                    r_researchBorad.dragShip[i].SetNullSlot(false);

                    r_researchBorad.dragShip[i].slotDisplay.guiTexture.texture = nullSlot;
                    r_researchBorad.dragShip[i].slotDisplay.guiTexture.color = new Color(0.15f, 0.15f, 0.15f, 0.15f);

                    r_researchBorad.dragShip[i].number = -1;
                }
            }
            else
            {
                // Docks that are not owned hide their slot entirely.
                r_researchBorad.dragShip[i].SetNullSlot(false);
                r_researchBorad.dragShip[i].slotDisplay.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the info panel for the gun already mounted in gun set sets of dock use, with the
    /// modify controls rather than the buy controls.
    /// </summary>
    private void DisplayRelatedWeaponInfo(int use, int sets)
    {
        // Which of modifySet and buySet is active decides the branch WeaponInfoDisplayCostWeight
        // takes, so this must be settled before that call at the end.
        if (!wpInfo.modifySet.activeSelf)
        {
            wpInfo.modifySet.SetActive(true);
        }
        if (wpInfo.buySet.activeSelf)
        {
            wpInfo.buySet.SetActive(false);
        }

        wpInfo.tips.SetActive(false);

        wpInfo.dock = use;
        wpInfo.sets = sets;

        // Name, level and stats come from the global gunData table by id, while bullet counts and
        // types come from the mounted instance so the current load is shown.
        int gunID = docks[use].data.gunMounted[sets].gunData.gunID;
        wpInfo.infoGun = docks[use].data.gunMounted[sets].gunData;

        wpInfo.mainIcon.texture = gunIcon[LoadGunIconWithIndex(gunID)];
        wpInfo.weaponName.text = gunData[gunID].gunName;
        wpInfo.level.text = gunData[gunID].level.ToString();
        wpInfo.angle.text = "~" + GunRange(gunID).ToString("F1");
        wpInfo.damage.text = gunData[gunID].damage.ToString();
        wpInfo.reload.text = gunData[gunID].maxReload.ToString() + "s";
        wpInfo.magazine.text = gunData[gunID].magazine.ToString();
        // These copies are the editable counts; WeaponInfoDisplayCostWeight compares them with the
        // mounted bullets to price a change.
        wpInfo.bulletCount[0] = docks[use].data.gunMounted[sets].bullets[0];
        wpInfo.bulletCount[1] = docks[use].data.gunMounted[sets].bullets[1];
        wpInfo.bulletType[0] = docks[use].data.gunMounted[sets].bulletType[0];
        wpInfo.bulletType[1] = docks[use].data.gunMounted[sets].bulletType[1];
        wpInfo.typeABullet.text = wpInfo.bulletCount[0].ToString();
        wpInfo.typeBBullet.text = wpInfo.bulletCount[1].ToString();
        wpInfo.typeAIcon.texture = bulletTypes[wpInfo.bulletType[0]];
        wpInfo.typeBIcon.texture = bulletTypes[wpInfo.bulletType[1]];
        wpInfo.cost.color = Color.white;
        wpInfo.weight.color = Color.white;

        if (!this.blackScreen.gameObject.activeSelf)
        {
            this.blackScreen.gameObject.SetActive(true);
        }
        // Uses the panel's local z, not its world z, when placing the overlay.
        this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, wpInfo.infoPanel.transform.localPosition.z - 0.5f);
        wpInfo.infoPanel.SetActive(true);

        // Hides the modification panel while weapon info is shown.
        if (modPanel.mainPanel.activeSelf)
        {
            modPanel.mainPanel.SetActive(false);
        }

        // Called last because it reads wpInfo.dock, sets, infoGun and bulletCount, all set above.
        WeaponInfoDisplayCostWeight();
    }

    /// <summary>
    /// Shows a candidate gun for gun set sets of dock use; if the set is empty the buy controls
    /// appear, otherwise tips are shown and the buy controls stay hidden.
    /// </summary>
    private void DisplayRelatedWeaponInfo(Wars_GlobalGunData gunInfo, int use, int sets)
    {
        if (wpInfo.modifySet.activeSelf)
        {
            wpInfo.modifySet.SetActive(false);
        }

        // Because buySet stays hidden when the set already holds a gun, the cost step prices the
        // candidate against the mounted gun's bullets instead of as a new purchase.
        if (docks[use].data.gunMounted[sets] != null)
        {
            if (wpInfo.buySet.activeSelf)
            {
                wpInfo.buySet.SetActive(false);
            }
            wpInfo.tips.SetActive(true);
        }
        else
        {
            if (!wpInfo.buySet.activeSelf)
            {
                wpInfo.buySet.SetActive(true);
            }
            wpInfo.tips.SetActive(false);
        }

        wpInfo.dock = use;
        wpInfo.sets = sets;

        wpInfo.mainIcon.texture = gunIcon[LoadGunIconWithIndex(gunInfo.gunID)];
        wpInfo.weaponName.text = gunInfo.gunName;
        wpInfo.level.text = gunInfo.level.ToString();
        wpInfo.angle.text = "~" + GunRange(gunInfo.gunID).ToString("F1");
        wpInfo.damage.text = gunInfo.damage.ToString();
        wpInfo.reload.text = gunInfo.maxReload.ToString() + "s";
        wpInfo.magazine.text = gunInfo.magazine.ToString();
        // Starting ammunition scales with bind: defaultBulletCount of 10 and 5 with bind 2 gives
        // 20 and 10.
        wpInfo.bulletCount[0] = gunInfo.defaultBulletCount[0] * gunInfo.bind;
        wpInfo.bulletCount[1] = gunInfo.defaultBulletCount[1] * gunInfo.bind;
        wpInfo.bulletType[0] = gunInfo.defaultBulletType[0];
        wpInfo.bulletType[1] = gunInfo.defaultBulletType[1];
        wpInfo.typeABullet.text = wpInfo.bulletCount[0].ToString();
        wpInfo.typeBBullet.text = wpInfo.bulletCount[1].ToString();
        wpInfo.typeAIcon.texture = bulletTypes[wpInfo.bulletType[0]];
        wpInfo.typeBIcon.texture = bulletTypes[wpInfo.bulletType[1]];

        if (!this.blackScreen.gameObject.activeSelf)
        {
            this.blackScreen.gameObject.SetActive(true);
        }
        this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, wpInfo.infoPanel.transform.localPosition.z - 0.5f);

        // infoGun must be set before WeaponInfoDisplayCostWeight, which takes weight, price and
        // bind from it.
        wpInfo.infoGun = gunInfo;

        wpInfo.infoPanel.SetActive(true);

        WeaponInfoDisplayCostWeight();
    }

    /// <summary>
    /// Estimates horizontal range for the gun's list entry: cannons by stepping a fixed-timestep
    /// ballistic arc, torpedoes by flight time times speed, and every other gun type as 0.
    /// </summary>
    private float GunRange(int gunID)
    {
        // Height 2 is the launch height the falling part must lose before the loop ends.
        float height = 2;
        float descent = 0;
        int climbSteps = 0;
        float dropPerStep = 0;
        int stepsLeft = 0;
        int fallSteps = 0;

        if (gunData[gunID].gunType == Wars_GlobalGunData.GUNTYPE.SHIP_CANNON)
        {
            // Climb steps are how many fixed steps the vertical speed takes to reach zero, with
            // the angle turned from degrees to radians and the negative gravity.y flipped to a
            // positive loss; with gravity.y -9.81, droppingForce 1, fixedDeltaTime 0.02,
            // shootForce 10 and 30 degrees, 5 / 0.1962 truncates to 25.
            climbSteps = (int)(Mathf.Sin((gunData[gunID].maxShootAngle / 180) * Mathf.PI) * gunData[gunID].shootForce / (Physics.gravity.y * gunData[gunID].bulletData[gunData[gunID].defaultBulletType[0]].droppingForce * Time.fixedDeltaTime * -1));
            // The per-step speed loss times fixedDeltaTime gives how much more the shell drops
            // each step than on the one before.
            dropPerStep = Physics.gravity.y * gunData[gunID].bulletData[gunData[gunID].defaultBulletType[0]].droppingForce * Time.fixedDeltaTime * -1 * Time.fixedDeltaTime;
            stepsLeft = climbSteps;

            // Simulates the fall: stepsLeft counts down the climbSteps climbing steps first, then
            // each further step lowers height by the accumulated descent. fallSteps ends as the
            // number of falling steps needed to lose the start height of 2.
            while (height > 0)
            {
                descent += dropPerStep;
                // descent keeps growing during the climbing countdown, so the first falling step
                // already drops (climbSteps + 1) times dropPerStep.
                stepsLeft -= 1;
                if (stepsLeft < 0)
                {
                    height -= descent;
                    fallSteps += 1;
                }
            }
            // Horizontal range = (2·climbSteps rising-and-falling steps + fallSteps extra falling steps) ×
            // horizontal distance per step (shootForce × fixedDeltaTime × cos angle).
            return climbSteps * 2 * gunData[gunID].shootForce * Time.fixedDeltaTime * (Mathf.Cos((gunData[gunID].maxShootAngle / 180) * Mathf.PI)) + fallSteps * gunData[gunID].shootForce * Time.fixedDeltaTime * (Mathf.Cos((gunData[gunID].maxShootAngle / 180) * Mathf.PI));
        }
        else if (gunData[gunID].gunType == Wars_GlobalGunData.GUNTYPE.TORPEDO || gunData[gunID].gunType == Wars_GlobalGunData.GUNTYPE.SS_TORPEDO)
            return gunData[gunID].bFlyTime * gunData[gunID].shootForce * 0.58f;

        return 0f;
    }

    /// <summary>
    /// Works out price, weight and the resulting ship displacement for the gun in wpInfo, stores
    /// displacement and totalCost, and colours cost, level and weight red when they exceed money,
    /// ship level or the displacement limit.
    /// </summary>
    private void WeaponInfoDisplayCostWeight()
    {
        int cost = 0;
        int displacement;
        // Ammunition weighs by whole binds using integer division: weight 300, bullets 20 + 10,
        // bind 2 and weightPerBind 5 give 300 + 15 * 5 = 375.
        int weight = wpInfo.infoGun.weight + ((wpInfo.bulletCount[0] + wpInfo.bulletCount[1]) / wpInfo.infoGun.bind * wpInfo.infoGun.weightPerBind);
        // With the buy controls shown, the full gun plus its ammunition is charged and its whole
        // weight is added to the ship.
        if (wpInfo.buySet.activeSelf)
        {
            cost = wpInfo.infoGun.cost + ((wpInfo.bulletCount[0] + wpInfo.bulletCount[1]) / wpInfo.infoGun.bind * wpInfo.infoGun.costPerBind);
            wpInfo.cost.text = "$" + cost.ToString();
            displacement = docks[wpInfo.dock].displacement + weight;
        }
        else
        {
            // In modify mode the price is only the change in bullet count against what is mounted
            // now.
            cost = (wpInfo.bulletCount[0] + wpInfo.bulletCount[1]) - (docks[wpInfo.dock].data.gunMounted[wpInfo.sets].bullets[0] + docks[wpInfo.dock].data.gunMounted[wpInfo.sets].bullets[1]);
            if (cost < 0)
            {
                // Fewer bullets give a negative amount paid back at sellPerBind; C# division
                // truncates toward zero, so a drop of 5 with bind 2 refunds 2 binds.
                cost = (cost / wpInfo.infoGun.bind) * wpInfo.infoGun.sellPerBind;
            }
            else
            {
                cost = (cost / wpInfo.infoGun.bind) * wpInfo.infoGun.costPerBind;
            }
            wpInfo.cost.text = "$" + cost.ToString();
            // Displacement becomes the ship's current displacement plus the new gun weight minus
            // the weight of the gun as now loaded.
            displacement = weight - (wpInfo.infoGun.weight + (((docks[wpInfo.dock].data.gunMounted[wpInfo.sets].bullets[0] + docks[wpInfo.dock].data.gunMounted[wpInfo.sets].bullets[1])) / wpInfo.infoGun.bind) * wpInfo.infoGun.weightPerBind) + docks[wpInfo.dock].displacement;
        }

        wpInfo.displacement = displacement;
        wpInfo.totalCost = cost;
        wpInfo.weight.text = weight.ToString();

        // A negative cost, a refund, is never shown in red.
        if (moneyN < cost)
        {
            wpInfo.cost.color = Color.red;
        }
        else
        {
            wpInfo.cost.color = Color.white;
        }

        // Red level means the ship's level is below the level the gun requires.
        if (docks[wpInfo.dock].level < wpInfo.infoGun.level)
        {
            wpInfo.level.color = Color.red;
        }
        else
        {
            wpInfo.level.color = Color.white;
        }
        // Red weight means the displacement after this change would exceed the ship's maxDisplace.
        if (displacement > docks[wpInfo.dock].data.shipData.shipData[0].maxDisplace)
        {
            wpInfo.weight.color = Color.red;
        }
        else
        {
            wpInfo.weight.color = Color.white;
        }
    }

    /// <summary>
    /// Opens the modification panel on its status page for dock use, filling the header and then
    /// the status text.
    /// </summary>
    public void LoadModificationsMainData(int use)
    {
        // Docks without a ship can't open the panel.
        if (docks[use].ship == null)
            return;

        this.modPanel.statusTab.guiTexture.texture = this.modPanel.statusTab.mclick;

        this.modPanel.mainIcon.texture = shipIcon[shipIconLoaded.IndexOf(docks[use].shipID)];
        this.modPanel.className.text = docks[use].data.shipData.objectName;
        // The level label and everything ModUpdateShipStatus shows are read from dockUse, not use,
        // so the caller needs dockUse to name the same dock.
        this.modPanel.shipLvl.text = "Lv" + docks[dockUse].level.ToString();
        this.modPanel.displayShipName.text = docks[use].shipName;

        if (!this.blackScreen.gameObject.activeSelf)
        {
            this.blackScreen.gameObject.SetActive(true);
        }
        this.blackScreen.transform.position = new Vector3(this.blackScreen.transform.position.x, this.blackScreen.transform.position.y, this.modPanel.mainPanel.transform.localPosition.z - 0.5f);

        // displaying records which page is open, and each page's update method sets it to its own
        // value.
        this.modPanel.displaying = ShipModificationPanel.DISPLAYSET.Status;

        this.modPanel.mainPanel.SetActive(true);

        ModUpdateShipStatus();
    }

    /// <summary>
    /// Switches the open modification panel to the status page and fills in displacement, level
    /// progress, speed and record lines from dock dockUse.
    /// </summary>
    public void ModUpdateShipStatus()
    {
        // Does nothing while the panel is hidden, so it is safe to call after any dock change.
        if (!this.modPanel.mainPanel.activeSelf)
        {
            return;
        }

        if (this.modPanel.weaponTab.guiTexture.texture != this.modPanel.statusTab.mclick)
        {
            this.modPanel.statusTab.guiTexture.texture = this.modPanel.statusTab.mclick;
            this.modPanel.weaponTab.guiTexture.texture = this.modPanel.weaponTab.normal;
            this.modPanel.armorTab.guiTexture.texture = this.modPanel.armorTab.normal;
            this.modPanel.upgradeTab.guiTexture.texture = this.modPanel.upgradeTab.normal;
            this.modPanel.camouflageTab.guiTexture.texture = this.modPanel.camouflageTab.normal;
        }
        // lastPanel holds the one sub-page that is shown; the old one is hidden before the new one
        // is stored.
        if (this.modPanel.lastPanel != this.modPanel.statusPanel)
        {
            this.modPanel.lastPanel.SetActive(false);
            this.modPanel.lastPanel = this.modPanel.statusPanel;
        }
        if (!this.modPanel.statusPanel.activeSelf)
        {
            this.modPanel.statusPanel.SetActive(true);
        }

        this.modPanel.displaying = ShipModificationPanel.DISPLAYSET.Status;

        this.modPanel.displaceText.text = dialogue.sentence[96] + " : " + docks[dockUse].displacement.ToString() + " / " + docks[dockUse].data.shipData.shipData[0].maxDisplace.ToString();

        float levelFraction;
        // At the top level there is no further threshold in tonew, so the bar is shown full
        // instead of reading past the end.
        if (docks[dockUse].level + 1 >= paths.tonew.Length)
        {
            levelFraction = 1;
        }
        else
        {
            // Progress is exp over the next threshold: exp 2500 against 5000 shows half the bar
            // and 50%.
            levelFraction = (float)docks[dockUse].exp / (float)paths.tonew[docks[dockUse].level + 1];
        }
        this.modPanel.statusLevelBar.pixelInset = new Rect(this.modPanel.statusLevelBar.pixelInset.x, this.modPanel.statusLevelBar.pixelInset.y, this.modPanel.levelBarValue * levelFraction, this.modPanel.statusLevelBar.pixelInset.height);
        this.modPanel.statusLevel.text = docks[dockUse].level.ToString();
        this.modPanel.statusLevelUp.text = (levelFraction * 100).ToString("F0") + "% " + dialogue.sentence[109];

        // Speed drops linearly with load: maxSpeed at minDisplace and maxSpeed * (1 -
        // fullLoadSpeed) at maxDisplace; maxSpeed 30, fullLoadSpeed 0.2 and half load give 24 +
        // 0.5 * 30 * 0.2 = 27.
        float speed = (docks[dockUse].data.shipData.maxSpeed * (1 - docks[dockUse].data.shipData.shipData[0].fullLoadSpeed)) + ((1 - (float)(docks[dockUse].displacement - docks[dockUse].data.shipData.shipData[0].minDisplace) / (float)(docks[dockUse].data.shipData.shipData[0].maxDisplace - docks[dockUse].data.shipData.shipData[0].minDisplace)) * docks[dockUse].data.shipData.maxSpeed) * docks[dockUse].data.shipData.shipData[0].fullLoadSpeed;
        // A whole-number speed is printed with no decimals, otherwise with one.
        this.modPanel.statusText.text = dialogue.sentence[110] + "      " + speed.ToString((speed % 1 != 0) ? "F1" : "F0") + "    " + dialogue.sentence[115]
            + "\n" + dialogue.sentence[111] + "  :  " + docks[dockUse].shipSunk.ToString()
            + "\n" + dialogue.sentence[112] + "  :  " + docks[dockUse].win.ToString()
            + "\n" + dialogue.sentence[113] + "  :  " + docks[dockUse].serviceTime
            + "\n" + dialogue.sentence[114] + "  :  " + docks[dockUse].buildDate + "\n";
    }

    /// <summary>
    /// Shows one page of main-gun slots for dock dockUse, switching the panel to the weapon page
    /// and the main-gun sub-tab first.
    /// </summary>
    public void ModUpdateMainGunSets(int page)
    {
        if (!this.modPanel.mainPanel.activeSelf)
        {
            return;
        }

        int use = dockUse;

        if (this.modPanel.weaponTab.guiTexture.texture != this.modPanel.weaponTab.mclick)
        {
            this.modPanel.statusTab.guiTexture.texture = this.modPanel.statusTab.normal;
            this.modPanel.weaponTab.guiTexture.texture = this.modPanel.weaponTab.mclick;
            this.modPanel.armorTab.guiTexture.texture = this.modPanel.armorTab.normal;
            this.modPanel.upgradeTab.guiTexture.texture = this.modPanel.upgradeTab.normal;
            this.modPanel.camouflageTab.guiTexture.texture = this.modPanel.camouflageTab.normal;
        }
        if (this.modPanel.lastPanel != this.modPanel.weaponPanel)
        {
            this.modPanel.lastPanel.SetActive(false);
            this.modPanel.lastPanel = this.modPanel.weaponPanel;
            this.modPanel.weaponPanel.SetActive(true);
        }
        if (this.modPanel.mainGun.guiTexture.texture != this.modPanel.mainGun.mclick)
        {
            this.modPanel.mainGun.guiTexture.texture = this.modPanel.mainGun.mclick;
            this.modPanel.subGun.guiTexture.texture = this.modPanel.subGun.normal;
            this.modPanel.torpGun.guiTexture.texture = this.modPanel.torpGun.normal;
            this.modPanel.depthCharge.guiTexture.texture = this.modPanel.depthCharge.normal;
        }

        this.modPanel.displaying = ShipModificationPanel.DISPLAYSET.WeaponMain;

        this.modPanel.displaceText.text = dialogue.sentence[96] + " : " + docks[dockUse].displacement.ToString() + " / " + docks[dockUse].data.shipData.shipData[0].maxDisplace.ToString();

        this.modPanel.weaponPage = page;

        Wars_ShipLocalValue shipSet = docks[use].data;
        this.modPanel.displacement = docks[use].displacement;

        this.modPanel.displaceText.text = dialogue.sentence[96] + " : " + this.modPanel.displacement.ToString() + " / " + docks[use].data.shipData.shipData[0].maxDisplace.ToString();

        // Pages hold eight slots and the index is capped at 20: page 0 covers 0-7, page 1 covers
        // 8-15 and page 2 only 16-19, so on that page slots 4-7 are not touched.
        int pageLimit = ((page + 1) * 8 <= 20) ? (page + 1) * 8 : 20;
        for (int i = page * 8; i < pageLimit; i++)
        {
            // Slot i past the ship's main-gun count is cleared and hidden in the else branch.
            if (i < docks[use].mainGuns)
            {
                // gunNumber maps each gun set to its position among the main guns; the set whose
                // position equals i fills slot i.
                for (int sets = 0; sets < shipSet.shipData.gunSets.Length; sets++)
                {
                    if (shipSet.shipData.gunSets[sets].mainGun)
                    {
                        if (docks[dockUse].gunNumber[sets] == i)
                        {
                            if (!(this.slot[i - page * 8].slotDisplay.activeSelf))
                            {
                                this.slot[i - page * 8].slotDisplay.SetActive(true);
                            }

                            // The slot keeps the gun-set index, not the display position, so later
                            // actions on the slot reach the right gunMounted entry.
                            this.slot[i - page * 8].number = sets;

                            if (shipSet.gunMounted[sets] == null)
                            {
                                // An empty set shows the numbered placeholder for position i.
                                this.slot[i - page * 8].slotDisplay.guiTexture.texture = slotNumber[i];
                                this.slot[i - page * 8].slotName.text = string.Empty;
                            }
                            else
                            {
                                // gunIcon and gunIconLoaded are parallel lists; a gun id not yet
                                // cached has its texture loaded and appended to both, so its index
                                // is the count before the append.
                                if (!gunIconLoaded.Contains(shipSet.gunMounted[sets].gunData.gunID))
                                {
                                    this.slot[i - page * 8].iconUse = gunIconLoaded.Count;
                                    gunIcon.Add(Resources.Load<Texture>(shipSet.gunMounted[sets].gunData.iconPath));
                                    gunIconLoaded.Add(shipSet.gunMounted[sets].gunData.gunID);
                                }
                                else
                                {
                                    this.slot[i - page * 8].iconUse = gunIconLoaded.IndexOf(shipSet.gunMounted[sets].gunData.gunID);
                                }

                                this.slot[i - page * 8].slotDisplay.guiTexture.texture = gunIcon[this.slot[i - page * 8].iconUse];
                                this.slot[i - page * 8].slotName.text = gunData[shipSet.gunMounted[sets].gunData.gunID].gunName;
                            }
                            // Only the first matching set fills a slot; if no set matches i, the
                            // slot keeps what it showed before.
                            break;
                        }
                    }
                }
            }
            else
            {
                // Positions past the gun count are reset and hidden.
                this.slot[i - page * 8].SetNullSlot(true);
                this.slot[i - page * 8].slotDisplay.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as ModUpdateMainGunSets but for sub guns: it highlights the sub-gun tab and fills slots
    /// from gun sets not flagged as main, limited by subGuns.
    /// </summary>
    public void ModUpdateSubGunSets(int page)
    {
        if (!this.modPanel.mainPanel.activeSelf)
        {
            return;
        }

        int use = dockUse;

        if (this.modPanel.weaponTab.guiTexture.texture != this.modPanel.weaponTab.mclick)
        {
            this.modPanel.statusTab.guiTexture.texture = this.modPanel.statusTab.normal;
            this.modPanel.weaponTab.guiTexture.texture = this.modPanel.weaponTab.mclick;
            this.modPanel.armorTab.guiTexture.texture = this.modPanel.armorTab.normal;
            this.modPanel.upgradeTab.guiTexture.texture = this.modPanel.upgradeTab.normal;
            this.modPanel.camouflageTab.guiTexture.texture = this.modPanel.camouflageTab.normal;
        }
        if (this.modPanel.lastPanel != this.modPanel.weaponPanel)
        {
            this.modPanel.lastPanel.SetActive(false);
            this.modPanel.lastPanel = this.modPanel.weaponPanel;
            this.modPanel.weaponPanel.SetActive(true);
        }
        if (this.modPanel.subGun.guiTexture.texture != this.modPanel.subGun.mclick)
        {
            this.modPanel.mainGun.guiTexture.texture = this.modPanel.mainGun.normal;
            this.modPanel.subGun.guiTexture.texture = this.modPanel.subGun.mclick;
            this.modPanel.torpGun.guiTexture.texture = this.modPanel.torpGun.normal;
            this.modPanel.depthCharge.guiTexture.texture = this.modPanel.depthCharge.normal;
        }

        this.modPanel.displaying = ShipModificationPanel.DISPLAYSET.WeaponSub;

        this.modPanel.displaceText.text = dialogue.sentence[96] + " : " + docks[dockUse].displacement.ToString() + " / " + docks[dockUse].data.shipData.shipData[0].maxDisplace.ToString();

        this.modPanel.weaponPage = page;

        Wars_ShipLocalValue shipSet = docks[use].data;
        this.modPanel.displacement = docks[use].displacement;

        this.modPanel.displaceText.text = dialogue.sentence[96] + " : " + this.modPanel.displacement.ToString() + " / " + docks[use].data.shipData.shipData[0].maxDisplace.ToString();

        int pageLimit = ((page + 1) * 8 <= 20) ? (page + 1) * 8 : 20;
        for (int i = page * 8; i < pageLimit; i++)
        {
            // subGuns limits the visible positions the way mainGuns does for the main list.
            if (i < docks[use].subGuns)
            {
                for (int sets = 0; sets < shipSet.shipData.gunSets.Length; sets++)
                {
                    if (!shipSet.shipData.gunSets[sets].mainGun)
                    {
                        // For sub guns, gunNumber holds the set's position among the non-main
                        // sets, compared with slot position i.
                        if (docks[dockUse].gunNumber[sets] == i)
                        {
                            if (!(this.slot[i - page * 8].slotDisplay.activeSelf))
                            {
                                this.slot[i - page * 8].slotDisplay.SetActive(true);
                            }

                            this.slot[i - page * 8].number = sets;

                            if (shipSet.gunMounted[sets] == null)
                            {
                                this.slot[i - page * 8].slotDisplay.guiTexture.texture = slotNumber[i];
                                this.slot[i - page * 8].slotName.text = string.Empty;
                            }
                            else
                            {
                                if (!gunIconLoaded.Contains(shipSet.gunMounted[sets].gunData.gunID))
                                {
                                    this.slot[i - page * 8].iconUse = gunIconLoaded.Count;
                                    gunIcon.Add(Resources.Load<Texture>(shipSet.gunMounted[sets].gunData.iconPath));
                                    gunIconLoaded.Add(shipSet.gunMounted[sets].gunData.gunID);
                                }
                                else
                                {
                                    this.slot[i - page * 8].iconUse = gunIconLoaded.IndexOf(shipSet.gunMounted[sets].gunData.gunID);
                                }

                                this.slot[i - page * 8].slotDisplay.guiTexture.texture = gunIcon[this.slot[i - page * 8].iconUse];
                                this.slot[i - page * 8].slotName.text = gunData[shipSet.gunMounted[sets].gunData.gunID].gunName;
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                this.slot[i - page * 8].SetNullSlot(true);
                this.slot[i - page * 8].slotDisplay.SetActive(false);
            }
        }
    }
}
