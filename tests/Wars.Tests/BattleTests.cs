/*
 * Drives the battle map through the Run harness. Each test loads BattleMap01 in multi or mission
 * mode and feeds the server's RPC lines that build ships. It then steps frames, presses keys or
 * sends status RPCs, and checks scene objects, printed lines and the messages GameServer received.
 * Destroyer and Submarine return one ship's RPC sequence. Ship takes no run and searches the scene
 * manager's playerObj list, so it sees the ships of the scene the latest Run loaded, and only
 * after their messages have gone through run.Do.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// The server's messages that build a ship: destroyer (ship 0, two 5-inch guns and torpedoes) or
	// submarine (ship 1, one tube), armour 1 everywhere; displacement 2091 or 861 adds up.
	public static string[] Destroyer(int num, string name, string pos, float heading, int view, int team = 0, int shells = 100, int disp = 2091) => new[] {
		$"rpc CreatePlayerWarship 0 {disp} {team} {name} {num} 0 {view}", $"rpc ReceivePlayerPosition {num} {name} \"\" 1 {pos} {heading}",
		$"rpc ReceiveShipArmor {num} 1 1 1 1 1 1", $"rpc ReceiveGunsSet 0 0 {num} 0 {shells} 1 50", $"rpc ReceiveGunsSet 0 1 {num} 0 100 1 50",
		$"rpc ReceiveGunsSet 1 2 {num} 3 10 3 0" };
	/// <summary>
	/// The submarine's displacement is fixed at 861 and its single tube set has no shell override.
	/// </summary>
	public static string[] Submarine(int num, string name, string pos, float heading, int view, int team = 0) => new[] {
		$"rpc CreatePlayerWarship 1 861 {team} {name} {num} 0 {view}", $"rpc ReceivePlayerPosition {num} {name} \"\" 1 {pos} {heading}",
		$"rpc ReceiveShipArmor {num} 1 1 1 1 1 1", $"rpc ReceiveGunsSet 2 0 {num} 3 12 3 0" };

	/// <summary>
	/// Enumerable.First throws when no ship has that name, so a renamed ship such as PlayerQuited
	/// can no longer be found under its old name.
	/// </summary>
	public static Wars_ShipLocalValue Ship(string name) => Object.FindObjectOfType<Wars_SceneManage>().playerObj.First(s => s.name == name);

	/// <summary>
	/// Multi places the day sea at (50,0,20) with fog, skybox and two battle tracks and reports
	/// PlayerBattleSceneLoaded. Mission, given four more arguments, puts the sea at the origin,
	/// sets the mission to 1 and reports PlayerMissionLoaded.
	/// </summary>
	[Fact]
	public void MatchAndMissionStagesComeFromTheMissionData()
	{
		var run = new Run("BattleMap01", null, "multi");
		Wars_SceneManage scene = run.Find<Wars_SceneManage>();
		Assert.Equal(new Vector3(50, 0, 20), GameObject.Find("SeaDay(Clone)").transform.position);
		Assert.NotNull(GameObject.Find("Map01(Clone)"));
		Assert.Equal(new Color(0.6f, 0.7f, 0.8f, 1), RenderSettings.fogColor);
		Assert.Equal(2000, RenderSettings.fogEndDistance);
		Assert.Equal("Day", Camera.main.GetComponent<Skybox>().material.name);
		Assert.Equal("Battle01", scene.bgms[0].clip.name);
		Assert.Equal("Attack01", scene.bgms[1].clip.name);
		Assert.True(run.Printed("RPC> PlayerBattleSceneLoaded(0, 0)"));

		run = new Run("BattleMap01", null, "mission", "0", "1", "0", "0");
		Assert.Equal(Vector3.zero, GameObject.Find("SeaDay(Clone)").transform.position);
		Assert.NotNull(GameObject.Find("Map01(Clone)"));
		Assert.Equal("Attack01", run.Find<Wars_SceneManage>().bgms[1].clip.name);
		Assert.Equal(1, run.Find<Wars_LanguageData>().mission);
		Assert.True(run.Printed("RPC> PlayerMissionLoaded(0, 0)"));
	}

	/// <summary>
	/// In multi, Other (109 shells) activates and Heavy (110) does not. The player's ship goes to
	/// the controller and carries no AI object; in mission the enemy carries one.
	/// </summary>
	[Fact]
	public void AShipActivatesOnlyWhenItsDisplacementAddsUpThenTheControllerOrTheAITakesIt()
	{
		var run = new Run("BattleMap01", null, "multi");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		// 109 shells weigh as 100 (whole binds of 10); 110 are one bind more than the displacement holds.
		run.Do(Destroyer(1, "Other", "(0,0,300)", 180, 9, 1, 109));
		run.Do(Destroyer(2, "Heavy", "(0,0,600)", 180, 10, 1, 110));
		Wars_ShipLocalValue player = Ship("Player");
		Assert.True(player.gameObject.activeSelf && Ship("Other").gameObject.activeSelf);
		Assert.False(Ship("Heavy").gameObject.activeSelf);
		Assert.Equal(1500, player.hp);
		Assert.Equal(new float[] { 60, 60, 60 }, player.beltLeft);
		// The rigidbody mass equals the displacement the messages sent, 2091.
		Assert.Equal(2091, player.rigidbody.mass);
		Assert.Equal(player, run.Find<Wars_ShipControls>().controlObject);
		// Two ships activate here, and two PlayerBattleSceneReady messages reach the server.
		Assert.Equal(2, GameServer.Received.Count(r => r.name == "PlayerBattleSceneReady"));
		Assert.Null(player.GetComponentInChildren<Wars_AIObject>());

		run = new Run("BattleMap01", null, "mission");
		run.Do(Submarine(0, "Player", "(0,0,0)", 0, 1));
		run.Do(Destroyer(1, "Enemy", "(0,0,300)", 180, 9, 1));
		Wars_SceneManage scene = run.Find<Wars_SceneManage>();
		// In mission mode the loads read back as 36 and 5000, not the 12 and 100 that the gun
		// messages sent.
		Assert.Equal(36, Ship("Player").gunMounted[0].bullets[0]);
		Assert.Equal(5000, Ship("Enemy").gunMounted[0].bullets[1]);
		Assert.NotNull(Ship("Enemy").GetComponentInChildren<Wars_AIObject>());
		// The team argument splits the ships: 0 goes into teamA, 1 into teamB.
		Assert.Equal(new[] { Ship("Player") }, scene.teamA);
		Assert.Equal(new[] { Ship("Enemy") }, scene.teamB);

		// A model without its apply data still makes a ship, with no steam.
		Object.DestroyImmediate(Resources.Load<GameObject>("Objects/Model/Submarine_KM").GetComponent<Wars_ApplyData>());
		// The removal changes the loaded resource for every later run, so the finally block
		// restores it even when an assert fails.
		try
		{
			run = new Run("BattleMap01", null, "mission");
			run.Do(Submarine(0, "Player", "(0,0,0)", 0, 1));
			Assert.True(Ship("Player").gameObject.activeSelf);
			Assert.Empty(Ship("Player").shipSteam);
		}
		finally { Resources.Root = Resources.Root; } // reloads the data files
	}

	/// <summary>
	/// objectSpeed and turnAngle are the settings the keys give and are checked exactly. Position,
	/// heading and trueSpeed only have ranges, because the hull follows the settings over time.
	/// </summary>
	[Fact]
	public void BoundKeysThrottleTurnAndDiveTheShip()
	{
		var run = new Run("BattleMap01", null, "mission");
		run.Do(Submarine(0, "Player", "(0,0,0)", 0, 1));
		Wars_ShipLocalValue sub = Ship("Player");
		run.Do("keydown W", "frames 100", "keyup W");
		Assert.Equal(1f, sub.objectSpeed);
		run.Do("keydown D", "frames 150", "keydown F", "frames 99", "keyup F", "frames 500");
		// Full rudder is held; diving toward 1 (50 below initDepth) at diveSpeed 1 a second.
		Assert.Equal(1f, sub.turnAngle);
		Assert.InRange(sub.transform.position.y, -12.5f, -11.5f);
		Assert.InRange(sub.transform.eulerAngles.y, 5f, 90f);
		Assert.True(sub.transform.position.z > 5 && sub.transform.position.x > 0);
		Assert.InRange(sub.trueSpeed, 0.1f, 17f);
		// Host.Show returns a text dump of the scene, and the Ship Player line reports the dive
		// setting.
		string line = run.Host.Show().Split('\n').First(l => l.StartsWith("Ship Player"));
		Assert.Contains("depth 1.00", line);
		run.Do("keyup D", "frames 60");
		Assert.Equal(0f, sub.turnAngle);
		float y = sub.transform.position.y;
		// R held for 100 frames takes the depth setting back to 0, and over 300 frames the hull
		// rises 2.5 to 3.5.
		run.Do("keydown R", "frames 100", "keyup R", "frames 200");
		Assert.Equal(0f, sub.depth);
		Assert.InRange(sub.transform.position.y - y, 2.5f, 3.5f);
	}

	[Fact]
	public void DamageCutsPowerBelow35PercentAndSinkingEndsBelowMinus20()
	{
		var run = new Run("BattleMap01", null, "multi");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		run.Do(Destroyer(1, "Other", "(0,0,300)", 180, 9, 1));
		Wars_ShipLocalValue player = Ship("Player"), other = Ship("Other");
		Wars_OfficerAudio officer = run.Find<Wars_OfficerAudio>();
		// The status values run deck ×3, belt left ×3, belt right ×3, hp, then two more. So "30 60
		// 60 60 0 60 60 60 60 1400" shows as Deck 30/60/60, Belt L 60/0/60, R 60/60/60, HP 1400.
		run.Do("frames 60", "rpc PlayerBattleStatusUpdate 30 60 60 60 0 60 60 60 60 1400 1 0");
		Assert.Equal(1400, player.hp);
		Assert.Equal(new float[] { 60, 0, 60 }, player.beltLeft);
		Assert.Equal("HP 1400/1500  Deck 30/60/60  Belt L 60/0/60  R 60/60/60", run.Find<Wars_ShipControls>().armorText.text);
		Assert.Contains(officer.audioQueue, e => e.audioNum == 8);
		// 17.5% of hp gives half power: full throttle reaches half the top speed.
		run.Do("rpc PlayerBattleStatusUpdate 30 60 60 60 0 60 60 60 60 262 1 0", "keydown W", "frames 1500");
		// 262 of 1500 hp is 17.5%. At half power, full throttle settles between 15.5 and 16 after
		// 1500 frames, and the damage smoke plays at rate 3.
		Assert.InRange(player.trueSpeed, 15.5f, 16f);
		Wars_ShipManager manager = player.GetComponent<Wars_ShipManager>();
		Assert.True(manager.smoke.isPlaying);
		Assert.Equal(3, manager.smoke.emissionRate);

		// Sunk from full hp: the magazine explodes and the hull waits 5.5 s before it goes down.
		run.Do("rpc PlayerShipBattleSunk 1", "frames 270");
		// At 0.02 s a frame, 270 frames are 5.4 s, still inside the 5.5 s wait, so the hull is
		// still at y 0.
		Assert.True(other.sunk && run.Find<Wars_SceneManage>().magazineExplosion.isPlaying);
		Assert.Equal(0, other.transform.position.y);
		// 4200 more frames (84 s) take the hull to about -20.5, and its click box is off once it
		// has gone down.
		run.Do("frames 4200");
		Assert.InRange(other.transform.position.y, -20.6f, -20.5f);
		Assert.False(other.clickBox.enabled);
		// PlayerQuitBattle 0 sinks the player's ship and renames it, so Ship("Player") would no
		// longer find it.
		run.Do("rpc PlayerQuitBattle 0", "frames 100");
		Assert.True(player.sunk);
		Assert.Equal("PlayerQuited", player.name);
		Assert.True(player.transform.position.y < 0);
	}

	[Fact]
	public void TheOfficerTellsOfAnEmptyWeaponSetAndOfAMissionLostWithTheOwnShip()
	{
		var run = new Run("BattleMap01", null, "mission");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		run.Do(Submarine(1, "Enemy", "(0,0,900)", 0, 9, 1));
		GUIText text = run.Find<Wars_OfficerAudio>().dialogueText;
		// After the first line, the torpedoes' second shell type, which has none left, is fired.
		run.Do("frames 150", "key Alpha3", "key G", "key Space", "frames 5");
		Assert.Equal("We are running out of ammunition!", text.text);
		// The loss line appears within 5 frames of the own ship sinking. The menu loads only
		// later: not yet after 5 frames, but after 300 more (6 s).
		run.Do("frames 100", "rpc PlayerShipBattleSunk 0", "frames 5");
		Assert.Equal("We are beaten.", text.text);
		Assert.False(run.Printed("LoadLevel Menu"));
		run.Do("frames 300");
		Assert.True(run.Printed("LoadLevel Menu"));
	}

	[Fact]
	public void OfficerLinesPlayOneAtATime13SecondsApart()
	{
		var run = new Run("BattleMap01", null, "multi");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		GUIText text = run.Find<Wars_OfficerAudio>().dialogueText;
		run.Do("rpc PlayerBattleStatusUpdate 60 60 60 60 60 60 60 60 60 1300 1 0");
		int frame = Time.frameCount;
		var shown = new System.Collections.Generic.List<(int, string)>();
		// Each one-frame step compares the dialogue text and records the frame at which it
		// changed, over 300 frames (6 s).
		for (int i = 0; i < 300; i++)
		{
			string before = text.text;
			run.Do("frames 1");
			if (text.text != before) shown.Add((Time.frameCount, text.text));
		}
		Assert.Equal(new[] { "All hands, battle stations!", "We have been hit!" }, shown.Select(s => s.Item2));
		// At least 1.3 s: 65 frames of 0.02 s, one more where the sum falls short.
		Assert.InRange(shown[1].Item1 - shown[0].Item1, 65, 66);
	}
}
