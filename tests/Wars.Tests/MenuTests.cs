/*
 * Checks the menu scene's loading, dock list, ship building, selling, renaming and name rules,
 * each test starting from Menu, which starts the host with optional arguments and lets 30 frames
 * pass. Lines beginning "rpc" inject server data, "click" and "type" stand for input, and asserts
 * read the host's Show text, the last arguments sent per rpc, the printed box sequence and the
 * static Wars_SceneElements.docks. The constants hold the player and two ship updates reused by
 * most tests; Show reads the player line as money 5000, gold 20, docks 2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string Player = "rpc PlayerDataUpdate 5000 20 2 Admiral 0";
	const string Fletcher = "rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1500 0";
	const string U47 = "rpc DockShipDataUpdate 1 1 U47 0 false 9 4000 700 0";

	// The menu after a login, once its loading overlay has faded.
	static Run Menu(params string[] args)
	{
		// Arguments go to the host as start arguments; with "0" the menu asks for a name instead
		// of requesting menu data.
		var run = new Run("Menu", null, args);
		run.Do("frames 30");
		return run;
	}

	static int[] Boxes(Run run) => run.Lines.Where(l => l.StartsWith("Box ")).Select(l => int.Parse(l.Substring(4, l.IndexOf(':') - 4))).ToArray();

	[Fact]
	public void LoadsPlayerDataDocksGunsArmourAndRecords()
	{
		var run = Menu();
		Assert.Equal(new object[] { 7 }, run.Sent("MenuDataRequest"));
		run.Do(Player, "rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1775 0", "rpc DockShipDataUpdate 1 1 U47 0 false 9 4000 861 0",
			"rpc DockGunDataUpdate 0 0 0 0 0 100 1 50", "rpc DockGunDataUpdate 1 1 0 2 4 12 4 0",
			"rpc DockApplyArmorUpdate 0 0 1 1 1 1 1 1", "rpc DockApplyArmorUpdate 1 1 1 1 1 1 1 1",
			"rpc DockShipRecordUpdate 0 1400000000 5 3 90061", "frames 2");
		string show = run.Host.Show();
		Assert.Contains("Player: Admiral, money 5000, gold 20, docks 2", show);
		// 1500 t hull + 200 t gun + 15 t shells + 60 t armour = 1775 t, as the server said: ready.
		Assert.Contains("Dock 0: Fletcher (Destroyer) Lv 3, guns 1, deck armour 1/1/1", show);
		Assert.Contains("Dock 1: U47 (Submarine) Lv 9, guns 1, deck armour 1/1/1", show);
		// The fifth field of the record update ends up as dock 0's shipSunk count.
		Assert.Equal(5, Wars_SceneElements.docks[0].shipSunk);
		Assert.Equal("Fletcher", run.Find<Wars_LanguageData>().playerShips[0].shipName);
	}

	[Fact]
	public void AShipUnderRepairSentToTheSelectedEmptyDockHidesTheNewShipHeader()
	{
		var run = Menu();
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		run.Do(Player, Fletcher, "click 3 23");
		Assert.True(menu.headerSelectNew.activeSelf);
		// Unix seconds one hour ahead, so the Kidd update arrives with a repair end still in the
		// future.
		int end = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds + 3600;
		run.Do("rpc DockShipDataUpdate 1 0 Kidd " + end + " true 3 120 1500 0");
		Assert.True(menu.repairPanel.mainPanel.activeSelf);
		Assert.False(menu.headerSelectNew.activeSelf);
	}

	[Fact]
	public void EveryLanguagePackHasTheTextsThatTheMenuAndTheBattleShow()
	{
		// Indexes checked in each pack's message array; sentences lists indexes into the sentence
		// array.
		int[] boxes = { 50, 54, 57, 126, 202, 238, 319, 320, 321, 332 };
		// Each Range(start, count) adds count indexes, so Range(81, 16) covers 81 to 96; 205 is
		// dropped by the final filter.
		int[] sentences = new[] { 45, 68, 119, 123, 133, 159, 250, 374, 377, 378, 390, 391 }.Concat(Enumerable.Range(81, 16)).Concat(Enumerable.Range(98, 8))
			.Concat(Enumerable.Range(108, 10)).Concat(Enumerable.Range(202, 23)).Concat(Enumerable.Range(240, 9)).Concat(Enumerable.Range(261, 9))
			.Concat(Enumerable.Range(294, 4)).Concat(Enumerable.Range(302, 5)).Concat(Enumerable.Range(309, 4)).Where(i => i != 205).ToArray();
		foreach (string lang in new[] { "EN", "ZH", "JP", "RU" })
		{
			// Loads each language prefab from Resources and fails on any listed entry left as an
			// empty string.
			Wars_LanguageData d = Resources.Load<GameObject>("Logics/Dialogue_" + lang).GetComponent<Wars_LanguageData>();
			Assert.DoesNotContain(boxes, n => d.message[n] == "");
			Assert.DoesNotContain(sentences, n => d.sentence[n] == "");
		}
	}

	[Fact]
	public void ANewPlayerIsAskedForANameUntilTheServerTakesIt()
	{
		var run = Menu("0");
		Assert.Null(run.Sent("MenuDataRequest"));
		// "Bad Name!" fails CheckName and shows box 21 before the prompt returns; "Nimitz" passes
		// and is sent.
		run.Do("type Bad Name!", "click 1 0", "click 1 0", "type Nimitz", "click 1 0");
		Assert.Equal(new object[] { "Nimitz", 7 }, run.Sent("PlayerApplyNewName"));
		run.Do("rpc PlayerNameUsed", "click 1 0");
		// The server's PlayerNameUsed reply shows box 17 and, once confirmed, the name prompt 22
		// again.
		Assert.Equal(new[] { 22, 21, 22, 20, 17, 22 }, Boxes(run));
	}

	[Fact]
	public void BuildsAShipInTheSelectedEmptyDock()
	{
		var run = Menu();
		// Dock 1 is selected empty; the first typed name is already owned by dock 0, so the prompt
		// reappears before "Laffey" is accepted.
		run.Do(Player, Fletcher, "click 3 23", "click 3 33", "click 3 72", "type Fletcher", "click 1 0", "click 1 0", "type Laffey", "click 1 0");
		Assert.Equal(new[] { 18, 23, 18, 20 }, Boxes(run));
		Assert.Equal(new object[] { "Laffey", 3, 1, 7 }, run.Sent("PlayerRequestNewShip"));
		run.Do("rpc DockShipDataUpdate 1 1 Laffey 0 false 1 0 700 0");
		Assert.Contains("Dock 1: Laffey (Submarine) Lv 1", run.Host.Show());
		// The server's update for dock 1 closes the message box and fills the dock.
		Assert.False(run.Find<Wars_MenuFunction>().messBoxBg.gameObject.activeSelf);
	}

	[Fact]
	public void SelectsADockAfterScrollingTheShipList()
	{
		var run = Menu();
		run.Do("rpc PlayerDataUpdate 5000 20 7 Admiral 0", Fletcher, "rpc DockShipDataUpdate 6 1 U47 0 false 9 4000 700 0", "click 3 22");
		Assert.Contains("Selected: dock 0, Fletcher Lv 3", run.Host.Show());
		// Seven docks, five rows: the list scrolls by two and no further.
		run.Do("click 3 27", "click 3 27", "click 3 27", "click 3 26");
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		// After scrolling by two, the fifth visible row holds dock 6, so clicking it selects U47.
		Assert.Equal("U47", menu.shipList[4].slotName.text);
		Assert.Equal("Lv 9", menu.shipList[4].slotLevel.text);
		Assert.Contains("Selected: dock 6, U47 Lv 9", run.Host.Show());
		Assert.True(Wars_SceneElements.docks[6].ship.activeSelf);
		Assert.False(Wars_SceneElements.docks[0].ship.activeSelf);
	}

	[Fact]
	public void SellsAtOnceBelowLevel9AndAfterTheTypedCodeFromLevel9()
	{
		var run = Menu();
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		// Fletcher is level 3, so one confirm sends the sale with no code.
		run.Do(Player, Fletcher, U47, "click 3 22", "click 3 32", "click 1 0");
		Assert.Equal(new object[] { 0, 0, 7 }, run.Sent("PlayerSellShip"));
		// A type of -1 with an empty name clears dock 0.
		run.Do("rpc DockShipDataUpdate 0 -1 \"\" 0 false 0 0 0 0");
		Assert.Contains("Dock 0: empty", run.Host.Show());

		// Clearing the received rpcs makes Sent return null until a new sale request is sent.
		GameServer.Received.Clear();
		run.Do("click 3 23", "click 3 32", "click 1 0");
		// U47 is level 9, so message 300 asks for a four-digit code drawn from digits 0 to 8.
		Assert.Equal(300, menu.messageBuffer[0].message);
		Assert.Matches("^[0-8]{4}$", menu.messageBuffer[0].extra);
		// "9999" can never match such a code, so it shows message 301 and nothing is sent.
		run.Do("type 9999", "click 1 0");
		Assert.Equal(301, menu.messageBuffer[0].message);
		Assert.Null(run.Sent("PlayerSellShip"));
		run.Do("click 1 0", "click 3 23", "click 3 32", "click 1 0");
		// Typing the code held in the buffer's extra field lets the sale go through.
		run.Do("type " + menu.messageBuffer[0].extra, "click 1 0");
		Assert.Equal(new object[] { 1, 1, 7 }, run.Sent("PlayerSellShip"));
	}

	[Fact]
	public void RenamesAShipForItsCost()
	{
		var run = Menu();
		run.Do(Player, Fletcher, "click 3 22", "click 3 30", "click 3 148");
		// 2.5 % of the 1000 price, plus 1.
		Assert.True(run.Printed("Box 239: Enter a new name for this ship (cost: 26)"));
		run.Do("type Laffey", "click 1 0");
		Assert.Equal(new object[] { 0, "Laffey", 7 }, run.Sent("PlayerRequestShipName"));
		// The server echoing the dock with the new name updates docks[0] and closes the modify
		// panel.
		run.Do(Fletcher.Replace("Fletcher", "Laffey"));
		Assert.Equal("Laffey", Wars_SceneElements.docks[0].shipName);
		Assert.False(run.Find<Wars_MenuFunction>().modPanel.mainPanel.activeSelf);
	}

	[Fact]
	public void RenameRefusesAnOwnedOrBadNameAndAnEmptyPurse()
	{
		var run = Menu();
		// An owned name gives box 55, a name with a space gives box 56, each followed by the
		// prompt again until the last click cancels.
		run.Do(Player, Fletcher, U47, "click 3 22", "click 3 30", "click 3 148", "type U47", "click 1 0", "click 1 0", "type U 47", "click 1 0", "click 1 0", "click 1 1");
		// With money 25 below the rename cost of 26, opening the rename shows box 26 instead of
		// the prompt.
		run.Do("rpc PlayerDataUpdate 25 20 2 Admiral 0", "click 3 148");
		Assert.Equal(new[] { 239, 55, 239, 56, 239, 26 }, Boxes(run));
		Assert.Null(run.Sent("PlayerRequestShipName"));
	}

	[Theory]
	[InlineData("Nimitz", true)]
	[InlineData("Kongo2", true)]
	[InlineData("大和", true)]
	[InlineData("ABCDEFGHIJKLMNO", true)]
	[InlineData("", false)]
	[InlineData("Bad Name", false)]
	[InlineData("Name!", false)]
	[InlineData("ABCDEFGHIJKLMNOP", false)]
	public void NamesAreOneToFifteenLettersOrDigits(string name, bool ok)
	{
		// A name passes only at 1 to 15 letters or digits, CJK letters included; empty, spaced,
		// punctuated or 16-character names fail.
		Assert.Equal(ok, Wars_LoginScene.CheckName(name));
	}
}
