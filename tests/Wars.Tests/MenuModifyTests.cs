/*
 * Each test builds the menu from a player RPC and dock RPCs, then drives the modify, upgrade or
 * repair panels with clicks. It checks the arguments of requests the server received through
 * run.Sent, the boxes printed through Boxes, and panel texts after the matching server reply has
 * been fed back in. Dock data and displacement change on the server's replies, so the tests send
 * those replies themselves.
 */
using System;
using System.Linq;
using Xunit;

// Modifying guns and armour, upgrading and repairing ships, each from the menu on docks that the
// server filled.
public class MenuModifyTests
{
	/// <summary>
	/// Money 5000 and gold 20: repairs below take 20 down to 18 gold and 5000 down to 3350 money.
	/// </summary>
	const string Player = "rpc PlayerDataUpdate 5000 20 4 Admiral 0";

	// A Fletcher (destroyer) of level LEVEL in dock DOCK with one 5in gun in set 0 and armour
	// ARMOUR on the deck, 1 on the belt: 1500 t hull + 215 t gun + 30 t belt + 30 t a deck step.
	static string[] Fletcher(int dock = 0, int level = 3, int armour = 1) => new[]
	{
		$"rpc DockShipDataUpdate {dock} 0 Fletcher 0 false {level} 120 {1745 + 30 * armour} 0",
		$"rpc DockGunDataUpdate {dock} 0 0 0 0 100 1 50",
		$"rpc DockApplyArmorUpdate {dock} 0 {armour} {armour} {armour} 1 1 1",
	};

	static Run Menu(params string[] fill)
	{
		var run = new Run("Menu");
		run.Do("frames 30", Player);
		run.Do(fill);
		run.Do("frames 2");
		return run;
	}

	/// <summary>
	/// Takes the number between "Box " and the colon of each printed box line, in print order.
	/// </summary>
	static int[] Boxes(Run run) => run.Lines.Where(l => l.StartsWith("Box ")).Select(l => int.Parse(l.Substring(4, l.IndexOf(':') - 4))).ToArray();

	/// <summary>
	/// Unix seconds from now plus the given time, sent as the dock's repair end.
	/// </summary>
	static string RepairEnd(int seconds) => (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + seconds).ToString();

	[Fact]
	public void BuysModifiesAndSellsGunsAndTheServerReplyUpdatesThePanel()
	{
		var run = Menu(Fletcher());
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		run.Do("click 3 22", "click 3 30", "click 3 36", "click 3 41");
		Assert.Equal(2, menu.slot[0].number);
		run.Do("click 3 40", "click 3 1");
		Assert.Equal("5in/38 twin", menu.wpSelect[0].slotName.text);
		// Ten shells fewer of type A, which becomes shell type 1.
		run.Do("click 3 8", "click 3 48", "click 3 51", "click 3 17", "click 3 102");
		// 90 is the mounted 100 shells less the ten taken off.
		Assert.Equal(new object[] { 0, 0, 1, 0, 1, 90, 1, 50, 7 }, run.Sent("PlayerModifyGunData"));
		Assert.True(run.Printed("Box 24"));

		// ModifiedDisplacement sets the money text to 4230 and the displacement to 1989 out of the
		// limit of 2500.
		run.Do("rpc DockGunDataUpdate 0 0 1 0 1 90 1 50", "rpc ModifiedDisplacement 0 1989 4230");
		Assert.Equal("4230", menu.textUse[1].text);
		Assert.EndsWith(" : 1989 / 2500", menu.modPanel.displaceText.text);
		Assert.Equal("5in/38 twin", menu.slot[1].slotName.text);
		Assert.Empty(menu.messageBuffer);

		// The mounted gun: unchanged, then ten more shells of type A.
		GameServer.Received.Clear();
		run.Do("click 3 0", "click 3 101");
		// Applying an unchanged gun only queues box 25; 110 below is the 100 shells plus ten.
		Assert.Equal(25, menu.messageBuffer[0].message);
		run.Do("click 1 0", "click 3 47", "click 3 101");
		Assert.Equal(new object[] { 0, 0, 0, 0, 0, 110, 1, 50, 7 }, run.Sent("PlayerModifyGunData"));
		run.Do("rpc DockGunDataUpdate 0 0 0 0 0 110 1 50", "rpc ModifiedDisplacement 0 1990 4180");

		run.Do("click 3 1", "click 3 100", "click 1 0");
		Assert.Equal(new object[] { 0, 0, 1, 7 }, run.Sent("PlayerSellGun"));
		// The sell reply gives gun -1, which empties set 1 in the dock data and on the panel.
		run.Do("rpc DockGunDataUpdate 0 0 1 -1 0 0 0 0", "rpc ModifiedDisplacement 0 1776 4250");
		Assert.Null(Wars_SceneElements.docks[0].data.gunMounted[1]);
		Assert.Equal(1776, Wars_SceneElements.docks[0].data.displacement);
		Assert.Equal(string.Empty, menu.slot[1].slotName.text);
		Assert.Empty(menu.messageBuffer);

		// A buy into a set that the server fills meanwhile shows box 202 alone.
		run.Do("click 3 40", "click 3 1", "click 3 8", "rpc DockGunDataUpdate 0 0 1 0 0 100 1 50", "click 3 102", "click 1 0");
		Assert.Equal(202, Boxes(run).Last());
		Assert.Empty(menu.messageBuffer);
	}

	[Fact]
	public void AGunOverTheDisplacementOrAboveTheShipsLevelIsRefused()
	{
		// Level 1, deck armour 20: 2345 t of 2500.
		var run = Menu(Fletcher(level: 1, armour: 20));
		// The first buy would pass 2500 t and is refused with box 27.
		run.Do("click 3 22", "click 3 30", "click 3 36", "click 3 1", "click 3 8", "click 3 102", "click 1 0", "click 3 53");
		// The 21in torpedo weighs little but needs level 2.
		run.Do("click 3 41", "click 3 0", "click 3 8", "click 3 102", "click 1 0");
		Assert.Equal(new[] { 27, 156 }, Boxes(run));
		Assert.Null(run.Sent("PlayerModifyGunData"));
	}

	[Fact]
	public void StepsArmourHeldOrClickedAppliesItAndRefusesOverDisplacement()
	{
		var run = Menu(Fletcher());
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		// Holding button 59 for 50 frames steps the deck from 1 to 10 (1.0 inch). Nine steps of 30
		// t take 1775 to 2045.
		run.Do("click 3 22", "click 3 30", "click 3 37", "press 3 59", "frames 50", "release");
		Assert.Equal("1.0 Inch", menu.modPanel.basicText.text);
		Assert.EndsWith(" : 2045 / 2500", menu.modPanel.displaceText.text);
		run.Do("click 3 97");
		Assert.Equal(new object[] { 0, 0, 10, 10, 10, 7 }, run.Sent("PlayerModifyArmorDeck"));
		run.Do("rpc DockApplyArmorUpdate 0 0 10 10 10 1 1 1", "rpc ModifiedDisplacement 0 2045 4865");
		Assert.Equal(new[] { 10, 10, 10 }, Wars_SceneElements.docks[0].data.deckArmor);
		Assert.Equal("4865", menu.textUse[1].text);
		Assert.True(menu.modPanel.armorPanel.activeInHierarchy);

		// The belt, one part at a time.
		run.Do("click 3 57", "click 3 55", "click 3 64", "click 3 64", "click 3 97");
		// Two steps on the middle belt part take it from 1 to 3, and the reply's 2065 is 20 t more
		// than 2045.
		Assert.Equal(new object[] { 0, 0, 1, 3, 1, 7 }, run.Sent("PlayerModifyArmorBelt"));
		run.Do("rpc DockApplyArmorUpdate 0 0 10 10 10 1 3 1", "rpc ModifiedDisplacement 0 2065 4855");

		GameServer.Received.Clear();
		// Held for 100 frames, the deck would pass the limit, so box 27 is queued and no deck
		// request is sent.
		run.Do("click 3 56", "click 3 54", "press 3 59", "frames 100", "release", "click 3 97");
		Assert.Equal(27, menu.messageBuffer[0].message);
		Assert.Null(run.Sent("PlayerModifyArmorDeck"));
	}

	[Fact]
	public void UpgradesWithRequiredShipsAssignedByHandAndAutomatically()
	{
		// Docks 0, 1 and 3 hold Fletchers and dock 2 holds the U47 submarine.
		var run = Menu(Fletcher().Concat(Fletcher(1)).Concat(Fletcher(3)).Concat(new[]
			{ "rpc DockShipDataUpdate 2 1 U47 0 false 9 4000 700 0", "rpc DockApplyArmorUpdate 2 1 0 0 0 0 0 0" }).ToArray());
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		run.Do("click 3 22", "click 3 30", "click 3 38");
		Assert.Equal("Destroyer II", menu.upgradeSlot[0].slotName.text);
		Assert.Equal("Required level : 4", menu.upgradeSlot[0].slotLevel.text);
		run.Do("click 3 76", "click 3 95");
		// With no ships assigned, the box lists both required types.
		Assert.Equal(" Destroyer\nSubmarine", menu.messageBuffer[0].extra);
		run.Do("click 1 0");

		// Dock 3 dragged onto the destroyer, the submarine filled in.
		run.Do("press 3 87", "release 3 89", "click 3 94");
		Assert.Equal(new[] { 3, 2, -1 }, menu.upBoard.assignRequired);
		// The level 3 attempt is refused before the level 4 update lets the request go with the
		// assignments 3, 2, -1.
		run.Do("click 3 95", "click 1 0", "rpc DockShipDataUpdate 0 0 Fletcher 0 false 4 120 1775 0", "click 3 95", "click 1 0");
		Assert.Equal(new object[] { 0, 0, 2, 3, 2, -1, 7 }, run.Sent("PlayerUpgradeShipRequest"));
		Assert.Equal(new[] { 30, 156, 29, 24 }, Boxes(run));
	}

	[Fact]
	public void RepairsForMoneyOrGoldAtTheComputedCostAndReportsTheEnd()
	{
		// 65 minutes left: 66 × 150 money, which the player lacks, or 2 gold.
		var run = Menu();
		run.Do($"rpc DockShipDataUpdate 0 0 Fletcher {RepairEnd(3930)} true 3 120 1775 0",
			$"rpc DockShipDataUpdate 1 0 Laffey {RepairEnd(630)} true 3 120 1775 0",
			$"rpc DockShipDataUpdate 2 0 Kidd {RepairEnd(5)} false 3 120 1775 0");
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		run.Do("click 3 22");
		Assert.StartsWith("This ship is under repair.\nTime left: 1 hour  5 minutes ", menu.repairPanel.displayText.text);
		Assert.Equal("9900", menu.repairPanel.normalText.text);
		run.Do("click 3 106", "click 1 0", "click 3 107");
		Assert.Null(run.Sent("RepairWithNormal"));
		Assert.Equal(new object[] { 0, 2, 7 }, run.Sent("RepairWithGold"));
		// The repaired reply and the gold drop from 20 to 18 close the repair panel.
		run.Do("rpc DockShipDataUpdate 0 0 Fletcher 0 true 3 120 1775 0", "rpc PlayerDataUpdate 5000 18 4 Admiral 0");
		Assert.False(menu.repairPanel.mainPanel.activeSelf);

		run.Do("click 3 23", "click 3 106");
		Assert.Equal(new object[] { 1, 1650, 7 }, run.Sent("RepairWithNormal"));
		Assert.Equal(new[] { 26, 20, 20 }, Boxes(run));

		// 400 frames outlast Kidd's 5 s, and selecting it reports the finished repair.
		run.Do("rpc PlayerDataUpdate 3350 18 4 Admiral 0", "click 3 24", "frames 400");
		Assert.Equal(new object[] { 2, 7 }, run.Sent("PlayerDockRepairFinish"));
	}
}
