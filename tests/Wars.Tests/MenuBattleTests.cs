using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuBattleTests
{
	// The menu with a player and an armed, ready destroyer in dock 0, selected.
	static Run Armed(string gun = "0 100 1 50", string displacement = "1775")
	{
		var run = new Run("Menu");
		run.Do("frames 30", "rpc PlayerDataUpdate 5000 200 2 Admiral 0", "rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 " + displacement + " 0",
			"rpc DockGunDataUpdate 0 0 0 0 " + gun, "rpc DockApplyArmorUpdate 0 0 1 1 1 1 1 1", "frames 60", "click 3 22");
		return run;
	}

	// The menu fades out and loads the battle map, which starts the stage and tells the server.
	static void FadesToTheBattleMap(Run run, string loaded)
	{
		for (int i = 0; i < 200 && !run.Printed("LoadLevel BattleMap01"); i++) run.Do("frames 1");
		run.Do("frames 1");
		Assert.True(run.Printed("RPC> " + loaded));
		Assert.False(run.Printed("Exception"));
	}

	static int[] Boxes(Run run) => run.Lines.Where(l => l.StartsWith("Box ")).Select(l => int.Parse(l.Substring(4, l.IndexOf(':') - 4))).ToArray();

	[Fact]
	public void QueuesForABattleWaitsInTheRoomCancelsAndStarts()
	{
		var run = Armed();
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		run.Do("click 3 103", "click 3 130");
		Assert.Equal(new object[] { 0, 1, 7 }, run.Sent("RequestBattleSlot"));
		run.Do("rpc PlayerRoomUpdate 5 1 0 0 0 0 1 false");
		Assert.True(menu.battleWaiting.mainPanel.activeSelf);
		Assert.EndsWith("5", menu.battleWaiting.roomText.text);
		Assert.StartsWith("1", menu.battleWaiting.tClass_DD.text);
		// The cancel button comes after two minutes in the room.
		run.Do("frames 6200", "click 3 104");
		Assert.Equal(new object[] { 7 }, run.Sent("CancelBattleSlot"));
		run.Do("rpc PlayerCancelBattle");
		Assert.Equal(new[] { 31, 33 }, Boxes(run));
		Assert.Empty(menu.messageBuffer);
		Assert.False(menu.battleWaiting.mainPanel.activeSelf);

		run.Do("click 3 103", "click 3 130", "rpc PlayerRoomUpdate 6 2 0 0 0 0 0 true", "rpc RequestMultiPlayID");
		object[] id = run.Sent("ConfirmPlayerID");
		Assert.Equal(new object[] { 0, 1, 7 }, new[] { id[0], id[1], id[3] });
		Assert.IsType<NetworkViewID>(id[2]);
		run.Do("rpc PlayerStartBattle 6 2 0 0 true");
		FadesToTheBattleMap(run, "PlayerBattleSceneLoaded(6, 7)");
		Wars_LanguageData d = run.Find<Wars_LanguageData>();
		Assert.Equal((6, 2, true, true), (d.room, d.group, d.multi, d.reliable));
		Assert.InRange(d.startTime, (int)(DateTime.UtcNow - d.epochStart).TotalSeconds - 10, (int)(DateTime.UtcNow - d.epochStart).TotalSeconds);
		// The player's ship, built by the server, answers the key bindings saved by the logo scene.
		run.Do(BattleTests.Destroyer(0, "Admiral", "(0,0,0)", 0, 1));
		run.Do("keydown W", "frames 100");
		Assert.Equal(1f, BattleTests.Ship("Admiral").objectSpeed);
	}

	[Fact]
	public void TheBattleStartChecksAmmunitionRepairAndTheSquad()
	{
		// A gun with no shells: box 32.
		var run = Armed("0 0 1 0", "1760");
		run.Do("click 3 103", "click 3 130", "click 1 0");
		// Under repair: box 150.
		int end = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 600;
		run.Do("rpc DockGunDataUpdate 0 0 0 0 0 100 1 50", "rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1775 0", "frames 2",
			"click 3 103", "rpc DockShipDataUpdate 0 0 Fletcher " + end + " true 3 120 1775 0", "click 3 130", "click 1 0");
		// A squad leader with a member who is not ready: box 331; with a rating above 80: box 170.
		run.Do("rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1775 0", "rpc SquadDataUpdate -1 \"\" -1 -1", "rpc SquadDataUpdate 9 Fleet 0 4", "rpc SquadPlayerChange 1 Bob 1 false",
			"click 3 22", "click 3 103", "click 3 130", "click 1 0", "rpc SquadPlayerChange 1 Bob 1 true");
		Assert.Null(run.Sent("RequestBattleSlot"));
		// The two ships of the data add up to a rating of 6 only. On carrier data box 52 asks again,
		// and the request marks it (100 for the platform).
		run.Find<Wars_LanguageData>().squad.battleRating = 81;
		run.Do("network carrier", "click 3 130", "click 1 0", "click 1 0");
		Assert.Equal(new[] { 32, 150, 331, 170, 52, 31 }, Boxes(run));
		Assert.Equal(new object[] { 0, 100, 7 }, run.Sent("RequestBattleSlot"));
	}

	[Fact]
	public void SendsShipsOnAMissionAndShowsTheRewardBackInTheMenu()
	{
		var run = Armed();
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		run.Do("click 3 103", "click 3 128", "click 3 184", "click 3 132", "click 3 143");
		Assert.Equal((0, 1), (menu.mission.nation, menu.mission.missNum));
		run.Do("press 3 117", "move 3 122", "release");
		Assert.Equal("Admiral", menu.mission.selectShip[0].slotName.text);
		Assert.EndsWith("1775", menu.mission.cTon.text);
		run.Do("click 3 127");
		Assert.Equal(new object[] { 1, 0, 1, 7 }, run.Sent("PlayerRequestMission"));
		run.Do("rpc RequestMissionData 12 0");
		Assert.Equal(new object[] { 0, 0, 7 }, run.Sent("MissionDataBack"));
		run.Do("rpc PlayerStartMission 0 1 0 0");
		FadesToTheBattleMap(run, "PlayerMissionLoaded(12, 7)");
		Wars_LanguageData d = run.Find<Wars_LanguageData>();
		Assert.Equal((12, 0, 1, 0, false), (d.room, d.nation, d.mission, d.match, d.multi));

		// The stage asks to sink all: the last enemy sunk, the officer tells the win and the menu
		// comes back, asking the server for the player's data, then shows the reward.
		run.Do(BattleTests.Destroyer(0, "Admiral", "(0,0,0)", 0, 1));
		run.Do(BattleTests.Submarine(1, "Enemy", "(0,0,900)", 0, 9, 1));
		run.Do("frames 150", "rpc PlayerShipBattleSunk 1", "frames 20");
		Assert.Equal("We have won the day!", run.Find<Wars_OfficerAudio>().dialogueText.text);
		Assert.False(run.Printed("LoadLevel Menu"));
		run.Do("frames 100");
		Assert.True(run.Printed("LoadLevel Menu"));
		Assert.Equal(2, GameServer.Received.Count(r => r.name == "MenuDataRequest"));
		run.Do("rpc PlayerDataUpdate 5000 200 2 Admiral 0", "rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1775 0", "frames 120",
			"rpc ReceivePlayerReward 0 7 2 800 150 150 40 false true", "frames 60");
		Wars_ShipMaker board = run.Find<Wars_ShipMaker>();
		Assert.Equal("Fletcher  (Level : 3)", board.markers[0].text);
		Assert.Equal("+400", board.markers[5].text);
		Assert.Equal("+40 REXP", board.markers[17].text);
		run.Do("click 3 108", "frames 2");
		Assert.Null(run.Find<Wars_ShipMaker>());
		Assert.False(run.Find<Wars_MenuFunction>().blackScreen.gameObject.activeSelf);
	}

	[Fact]
	public void ResearchesADraggedShipWithTheNationsPoints()
	{
		var run = Armed();
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		run.Do("rpc PlayerReceiveNationREXPdata -1 5000 0 0 700 0 0 0", "click 3 150", "click 3 166");
		Assert.Equal("700", menu.r_researchBorad.t_rexp.text);
		run.Do("click 3 163", "press 3 156", "move 3 155", "release");
		Assert.Equal("Fletcher", menu.r_researchBorad.researchShip.slotName.text);
		// 880 points take the ship from 120 exp to level 4 (1000), for 1100 money.
		run.Do("click 3 154", "click 3 154");
		Assert.Equal(("4120", "1100", "Lv 4"), (menu.r_researchBorad.t_rexp.text, menu.r_researchBorad.t_cost.text, menu.r_researchBorad.t_level.text));
		run.Do("click 3 152");
		Assert.Equal(new object[] { 0, 880, 7 }, run.Sent("PlayerResearchShip"));
		run.Do("rpc PlayerReceiveNationREXPdata 0 4120 0 0 0 0 0 0", "rpc DockShipDataUpdate 0 0 Fletcher 0 false 4 1000 1775 0", "click 3 150");
		Assert.Equal("4120", menu.r_researchBorad.t_rexp.text);
		Assert.Empty(menu.messageBuffer);
	}

	[Fact]
	public void AShipDraggedToResearchReplacesOneScrolledOutOfTheList()
	{
		var run = new Run("Menu");
		run.Do("frames 30", "rpc PlayerDataUpdate 5000 200 7 Admiral 0", "rpc DockShipDataUpdate 0 0 Fletcher 0 false 3 120 1500 0",
			"rpc DockShipDataUpdate 6 0 Laffey 0 false 3 120 1500 0", "rpc PlayerReceiveNationREXPdata -1 5000 0 0 0 0 0 0", "frames 60",
			"click 3 150", "press 3 156", "move 3 155", "release", "click 3 162", "click 3 162", "press 3 160", "move 3 155", "release");
		Wars_MenuFunction menu = run.Find<Wars_MenuFunction>();
		Assert.Equal(6, menu.r_researchBorad.i_dockUse);
		Assert.Equal("Laffey", menu.r_researchBorad.researchShip.slotName.text);
		Assert.False(menu.upBoard.upgradeDrag.gameObject.activeSelf);
		// Dragged off the board while its row is scrolled away, the ship leaves the research slot.
		run.Do("click 3 161", "click 3 161", "press 3 155", "move 3 156", "release");
		Assert.Equal(-1, menu.r_researchBorad.i_dockUse);
		Assert.False(run.Printed("Exception"));
	}
}
