using System.Linq;
using UnityEngine;
using Xunit;
using static BattleTests;

public class BattleFireTests
{
	static float Yaw(Wars_LocalGunData gun) => Mathf.DeltaAngle(0, gun.transform.localEulerAngles.y);

	// The server's random table: no spread, and the bounce roll b.
	static string[] Table(float b) => new[] { "rpc ReceiveRandomTable 0 0.5", "rpc ReceiveRandomTable 1 0.5", $"rpc ReceiveRandomTable 2 {b}" };

	[Fact]
	public void TheMouseTurnsAndRaisesTheGunsAndAGunInItsDeadAngleDoesNotFire()
	{
		var run = new Run("BattleMap01", null, "multi");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		Wars_ShipLocalValue player = Ship("Player");
		Wars_LocalGunData front = player.gunMounted[0], rear = player.gunMounted[1];
		// 1700 px right and 100 up: aim 170° (camSen 1), elevation 0.2 of 40° (gunSen 1).
		run.Do("mouse 1700 100", "frames 3");
		Assert.Equal(170f, player.faceAngle, 3);
		Assert.Equal(45f * 0.08f, front.data.gunBarrel[1].localEulerAngles.x, 3);
		run.Do("frames 17");
		Assert.Equal(8f, front.data.gunBarrel[1].localEulerAngles.x, 3);
		// 25° a second toward 150°, the front mount's limit: blocked on the way and at the limit.
		// (The worker thread sets the target; the speed is measured once it is set.)
		float yaw = Yaw(front);
		run.Do("frames 25");
		Assert.Equal(12.5f, Yaw(front) - yaw, 2);
		Assert.Equal(-10f, Yaw(rear), 3);
		Assert.True(front.gunObject.deadAnlge);
		run.Do("frames 300", "key Space");
		Assert.Equal(150f, Yaw(front), 3);
		Assert.Equal(new[] { 100, 98 }, new[] { front.bullets[0], rear.bullets[0] });
		// An AA machine gun there gets 45° more before it is blocked.
		front.gunData.gunType = Wars_GlobalGunData.GUNTYPE.AA_MACHINEGUN;
		try { run.Do("frames 5"); Assert.False(front.gunObject.deadAnlge); }
		finally { front.gunData.gunType = Wars_GlobalGunData.GUNTYPE.SHIP_CANNON; }
	}

	[Fact]
	public void AGunReloadingInHalfASecondHasItsBulletsAndFires()
	{
		Wars_GlobalGunData data = Resources.Load<Wars_GlobalGunData>("Objects/GunData/Gun_5inch");
		float reload = data.maxReload;
		data.maxReload = 0.5f;
		try
		{
			var run = new Run("BattleMap01", null, "multi");
			run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
			run.Do("frames 10", "key Space");
			Assert.Contains(Ship("Player").gunMounted[0].data.bulletPool, b => b.gameObject.activeSelf);
		}
		finally { data.maxReload = reload; }
	}

	[Fact]
	public void FiringSpendsAmmoReloadsRecoilsAndReachesTheServer()
	{
		var run = new Run("BattleMap01", null, "multi");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		run.Do(Destroyer(1, "Other", "(0,0,300)", 180, 9, 1));
		run.Do(Table(0.5f).Concat(new[] { "rpc ReceiveRandomTable 3 0.75", "rpc ReceiveRandomTable 4 0.5", "frames 10", "key Space" }).ToArray());
		Wars_LocalGunData gun = Ship("Player").gunMounted[0];
		object[] sent = run.Sent("PlayerFireGun");
		Assert.Equal(new object[] { 1, 0, 3, 4, 5 }, new[] { sent[0], sent[1], sent[4], sent[5], sent[6] });
		Assert.Equal(98, gun.bullets[0]);
		// The second barrel's x of 0.75 tilts its shot 2° (spread 4) from the first's.
		Vector3[] flying = gun.data.bulletPool.Where(b => b.gameObject.activeSelf).Select(b => b.rigidbody.velocity).ToArray();
		Assert.Equal(2f, Vector3.Angle(flying[0], flying[1]), 1);
		// Recoil kicks the barrel back by recoilForce / 10 and returns it as the barrel reloads (3 s).
		float most = 0;
		for (int i = 0; i < 145; i++)
		{
			run.Do("frames 1");
			most = Mathf.Max(most, gun.data.gunRecoiler[0].localPosition.z);
			Assert.Equal(0, gun.gunObject.reloaded);
		}
		Assert.Equal(0.03f, most, 3);
		run.Do("frames 4");
		Assert.Equal(2, gun.gunObject.reloaded);
		Assert.Equal(Vector3.zero, gun.data.gunRecoiler[0].localPosition);

		// A new shell type empties every barrel.
		run.Do("key G", "key Space");
		Assert.Equal(1, Ship("Player").ammoSetUsing);
		Assert.Equal(0, gun.gunObject.reloaded);
		Assert.Equal(0, Ship("Player").gunMounted[2].gunObject.reloaded);
		Assert.Equal(50, gun.bullets[1]);
		run.Do("frames 150", "key Space");
		Assert.Equal(48, gun.bullets[1]);

		// The server replays the other ship's shot: its gun fires at once, with the server's number.
		Wars_LocalGunData other = Ship("Other").gunMounted[0];
		run.Do("rpc PlayerFireWeapon@9 0 1 0 (0.4,2,290) (0,0,-1) 40 0.5 0.5 0.5");
		Assert.Equal(99, other.bullets[0]);
		Assert.Contains(other.data.bulletPool, b => b.gameObject.activeSelf && b.bulletObject.gameObject.activeSelf);
	}

	[Fact]
	public void ShellsFallAndSplashTorpedoesRunAtDepth()
	{
		var run = new Run("BattleMap01", null, "multi");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		run.Do(Table(0.5f));
		// Elevation 0.03 of 40°: a 1.2° shot at 800 falls back after about 3.4 s, some 2.7 km out.
		run.Do("mouse 0 15", "frames 5", "key Space");
		Wars_BulletsControl shell = Ship("Player").gunMounted[0].data.bulletPool.First(b => b.gameObject.activeSelf);
		float vy = shell.rigidbody.velocity.y;
		run.Do("frames 1");
		Assert.Equal(-9.81f * 0.02f, shell.rigidbody.velocity.y - vy, 3);
		run.Do("frames 200");
		Wars_HitParticles spray = run.Find<Wars_SceneManage>().bulletSpray[0];
		Assert.False(shell.gameObject.activeSelf);
		Assert.Equal(20, spray.particles[0].emitted);
		Assert.Equal(0, spray.transform.position.y);
		Assert.InRange(spray.transform.position.z, 2700f, 2900f);

		// The torpedo mount on the right side, aimed there (it first turns back from its limit).
		run.Do("key Alpha3", "mouse 900 15", "frames 150", "key Space", "frames 400");
		Wars_BulletsControl torpedo = Ship("Player").gunMounted[2].data.bulletPool.First(b => b.gameObject.activeSelf);
		Assert.InRange(torpedo.transform.position.y, -0.5f, -0.1f);
		Assert.True(torpedo.transform.position.x > 40 && torpedo.subPart.gameObject.activeSelf);
		Assert.Equal(8, Ship("Player").gunMounted[2].bullets[0]);
	}

	[Fact]
	public void AHitIsReportedWithItsPartAndSideAndAnAPShellBouncesOffThickArmour()
	{
		var run = new Run("BattleMap01", null, "multi");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		// The other ship lies across the line of fire, its right side toward it, with 60-point belts.
		run.Do("rpc CreatePlayerWarship 0 3861 1 Other 1 0 9", "rpc ReceivePlayerPosition 1 Other \"\" 1 (0,0,300) 90", "rpc ReceiveShipArmor 1 1 1 1 60 60 60",
			"rpc ReceiveGunsSet 0 0 1 0 100 1 50", "rpc ReceiveGunsSet 0 1 1 0 100 1 50", "rpc ReceiveGunsSet 1 2 1 3 10 3 0");
		// Only the server-numbered echo of an own shot is reported: the server resolves it.
		run.Do("key Space", "frames 30");
		Assert.Null(run.Sent("PlayerBulletHit"));
		run.Do("rpc PlayerFireWeapon@1 0 0 0 (-0.4,2.1,9.8) (0,0,1) 17 0.5 0.5 0.5", "frames 30");
		Assert.True(run.Printed("RPC> PlayerBulletHit(17, 1, 1, false, false, 0)"));
		// AP (set 1) with a roll of 0.99 bounces: 60 points against 5 inches gives 0.9625.
		run.Do("rpc PlayerFireWeapon@1 1 0 0 (-0.4,2.1,9.8) (0,0,1) 18 0.5 0.5 0.99", "frames 20");
		Assert.True(run.Printed("RPC> PlayerBulletHit(18, 1, 1, false, false, 0)"));
		Wars_BulletsControl bounced = Ship("Player").gunMounted[0].data.bulletPool.First(b => b.gameObject.activeSelf);
		Assert.True(bounced.rigidbody.velocity.y > 20);
		// Shells fired a frame apart along a ship from 50 m off its bow report one hit each, though
		// they cross every part.
		run.Do(Destroyer(2, "Near", "(30,0,72)", 180, 10, 1));
		run.Do("rpc PlayerFireWeapon@1 0 0 0 (30,2.1,9.8) (0,0,1) 19 0.5 0.5 0.5", "rpc PlayerFireWeapon@1 0 0 0 (30,2.1,9.8) (0,0,1) 20 0.5 0.5 0.5", "frames 30");
		Assert.Single(run.Lines, l => l.StartsWith("RPC> PlayerBulletHit(19,"));
		Assert.Single(run.Lines, l => l.StartsWith("RPC> PlayerBulletHit(20,"));
	}

	[Fact]
	public void ADepthChargeSinksOntoASubmarineWhoseArmourAndHullTakeTheDamage()
	{
		var run = new Run("BattleMap01", null, "mission");
		// A depth charge thrower (200 damage) in the right-side mount.
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1, disp: 2041).Take(5).Append("rpc ReceiveGunsSet 3 2 0 4 10 4 0").ToArray());
		run.Do(Submarine(1, "Enemy", "(7,0,-2)", 0, 9, 1));
		run.Do("key Alpha5", "mouse 900 0", "frames 20", "key Space");
		Wars_BulletsControl charge = Ship("Player").gunMounted[2].data.bulletPool.First(b => b.gameObject.activeSelf);
		run.Do("frames 100");
		Assert.InRange(charge.transform.position.y, -0.5f, 0f);
		run.Do("frames 300");
		Wars_ShipLocalValue sub = Ship("Enemy");
		Assert.False(charge.gameObject.activeSelf);
		Assert.Equal(800 - 140, sub.hp);
		Assert.Equal(0, sub.beltLeft[1]);
	}

	[Fact]
	public void TheAIShipOfAMissionSteersAndFiresAtThePlayer()
	{
		var run = new Run("BattleMap01", null, "mission");
		run.Do(Destroyer(0, "Player", "(0,0,0)", 0, 1));
		run.Do(Destroyer(1, "Enemy", "(0,0,300)", 90, 9, 1));
		Wars_ShipLocalValue player = Ship("Player"), ai = Ship("Enemy");
		// It turns from 90° toward the player's bearing (180°) and fires each mount once the mount
		// bears on the player; its spread is random, so the first hit may take a while.
		run.Do("frames 20");
		Assert.Equal(new[] { 10000, 10000 }, ai.gunMounted.Take(2).Select(g => g.bullets[0]));
		run.Do("frames 480");
		Assert.InRange(ai.transform.eulerAngles.y, 95f, 180f);
		Assert.True(ai.gunMounted[0].bullets[0] < 10000);
		// Ahead of the player's bow, its shells meet the front part first.
		for (int i = 0; i < 40 && new[] { player.deck[0], player.beltLeft[0], player.beltRight[0] }.All(a => a == 60); i++) run.Do("frames 250");
		Assert.Contains(new[] { player.deck[0], player.beltLeft[0], player.beltRight[0] }, a => a < 60);
	}
}
