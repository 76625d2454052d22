/*
 * Builds the lists and panels of a fleet menu. It filters and sorts the guns that fit one weapon
 * set of a docked ship into an eight-per-page picker, fills the owned-ship list, and totals a
 * ship's displacement and the cost of an armor change from its docks entry. Gun and ship icons are
 * cached in paired lists (gunIcon/gunIconLoaded, shipIcon/shipIconLoaded) whose positions must
 * stay aligned: the Load...WithIndex methods append to both, and UnloadUnusedShipIcon removes from
 * both. ListWeaponSelection must run before DisplayWeaponSelectPage, which does nothing while the
 * picker box is hidden. The rest fills the repair panel and the shop tabs, and moves one shared
 * black screen along z to sit relative to whichever panel it opens.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Text;

using System.Security.Cryptography;

public partial class Wars_MenuFunction : Wars_SceneElements  {

	/// <summary>
	/// Stores the dock and gun set the picker is for, rebuilds wpSelector.listedGun from gunData
	/// and opens the picker on page 0. A dock with no ship returns before any state changes, so the
	/// picker keeps its previous contents.
	/// </summary>
	void ListWeaponSelection( int use, int sets){
		
		if( docks[use].ship == null ) return;
		
		wpSelector.use = use;
		wpSelector.sets = sets;

		wpSelector.listedGun.Clear();
		List<Wars_GlobalGunData> sortedGun = new List<Wars_GlobalGunData>(0);
		
		// A gun qualifies only if it needs no more space than the set offers, its nation is -1 or
		// matches the nation in the ship's first shipData entry, and the set's availableType flag
		// for its gunType is true.
		for (int i=0; i<gunData.Length; i++) {
			
			if( docks[use].data.shipData.gunSets[sets].space >= gunData[i].space ){
				if( gunData[i].nation == -1 || gunData[i].nation == docks[use].data.shipData.shipData[0].nation ){
					if( docks[use].data.shipData.gunSets[sets].availableType[gunData[i].gunType] ){
						sortedGun.Add(gunData[i]);
					}
				}
			}
		}
		
		// Selection sort by damage, highest first: each pass scans what is left, moves the
		// strongest gun to listedGun and removes it from sortedGun. With damages 30, 50, 50, 10
		// the order becomes 50 (the earlier one), 50, 30, 10.
		int protection = 0;
		while(sortedGun.Count>0){
			int damage = 0;
			int index = 0;
			
			for (int i=0; i<sortedGun.Count; i++) {
				// The strict > with damage starting at 0 keeps the earliest of equal values, and
				// when every remaining gun has damage 0 or less, index stays 0 and the first
				// remaining gun is taken.
				if( sortedGun[i].damage > damage ){
					index = i;
					damage =sortedGun[i].damage;
				}
			}
			
			wpSelector.listedGun.Add(sortedGun[index]);
			sortedGun.Remove(sortedGun[index]);
			
			protection++;
			
			// Bounds the loop: once 1500 guns have been moved, the remaining candidates are
			// discarded and the while condition ends it.
			if( protection >= 1500 ){
				sortedGun.Clear();	
			}
		}
		
		wpSelector.wpSelectBox.SetActive( true );
		if( !blackScreen.gameObject.activeSelf ) blackScreen.gameObject.SetActive(true);
		blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
		                                             blackScreen.transform.position.y,
		                                             wpSelector.wpSelectBox.transform.localPosition.z - 0.5f);
		
		// Page 0 shows the first eight guns of the sorted list, that is, the strongest ones.
		DisplayWeaponSelectPage(0);
	}
	
	/// <summary>
	/// Fills the picker slots from listedGun, starting at page * 8, and stores the page so later
	/// paging knows where it is.
	/// </summary>
	void DisplayWeaponSelectPage(int page){
		
		if( !wpSelector.wpSelectBox.activeSelf ) return;
		
		wpSelector.wpSelectPage = page;
		
		for (int i=0; i<wpSelect.Length; i++) {
			
			// Slot i shows listed gun page * 8 + i; for example, page 2, slot 3 shows gun 19.
			// Slots past the end of the list are emptied and hidden.
			int index = page * 8 + i;
			
			if( index < wpSelector.listedGun.Count ){
				// gunID is used directly as an index into gunData, here and in
				// LoadGunIconWithIndex, so each gun's id must equal its position in gunData.
				// iconUse keeps the cache position of the texture that was set.
				int iconIndex = LoadGunIconWithIndex( wpSelector.listedGun[index].gunID );
				wpSelect[i].slotDisplay.guiTexture.texture = gunIcon[  iconIndex ];
				wpSelect[i].iconUse = iconIndex;
				wpSelect[i].slotName.text = wpSelector.listedGun[index].gunName;
				
				// The name turns red when the level of docks[dockUse] is below the gun's required
				// level, and white otherwise. The colour is set in both cases because slots are
				// reused between pages.
				if(docks[dockUse].level < gunData[wpSelector.listedGun[index].gunID].level){
					wpSelect[i].slotName.color = Color.red;
				}else{
					wpSelect[i].slotName.color = Color.white;
				}
				
				if( !wpSelect[i].slotDisplay.activeSelf ) wpSelect[i].slotDisplay.SetActive( true );
			}else{
				wpSelect[i].SetNullSlot( true );
				wpSelect[i].slotDisplay.SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// Fills the visible ship slots with docks startWith onward, so slot i shows dock i +
	/// startWith.
	/// </summary>
	void ListPlayerShip(int startWith){
		
		// Stops at whichever runs out first, shipList or docks. With 5 slots, 8 docks and
		// startWith 5, only slots 0 to 2 are written and slots 3 and 4 keep whatever they showed
		// before.
		for (int i =0; i<shipList.Length && i+startWith<docks.Length; i++) {
			
			if( docks[i+startWith].owned ){
				
				if( !shipList[i].slotDisplay.activeSelf )shipList[i].slotDisplay.SetActive(true);
				
				if(docks[i+startWith].ship!=null){
					// This looks up the cache without loading, so the ship's icon must already be
					// in shipIconLoaded (for example through LoadShipIconWithIndex). Otherwise
					// IndexOf gives -1 and the array access throws.
					shipList[i].slotDisplay.guiTexture.texture = shipIcon[ shipIconLoaded.IndexOf(docks[i+startWith].shipID) ];
					
					// Ready ships are drawn at 0.5 grey and unready ones at 0.1, the same two
					// tints that CalculateDisplacement applies when readiness changes.
					if( docks[i+startWith].ready ) shipList[i].slotDisplay.guiTexture.color = new Color(.5f,.5f,.5f,0.5f );
					else                           shipList[i].slotDisplay.guiTexture.color = new Color(.1f,.1f,.1f,0.5f );
					
					shipList[i].slotName.text = docks[i+startWith].shipName;
					shipList[i].slotLevel.text = "Lv "+docks[i+startWith].level.ToString();
					// number holds the dock index for an occupied slot and -1 for an owned dock
					// with no ship, so callers can tell the two apart.
					shipList[i].number = i+startWith;
				}else{
					shipList[i].SetNullSlot( false );
					shipList[i].slotDisplay.guiTexture.texture = nullSlot;
					shipList[i].slotDisplay.guiTexture.color = new Color(.5f,.5f,.5f,0.25f );
					shipList[i].number = -1;
				}
			}else{
				// Docks that are not owned hide their slot entirely, unlike owned empty docks,
				// which show the nullSlot texture.
				shipList[i].SetNullSlot( false );
				shipList[i].slotDisplay.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the position of the gun's texture in gunIcon and loads it from
	/// gunData[gunID].iconPath on first use. Because both lists are appended together, the new
	/// index is the old Count. With [4, 9] loaded, a request for 7 returns 2 and a request for 9
	/// returns 1.
	/// </summary>
	int LoadGunIconWithIndex( int gunID){
		
		int index;
		if(!gunIconLoaded.Contains(gunID)){
			index = gunIcon.Count;
			gunIcon.Add(Resources.Load(gunData[gunID].iconPath,typeof(Texture)) as Texture);
			gunIconLoaded.Add(gunID);
		}else{
			index = gunIconLoaded.IndexOf(gunID);
		}
		
		return index;
	}

	/// <summary>
	/// Same cache pattern as LoadGunIconWithIndex, using shipData[shipID].objectIcon.
	/// UnloadUnusedShipIcon can remove entries, so a stored index may go stale and is best fetched
	/// again.
	/// </summary>
	int LoadShipIconWithIndex( int shipID){
		
		int index;
		if(!shipIconLoaded.Contains(shipID)){
			index = shipIcon.Count;
			shipIcon.Add(Resources.Load(shipData[shipID].objectIcon,typeof(Texture)) as Texture);
			shipIconLoaded.Add(shipID);
		}else{
			index = shipIconLoaded.IndexOf(shipID);
		}
		
		return index;
	}
	
	//Displacement calc
	int CalculateDisplacement( int use ){

		// Returns the ship's current total weight and, as a side effect, sets docks[use].ready and
		// recolours its list slot. A dock with no ship returns 0 and changes nothing.
		if( docks[use].ship == null )return 0;
		
		int wpWeight = 0;
		
		for (int i=0; i<docks[use].data.shipData.gunSets.Length; i++) {
		
			// gunMounted is read in parallel with gunSets, one entry per set, and a null entry
			// means the set is empty.
			if(docks[use].data.gunMounted[i] != null){
					wpWeight += docks[use].data.gunMounted[i].gunData.weight;
				
				// Ammo adds weight only in whole binds through integer division. With 25 rounds,
				// bind 10 and weightPerBind 3, this adds 25 / 10 * 3 = 6, and the 5 leftover
				// rounds add nothing. A bind of 0 would throw.
				wpWeight += docks[use].data.gunMounted[i].bullets[0] / docks[use].data.gunMounted[i].gunData.bind
										* docks[use].data.gunMounted[i].gunData.weightPerBind;
				wpWeight += docks[use].data.gunMounted[i].bullets[1] / docks[use].data.gunMounted[i].gunData.bind
										* docks[use].data.gunMounted[i].gunData.weightPerBind;
			}
		}
		
		int armorWeight = 0;
		
		// Three deck and three belt armor sections, each counted as units times the per-unit
		// weight from the ship's first shipData entry.
		for (int i=0; i<3; i++) {
			armorWeight += docks[use].data.deckArmor[i] * docks[use].data.shipData.shipData[0].armorWeightDeck;
			armorWeight += docks[use].data.beltArmor[i] * docks[use].data.shipData.shipData[0].armorWeightBelt;
		}
		
		// Converts the dock index to a visible slot position. Only positions 0 to 4 are
		// recoloured, and off-screen docks just get the flag.
		int index = use - shipListStart;
		
		// A ship is ready only when the computed weight equals the stored displacement exactly.
		// For example, minDisplace 1000 plus 120 of guns plus 80 of armor matches a stored 1200.
		if( docks[use].data.shipData.shipData[0].minDisplace + wpWeight + armorWeight == docks[use].displacement ){
			
			docks[use].ready = true;
			
			if(index<5 && index>-1) shipList[index].slotDisplay.guiTexture.color = new Color(0.5f,0.5f,0.5f);
			// When the ship becomes ready while the first buffered message has code 24, that
			// message is cleared and the modification panel is redrawn.
			if(messageBuffer.Count>0 && messageBuffer[0].message == 24){
				ClearTopMessage();
				ReturnModPanelData( true );
			}
		}else{
			
			docks[use].ready = false;
			
			if(index<5 && index>-1) shipList[index].slotDisplay.guiTexture.color = new Color(0.1f,0.1f,0.1f);
		}
		
		return docks[use].data.shipData.shipData[0].minDisplace + wpWeight + armorWeight;
	}
	
	/// <summary>
	/// Returns the money change for the armor values pending in modPanel against the ship's current
	/// ones, for deck or belt. A negative result is a refund at the sell rate.
	/// </summary>
	int CalculateArmorModCost(int use, bool deck){

		if( docks[use].ship == null )return 0;
		
		int modCount = 0;
		
		// The net change is summed over all three sections, so raising one and lowering another
		// cancel out. Pending deck 3, 2, 1 against current 1, 2, 2 gives +2 + 0 - 1 = 1, which
		// costs 1 * armorCostDeck.
		for (int i=0; i<3; i++) {
			if( deck ) modCount = modCount + modPanel.deckArmor[i] - docks[use].data.deckArmor[i];
			else       modCount = modCount + modPanel.beltArmor[i] - docks[use].data.beltArmor[i];
		}
		
		int cost = 0;
		
		if( deck ){
			if( modCount < 0 ) cost = modCount * docks[use].data.shipData.shipData[0].armorSellDeck;
			else               cost = modCount * docks[use].data.shipData.shipData[0].armorCostDeck;
		}else{
			if( modCount < 0 ) cost = modCount * docks[use].data.shipData.shipData[0].armorSellBelt;
			else               cost = modCount * docks[use].data.shipData.shipData[0].armorCostBelt;
		}
		
		return cost;
	}
		
	//mod function
	void ReturnModPanelData( bool update ){
		
		// The default DISPLAYSET value means nothing is shown. Any other value reopens the panel
		// with the black screen offset 0.5 along z from it. With the default, only the black
		// screen is hidden and the panel object is left as it is.
		if( modPanel.displaying != default(ShipModificationPanel.DISPLAYSET) ){
			
			if( !blackScreen.gameObject.activeSelf ) blackScreen.gameObject.SetActive(true);
			
			modPanel.mainPanel.SetActive(true);
			blackScreen.transform.position = new Vector3(blackScreen.transform.position.x,
														   blackScreen.transform.position.y,
														   modPanel.mainPanel.transform.position.z - 0.5f);
			
			// On update, the section being shown is redrawn from its first entry and the weapon
			// sections reset the cost text to "0". The armor sections redraw through
			// ModDisplayArmorPanel, which is passed true for deck and false for belt.
			if( update ){
				if(modPanel.displaying == ShipModificationPanel.DISPLAYSET.WeaponMain){
					ModUpdateMainGunSets(0);
					modPanel.costText.text = "0";
				}else if( modPanel.displaying == ShipModificationPanel.DISPLAYSET.WeaponSub ){
					ModUpdateSubGunSets(0);
					modPanel.costText.text = "0";
				}else if( modPanel.displaying == ShipModificationPanel.DISPLAYSET.WeaponTorp ){
					ModUpdateTorpGunSets(0);
					modPanel.costText.text = "0";
				}else if( modPanel.displaying == ShipModificationPanel.DISPLAYSET.DepthCharges ){
					ModUpdateDepthChargeSets(0);
					modPanel.costText.text = "0";
				}else if( modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorDeck ){
					ModDisplayArmorPanel(true);
				}else if( modPanel.displaying == ShipModificationPanel.DISPLAYSET.ArmorBelt ){
					ModDisplayArmorPanel(false);
				}
			}
			
		}else{
			
			if( blackScreen.gameObject.activeSelf ) blackScreen.gameObject.SetActive(false);
			
		}
	}
	
	/// <summary>
	/// Each slot's number is used as a ship id for the icon, the required-level label and the name.
	/// Loading fills the icon cache; unloading clears the slot textures first so that the pruning
	/// that follows can drop icons no longer in use.
	/// </summary>
	public void LoadTechTreeIcons(ITEMSLOT[] slots, bool load){
		
		for (int i=0; i<slots.Length; i++) {
			if( load ){
				slots[i].slotDisplay.guiTexture.texture = shipIcon[LoadShipIconWithIndex( slots[i].number )];
				slots[i].slotLevel.text = "Lv"+shipData[slots[i].number].shipData[0].requiredLevel.ToString();
				slots[i].slotName.text = dialogue.shipName[slots[i].number];
			}else{
				slots[i].slotDisplay.guiTexture.texture = null;
			}
		}
		
		if( !load ) UnloadUnusedShipIcon();
	}
	
	void UnloadUnusedShipIcon(){
		
		// While the upgrade view is open, nothing is unloaded, because its icons may still be on
		// screen.
		if(modPanel.displaying == ShipModificationPanel.DISPLAYSET.Upgrade || upBoard.upgradeBoard.activeSelf){
			Debug.Log( "upgrade is using");
			return;
		}
		
		for (int i=0; i<shipIcon.Count; i++) {
			
			bool find = false;
			
			for (int j=0; j<docks.Length; j++) {
				
				// An icon is kept if any dock's shipID or any entry of the player's squad list
				// matches its id.
				if(shipIconLoaded[i] == docks[j].shipID){
					find = true;
					break;
				}
			}
			
			for (int j=0; j<dialogue.squad.playerShipSQ.Length; j++) {
				
				if(shipIconLoaded[i] == dialogue.squad.playerShipSQ[j]){
					find = true;
					break;
				}
			}
			
			if(!find){
				Resources.UnloadAsset( shipIcon[i] );
				shipIcon.RemoveAt(i);
				shipIconLoaded.RemoveAt(i);
				// RemoveAt shifts later entries down by one, so i steps back to check the entry
				// that moved into this position. Both lists are removed at the same position to
				// keep them paired.
				i--;
			}
		}
		
		// UnloadUnusedAssets then frees anything left that no longer has a reference.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Single-icon version: it checks only the docks, not the squad list, and calls
	/// UnloadUnusedAssets only when it actually removes the icon.
	/// </summary>
	void UnloadUnusedShipIcon(int icon){
		
		bool find = false;
		
		for (int j=0; j<docks.Length; j++) {
			
			if(shipIconLoaded[icon] == docks[j].shipID){
				find = true;
				break;
			}
		}
		
		if(!find){
			Resources.UnloadAsset( shipIcon[icon] );
			shipIcon.RemoveAt(icon);
			shipIconLoaded.RemoveAt(icon);
			
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Returns true when no dock holding a ship already uses the name. The comparison is exact and
	/// case-sensitive, and names on docks without a ship are ignored.
	/// </summary>
	bool CheckOwnedShipName( string nameInput){
		
		for (int i=0; i<docks.Length; i++) {
			if(docks[i].ship!=null && nameInput == docks[i].shipName ) return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns true only for 1 to 9 characters, each 0-9, so that int.Parse takes the id.
	/// </summary>
	bool CheckSquadID( string nameInput){
		
		// The comparison is against the ASCII range '0' to '9', so other Unicode digits are
		// rejected, and an empty string passes this loop only to fail the length test.
		foreach (char cr in nameInput.ToCharArray()) {
			if( cr < '0' || cr > '9' ) return false;
		}
		
		return nameInput.Length > 0 && nameInput.Length < 10;
	}
	
	//Display Repair Time
	void DisplayRepairTime(){
		
		// When pTime is non-zero, the time is cut to 70 percent and truncated. For example, 100000
		// seconds becomes 70000.
		int realTime = (pTime==0)? docks[dockUse].repairTime : (int)( (float)docks[dockUse].repairTime * 0.7f );
		
		// Splits the seconds into days (t / 86400), hours (t % 86400 / 3600), minutes (t % 3600 /
		// 60) and seconds (t % 60). A larger unit is shown only when the total reaches it, and
		// seconds are always shown. 70000 gives 19 h 26 min 40 s. For English, a count above 1
		// takes the sentence[279] suffix; otherwise two spaces follow.
		repairPanel.displayText.text = dialogue.sentence[37]
			+ ((docks[dockUse].repair)?dialogue.sentence[38]:dialogue.sentence[39]) + "\n" 
			+ dialogue.sentence[40]
			+ (((realTime/(24*60*60))<= 0)?string.Empty:((realTime/(24*60*60)).ToString()+dialogue.sentence[41]+((realTime/(24*60*60))<=1 ? "  ":((dialogue.language=="EN")?dialogue.sentence[279]:"  "))))
			+ (((realTime/(60*60))<= 0)?string.Empty:((realTime%(24*60*60)/(60*60)).ToString()+dialogue.sentence[42] +(((realTime%(24*60*60)/(60*60))<=1 ? "  ":((dialogue.language=="EN")?dialogue.sentence[279]:"  ")))))
			+ (((realTime/60)<= 0)?string.Empty:((realTime%(60*60)/60)).ToString()+dialogue.sentence[43]+(((realTime%(60*60)/60)<=1 ? "  ": ((dialogue.language=="EN")?dialogue.sentence[279]:"  "))))
			+ (realTime%60).ToString()+dialogue.sentence[44]+((realTime%60<=1 ? "  ":((dialogue.language=="EN")?dialogue.sentence[279]:"  ")))+dialogue.sentence[45];		
		
		// Prices use whole units of the total, with days included in the hours: gold is total
		// hours + 1 and normal is (total minutes + 1) * 150. 70000 seconds gives 19 + 1 = 20 gold
		// and (1166 + 1) * 150 = 175050. Under a minute, the result is 1 and 150.
		if( docks[dockUse].repair ){
			repairPanel.goldText.text = ((realTime/60/60)<=0)?"1":( ( (realTime/60/60)+1 ) * 1).ToString();
			repairPanel.normalText.text = ((realTime/60)<=0)?"150":( ( (realTime/60)+1 ) * 150).ToString();
		}else{
			repairPanel.goldText.text = ((realTime/60/60)<=0)?"1":( ( (realTime/60/60)+1 ) * 1).ToString();
			repairPanel.normalText.text = ((realTime/60)<=0)?"150":( ( (realTime/60)+1 ) * 150).ToString();
		}
	}	

	//==========SHOP=========== 
	void DisplayShopElements (int level){
		
		// Opens the shop on tab level. Each tab from 0 to 7 writes the names, titles, descriptions
		// and prices of the four elements, and the loop at the end shows or hides each element by
		// its name.
		shop.mainPanel.SetActive( true );
		blackScreen.gameObject.SetActive(true);
		blackScreen.transform.position = new Vector3( blackScreen.transform.position.x
														   ,blackScreen.transform.position.y
													  	   ,shop.mainPanel.transform.position.z - 0.5f
														  );
		
		// PlayerPrefs.GetString returns an empty string for a missing key, so button 186 appears
		// only when a non-empty "jsonCode" is stored.
		if( PlayerPrefs.GetString("jsonCode") != string.Empty ) clickButton[186].gameObject.SetActive(true);
		else  clickButton[186].gameObject.SetActive(false);
		
		shop.shopText.text = dialogue.sentence[68];
		shop.moneyN.text = moneyN.ToString();
		shop.moneyG.text = moneyG.ToString();
		
		// Buttons 146 and 147 start hidden and are turned back on only by tabs 3 to 7. Tab 0
		// clears titles and descriptions and puts the topDisc text in the price fields, while tab
		// 1 sets its prices without StringToLanguage.
		clickButton[146].gameObject.SetActive(false);
		clickButton[147].gameObject.SetActive(false);
		
		// A level outside 0 to 7 matches no branch, so the elements keep the names and texts of
		// the last tab shown.
		if( level == 0 ){
			shop.elements[0].name = shop.top[0];
			shop.elements[1].name = shop.top[1];
			shop.elements[2].name = shop.top[2];
			shop.elements[3].name = shop.top[3];
			
			shop.price[0].text = dialogue.StringToLanguage(shop.topDisc[0]);
			shop.price[1].text = dialogue.StringToLanguage(shop.topDisc[1]);
			shop.price[2].text = dialogue.StringToLanguage(shop.topDisc[2]);
			shop.price[3].text = dialogue.StringToLanguage(shop.topDisc[3]);
			
			shop.disc[3].text = shop.disc[2].text = shop.disc[1].text = shop.disc[0].text = string.Empty;
			shop.title[3].text = shop.title[2].text = shop.title[1].text = shop.title[0].text = string.Empty;
		}else if ( level == 1 ){
			shop.elements[0].name = shop.gold[0];
			shop.elements[1].name = shop.gold[1];
			shop.elements[2].name = shop.gold[2];
			shop.elements[3].name = shop.gold[3];
			
			shop.disc[3].text = shop.disc[2].text = shop.disc[1].text = shop.disc[0].text = string.Empty;
			
			shop.title[0].text = dialogue.StringToLanguage(shop.goldTitle[0]);
			shop.title[1].text = dialogue.StringToLanguage(shop.goldTitle[1]);
			shop.title[2].text = dialogue.StringToLanguage(shop.goldTitle[2]);
			shop.title[3].text = dialogue.StringToLanguage(shop.goldTitle[3]);
			
			shop.disc[0].text = dialogue.StringToLanguage(shop.goldDisc[0]);
			shop.disc[1].text = dialogue.StringToLanguage(shop.goldDisc[1]);
			shop.disc[2].text = dialogue.StringToLanguage(shop.goldDisc[2]);
			shop.disc[3].text = dialogue.StringToLanguage(shop.goldDisc[3]);
			
			shop.price[0].text = shop.goldPrice[0];
			shop.price[1].text = shop.goldPrice[1];
			shop.price[2].text = shop.goldPrice[2];
			shop.price[3].text = shop.goldPrice[3];
		}else if ( level == 2 ){
			shop.elements[0].name = shop.boost[0];
			shop.elements[1].name = shop.boost[1];
			shop.elements[2].name = shop.boost[2];
			shop.elements[3].name = shop.boost[3];
			
			shop.title[0].text = dialogue.StringToLanguage(shop.boostTitle[0]);
			shop.title[1].text = dialogue.StringToLanguage(shop.boostTitle[1]);
			shop.title[2].text = dialogue.StringToLanguage(shop.boostTitle[2]);
			shop.title[3].text = dialogue.StringToLanguage(shop.boostTitle[3]);
			
			shop.disc[0].text = dialogue.StringToLanguage(shop.boostDisc[0]);
			shop.disc[1].text = dialogue.StringToLanguage(shop.boostDisc[1]);
			shop.disc[2].text = dialogue.StringToLanguage(shop.boostDisc[2]);
			shop.disc[3].text = dialogue.StringToLanguage(shop.boostDisc[3]);
			
			shop.price[0].text = dialogue.StringToLanguage(shop.boostPrice[0]);
			shop.price[1].text = dialogue.StringToLanguage(shop.boostPrice[1]);
			shop.price[2].text = dialogue.StringToLanguage(shop.boostPrice[2]);
			shop.price[3].text = dialogue.StringToLanguage(shop.boostPrice[3]);
		}else if ( level == 3 ){
			shop.elements[0].name = shop.item[0];
			shop.elements[1].name = shop.item[1];
			shop.elements[2].name = shop.item[2];
			shop.elements[3].name = shop.item[3];
			
			shop.title[0].text = dialogue.StringToLanguage(shop.itemTitle[0]);
			shop.title[1].text = dialogue.StringToLanguage(shop.itemTitle[1]);
			shop.title[2].text = dialogue.StringToLanguage(shop.itemTitle[2]);
			shop.title[3].text = dialogue.StringToLanguage(shop.itemTitle[3]);
			
			shop.disc[0].text = dialogue.StringToLanguage(shop.itemDisc[0]);
			shop.disc[1].text = dialogue.StringToLanguage(shop.itemDisc[1]);
			shop.disc[2].text = dialogue.StringToLanguage(shop.itemDisc[2]);
			shop.disc[3].text = dialogue.StringToLanguage(shop.itemDisc[3]);
			
			shop.price[0].text = dialogue.StringToLanguage(shop.itemPrice[0]);
			shop.price[1].text = dialogue.StringToLanguage(shop.itemPrice[1]);
			shop.price[2].text = dialogue.StringToLanguage(shop.itemPrice[2]);
			shop.price[3].text = dialogue.StringToLanguage(shop.itemPrice[3]);
			
			clickButton[146].gameObject.SetActive(true);
			clickButton[147].gameObject.SetActive(true);
		}else if ( level == 4 ){
			shop.elements[0].name = shop.item2[0];
			shop.elements[1].name = shop.item2[1];
			shop.elements[2].name = shop.item2[2];
			shop.elements[3].name = shop.item2[3];
			
			shop.title[0].text = dialogue.StringToLanguage(shop.item2Title[0]);
			shop.title[1].text = dialogue.StringToLanguage(shop.item2Title[1]);
			shop.title[2].text = dialogue.StringToLanguage(shop.item2Title[2]);
			shop.title[3].text = dialogue.StringToLanguage(shop.item2Title[3]);
			
			shop.disc[0].text = dialogue.StringToLanguage(shop.item2Disc[0]);
			shop.disc[1].text = dialogue.StringToLanguage(shop.item2Disc[1]);
			shop.disc[2].text = dialogue.StringToLanguage(shop.item2Disc[2]);
			shop.disc[3].text = dialogue.StringToLanguage(shop.item2Disc[3]);
			
			shop.price[0].text = dialogue.StringToLanguage(shop.item2Price[0]);
			shop.price[1].text = dialogue.StringToLanguage(shop.item2Price[1]);
			shop.price[2].text = dialogue.StringToLanguage(shop.item2Price[2]);
			shop.price[3].text = dialogue.StringToLanguage(shop.item2Price[3]);
			
			clickButton[146].gameObject.SetActive(true);
			clickButton[147].gameObject.SetActive(true);
		}else if ( level == 5 ){
			
			// The first special item's price rises with dialogue.playerProgress: progress 4 gives
			// 50000, and 9 or more gives 500000. Progress 0 or below, or any value without a
			// branch, leaves it 0.
			int checkPrice = 0;
			
			if( dialogue.playerProgress == 1 ){
				checkPrice = 5000;
			}else if( dialogue.playerProgress == 2 ){
				checkPrice = 10000;
			}else if( dialogue.playerProgress == 3 ){
				checkPrice = 25000;
			}else if( dialogue.playerProgress == 4 ){
				checkPrice = 50000;
			}else if( dialogue.playerProgress == 5 ){
				checkPrice = 75000;
			}else if( dialogue.playerProgress == 6 ){
				checkPrice = 120000;
			}else if( dialogue.playerProgress == 7 ){
				checkPrice = 200000;
			}else if( dialogue.playerProgress == 8 ){
				checkPrice = 300000;
			}else if( dialogue.playerProgress >= 9 ){
				checkPrice = 500000;
			}
			
			shop.elements[0].name = shop.sItem[0];
			shop.elements[1].name = shop.sItem[1];
			shop.elements[2].name = shop.sItem[2];
			shop.elements[3].name = shop.sItem[3];
			
			shop.title[0].text = dialogue.StringToLanguage(shop.sItemTitle[0]);
			shop.title[1].text = dialogue.StringToLanguage(shop.sItemTitle[1]);
			shop.title[2].text = dialogue.StringToLanguage(shop.sItemTitle[2]);
			shop.title[3].text = dialogue.StringToLanguage(shop.sItemTitle[3]);
			
			shop.disc[0].text = dialogue.StringToLanguage(shop.sItemDisc[0]);
			shop.disc[1].text = dialogue.StringToLanguage(shop.sItemDisc[1]);
			shop.disc[2].text = dialogue.StringToLanguage(shop.sItemDisc[2]);
			shop.disc[3].text = dialogue.StringToLanguage(shop.sItemDisc[3]);
			
			shop.price[0].text = dialogue.StringToLanguage(checkPrice.ToString() + shop.sItemPrice[0]);
			shop.price[1].text = dialogue.StringToLanguage(shop.sItemPrice[1]);
			shop.price[2].text = dialogue.StringToLanguage(shop.sItemPrice[2]);
			shop.price[3].text = dialogue.StringToLanguage(shop.sItemPrice[3]);
			
			// The number is both written before the price text and stored in sItemCheck[0], so the
			// value shown is the value kept.
			shop.sItemCheck[0] = checkPrice;
			
			clickButton[146].gameObject.SetActive(true);
			clickButton[147].gameObject.SetActive(true);
		}else if ( level == 6 ){
			shop.elements[0].name = shop.sItem2[0];
			shop.elements[1].name = shop.sItem2[1];
			shop.elements[2].name = shop.sItem2[2];
			shop.elements[3].name = shop.sItem2[3];
			
			shop.title[0].text = dialogue.StringToLanguage(shop.sItem2Title[0]);
			shop.title[1].text = dialogue.StringToLanguage(shop.sItem2Title[1]);
			shop.title[2].text = dialogue.StringToLanguage(shop.sItem2Title[2]);
			shop.title[3].text = dialogue.StringToLanguage(shop.sItem2Title[3]);
			
			shop.disc[0].text = dialogue.StringToLanguage(shop.sItem2Disc[0]);
			shop.disc[1].text = dialogue.StringToLanguage(shop.sItem2Disc[1]);
			shop.disc[2].text = dialogue.StringToLanguage(shop.sItem2Disc[2]);
			shop.disc[3].text = dialogue.StringToLanguage(shop.sItem2Disc[3]);
			
			shop.price[0].text = dialogue.StringToLanguage(shop.sItem2Price[0]);
			shop.price[1].text = dialogue.StringToLanguage(shop.sItem2Price[1]);
			shop.price[2].text = dialogue.StringToLanguage(shop.sItem2Price[2]);
			shop.price[3].text = dialogue.StringToLanguage(shop.sItem2Price[3]);
			
			clickButton[146].gameObject.SetActive(true);
			clickButton[147].gameObject.SetActive(true);
		}else if ( level == 7 ){
			
			// Element 1 of tab 7 is filled only while the current time, taken as UTC minus 7
			// hours, is before a fixed cutoff. After that its fields are cleared, and the empty
			// name makes the loop below hide it.
			if(System.DateTime.UtcNow.AddHours(-7).Year <= 2014 && System.DateTime.UtcNow.AddHours(-7).Month < 12 ||
				(System.DateTime.UtcNow.AddHours(-7).Year == 2014 && System.DateTime.UtcNow.AddHours(-7).Month == 12 && System.DateTime.UtcNow.AddHours(-7).Day < 2 )){
				shop.elements[1].name = shop.item3[1];
				shop.title[1].text = dialogue.StringToLanguage(shop.item3Title[1]);
				shop.disc[1].text = dialogue.StringToLanguage(shop.item3Disc[1]);
				shop.price[1].text = dialogue.StringToLanguage(shop.item3Price[1]);
			}else{
				shop.elements[1].name = string.Empty;
				shop.title[1].text = string.Empty;
				shop.disc[1].text = string.Empty;
				shop.price[1].text = string.Empty;
			}
			
			shop.elements[0].name = shop.item3[0];
			shop.elements[2].name = shop.item3[2];
			shop.elements[3].name = shop.item3[3];
			
			shop.title[0].text = dialogue.StringToLanguage(shop.item3Title[0]);
			shop.title[2].text = dialogue.StringToLanguage(shop.item3Title[2]);
			shop.title[3].text = dialogue.StringToLanguage(shop.item3Title[3]);
			
			shop.disc[0].text = dialogue.StringToLanguage(shop.item3Disc[0]);
			shop.disc[2].text = dialogue.StringToLanguage(shop.item3Disc[2]);
			shop.disc[3].text = dialogue.StringToLanguage(shop.item3Disc[3]);
			
			shop.price[0].text = dialogue.StringToLanguage(shop.item3Price[0]);
			shop.price[2].text = dialogue.StringToLanguage(shop.item3Price[2]);
			shop.price[3].text = dialogue.StringToLanguage(shop.item3Price[3]);
			
			clickButton[146].gameObject.SetActive(true);
			clickButton[147].gameObject.SetActive(true);
		}
		
		// An empty GameObject name marks a hidden element. The others are shown and load their
		// texture for the current language.
		for (int i=0; i<shop.elements.Length; i++) {
			if( shop.elements[i].name != string.Empty ){
				shop.elements[i].gameObject.SetActive(true);
				shop.elements[i].LoadTexture( dialogue.language );
			}else{
				shop.elements[i].gameObject.SetActive(false);
			}
		}
		
		// Stored last, so shopLevel names the tab that is now on screen.
		shop.shopLevel = level;
	}	

}
