using UnityEngine;
using System.Collections.Generic;

//The player's controller in the battle, on the object tagged "SceneStatus": it takes the local ship,
//turns the bound keys and the mouse into the ship's control values, fires the chosen weapon set,
//keeps the battle time, the armour display and the officer, resolves the hits of solo play, and ends the
//battle: when the time runs out, and in a mission when the own ship sinks or, where the stage asks to sink
//all, when every enemy has sunk; then, after the officer's line, it goes back to the menu.

public class Wars_ShipControls : Wars_SceneElements {
	public bool multiPlay;
	public Wars_OfficerAudio officer;
	public Wars_ShipLocalValue observeObject;
	public Wars_ShipLocalValue controlObject;
	public GUIText timeText;
	public GUIText armorText;
	public const string menuScene = "Menu";

	List<Wars_ShipLocalValue> ships = new List<Wars_ShipLocalValue>();
	float[] randomTable = new float[300];   //spread and bounce rolls, used three at a time
	int randomUse;
	int weaponUse;                          //0 main, 1 secondary, 2 torpedo, 3 AA, 4 depth charge
	float timeLeft;
	bool sunkAll, ended;
	Vector3 lastMouse;

	void Awake () {
		InitializationElements ( false );
	}

	//Solo play fills the table itself; in a match the server sends it.
	[RPC]
	public void ReceiveRandomTable ( int index, float value ) {
		randomTable[index] = value;
	}

	public void Initialize ( Wars_ObjectData data, Wars_ShipLocalValue ship, Wars_MissionData mission, Transform sea, int seconds, bool tutorial ) {
		controlObject = observeObject = ship;
		timeLeft = seconds;
		if ( !multiPlay ) sunkAll = mission.nationMission[dialogue.nation].missions[dialogue.mission].stages[dialogue.match].sunkAll;
		//The guns start aimed ahead of the ship.
		ship.faceAngle = ship.transform.eulerAngles.y;
		lastMouse = Input.mousePosition;
		ApplyPlayerArmorDamage ();
		if ( officer != null ) {
			officer.LoadOfficerData ( 0, this );
			officer.QueueOfficerAudio ( (int)Wars_OfficerAudio.AudioEventNumber.Start );
		}
	}

	public void ControlAddShip ( Wars_ShipLocalValue ship ) {
		ships.Add ( ship );
	}

	//The hp and the working armour of the observed ship: deck, left belt and right belt, front to rear.
	public void ApplyPlayerArmorDamage () {
		Wars_ShipLocalValue s = observeObject;
		armorText.text = string.Format ( "HP {0}/{1}  Deck {2}/{3}/{4}  Belt L {5}/{6}/{7}  R {8}/{9}/{10}", s.hp, s.shipData.maxHp,
			s.deck[0], s.deck[1], s.deck[2], s.beltLeft[0], s.beltLeft[1], s.beltLeft[2], s.beltRight[0], s.beltRight[1], s.beltRight[2] );
	}

	//The own ship is lost: control ends and the view can move to the other ships.
	public void PlayerShipSunk () {
		controlObject = null;
		if ( !multiPlay ) EndBattle ( Wars_OfficerAudio.AudioEventNumber.Lose );
	}

	//The enemies of the player's ship, in a mission: Wars_SceneManage's other team.
	List<Wars_ShipLocalValue> Enemies () {
		Wars_SceneManage scene = GetComponent<Wars_SceneManage> ();
		return scene.player.playerTeam == 0 ? scene.teamB : scene.teamA;
	}

	//Controls stop; the officer says the mission's result (a match's comes from the server in the menu).
	void EndBattle ( Wars_OfficerAudio.AudioEventNumber result ) {
		if ( ended ) return;
		ended = true;
		if ( !multiPlay && officer != null ) officer.QueueOfficerAudio ( (int)result );
	}

	void Update () {
		if ( ended ) {
			//Once the officer has spoken, the menu starts as after a login and asks the server for its data.
			if ( officer == null || officer.audioQueue.Count == 0 ) {
				dialogue.task = 1;
				Application.LoadLevel ( menuScene );
			}
			return;
		}
		if ( timeLeft > 0 ) {
			timeLeft -= Time.deltaTime;
			timeText.text = (int)timeLeft / 60 + ":" + ( (int)timeLeft % 60 ).ToString ( "00" );
			bool afloat = sunkAll && Enemies ().Exists ( e => !e.sunk );
			if ( timeLeft <= 0 ) EndBattle ( afloat ? Wars_OfficerAudio.AudioEventNumber.Lose : Wars_OfficerAudio.AudioEventNumber.Win );
			else if ( sunkAll && !afloat && Enemies ().Count > 0 ) EndBattle ( Wars_OfficerAudio.AudioEventNumber.Win );
		}
		Wars_LanguageData.KEYBOARDCONTROL k = dialogue.keyboardControl;
		if ( controlObject == null ) {
			if ( observeObject != null && ( Input.GetKeyDown ( k.observeNext ) || Input.GetKeyDown ( k.observePrev ) ) ) {
				observeObject = ships[( ships.IndexOf ( observeObject ) + ( Input.GetKeyDown ( k.observeNext ) ? 1 : ships.Count - 1 ) ) % ships.Count];
				ApplyPlayerArmorDamage ();
			}
			return;
		}
		//Throttle (-1..1) and depth (0..1) are levers that stay where the keys leave them; the rudder
		//(-1..1) goes back to the middle when autoCenter is on.
		float step = 0.5f * Time.deltaTime;
		if ( Input.GetKey ( k.forward ) ) controlObject.objectSpeed = Mathf.MoveTowards ( controlObject.objectSpeed, 1, step );
		if ( Input.GetKey ( k.backward ) ) controlObject.objectSpeed = Mathf.MoveTowards ( controlObject.objectSpeed, -1, step );
		if ( Input.GetKey ( k.dive ) ) controlObject.depth = Mathf.MoveTowards ( controlObject.depth, 1, step );
		if ( Input.GetKey ( k.rise ) ) controlObject.depth = Mathf.MoveTowards ( controlObject.depth, 0, step );
		if ( Input.GetKey ( k.rightTurn ) ) {
			controlObject.turnAngle = Mathf.MoveTowards ( controlObject.turnAngle, 1, 2 * step );
		} else if ( Input.GetKey ( k.leftTurn ) ) {
			controlObject.turnAngle = Mathf.MoveTowards ( controlObject.turnAngle, -1, 2 * step );
		} else if ( dialogue.autoCenter ) {
			controlObject.turnAngle = Mathf.MoveTowards ( controlObject.turnAngle, 0, 2 * step );
		}
		//The mouse turns the aim (by camSen) and raises the guns (by gunSen); focusIn and focusOut turn
		//the mounts toward each other.
		Vector3 mouse = Input.mousePosition - lastMouse;
		lastMouse = Input.mousePosition;
		controlObject.faceAngle = Mathf.Repeat ( controlObject.faceAngle + mouse.x * 0.1f * dialogue.camSen, 360 );
		controlObject.shootAngle = Mathf.Clamp01 ( controlObject.shootAngle + mouse.y * 0.002f * dialogue.gunSen );
		if ( Input.GetKey ( k.focusIn ) ) controlObject.focusAngle += 10 * Time.deltaTime;
		if ( Input.GetKey ( k.focusOut ) ) controlObject.focusAngle -= 10 * Time.deltaTime;

		if ( Input.GetKeyDown ( k.mainWeapon ) ) weaponUse = 0;
		if ( Input.GetKeyDown ( k.subWeapon ) ) weaponUse = 1;
		if ( Input.GetKeyDown ( k.specialWeapon ) ) weaponUse = 2;
		if ( Input.GetKeyDown ( k.aaWeapon ) ) weaponUse = 3;
		if ( Input.GetKeyDown ( k.dcWeapon ) ) weaponUse = 4;
		if ( Input.GetKeyDown ( k.toggleShell ) ) {
			controlObject.ammoSetUsing = 1 - controlObject.ammoSetUsing;
			for ( int i = 0; i < controlObject.gunMounted.Length; i++ ) {
				if ( controlObject.gunMounted[i] != null ) controlObject.gunMounted[i].gunObject.ChangeAmmoSetReload ();
			}
		}
		//autoFire keeps firing while the key is held, as barrels reload.
		if ( dialogue.autoFire ? Input.GetKey ( k.fire ) : Input.GetKeyDown ( k.fire ) ) {
			bool fired = false, shells = false;
			for ( int i = 0; i < controlObject.gunMounted.Length; i++ ) {
				Wars_LocalGunData gun = controlObject.gunMounted[i];
				if ( gun == null || WeaponSet ( gun, i ) != weaponUse ) continue;
				shells |= gun.bullets[controlObject.ammoSetUsing] > 0;
				for ( int b = 0; b < gun.gunObject.reloadTimer.Length; b++ ) {
					int n = randomUse;
					if ( gun.gunObject.ShootGuns ( b, controlObject.ammoSetUsing, multiPlay, randomTable[n], randomTable[n + 1], randomTable[n + 2], n, n + 1, n + 2 ) ) {
						randomUse = ( randomUse + 3 ) % 300;
						fired = true;
					}
				}
			}
			if ( fired && officer != null ) officer.QueueOfficerAudio ( (int)Wars_OfficerAudio.AudioEventNumber.Fire );
			if ( !shells && Input.GetKeyDown ( k.fire ) && officer != null ) officer.QueueOfficerAudio ( (int)Wars_OfficerAudio.AudioEventNumber.Ammo );
		}
	}

	int WeaponSet ( Wars_LocalGunData gun, int sets ) {
		switch ( gun.gunData.gunType ) {
			case Wars_GlobalGunData.GUNTYPE.SHIP_CANNON: return controlObject.shipData.gunSets[sets].mainGun ? 0 : 1;
			case Wars_GlobalGunData.GUNTYPE.TORPEDO: case Wars_GlobalGunData.GUNTYPE.SS_TORPEDO: return 2;
			case Wars_GlobalGunData.GUNTYPE.DEPTH_CHARGE: return 4;
			default: return 3;
		}
	}

	//A bullet from mount gunNum of shooter hit part shipLayer (0 front, 1 middle, 2 rear) of target, on
	//the deck (above) or on the belt of one side; bounceOff is the shot's roll for the AP bounce test of
	//Wars_BulletsControl. In a match the server numbers each shot (hitID, the echo of PlayerFireWeapon)
	//and resolves its hits, so the shooter's client reports the hits of its numbered shots; in solo play
	//the hit is resolved here and goes through PlayerBattleStatusUpdate like the server's.
	public void BulletHitShip ( int shipLayer, int hitID, bool above, bool right, Wars_ShipLocalValue shooter, Wars_ShipLocalValue target, int gunNum, int bulletType, float bounceOff ) {
		if ( multiPlay ) {
			if ( hitID != -1 && shooter == controlObject ) {
				networkView.RPC ( "PlayerBulletHit", RPCMode.Server, hitID, target.roomPos, shipLayer, above, right, dialogue.number );
			}
			return;
		}
		Wars_GlobalGunData gun = shooter.gunMounted[gunNum].gunData;
		float[] deck = (float[])target.deck.Clone (), beltLeft = (float[])target.beltLeft.Clone (), beltRight = (float[])target.beltRight.Clone ();
		//right is the ship's local -x side, whose armour is beltLeft, as in Wars_BulletsControl.
		float[] part = above ? deck : ( right ? beltLeft : beltRight );
		int points = above ? target.deckArmor[shipLayer] : target.beltArmor[shipLayer];
		//An AP shell that bounced (the test of Wars_BulletsControl) does no damage.
		if ( bulletType == 1 && part[shipLayer] > 0 && bounceOff > 1f - ( ( points / 8f - gun.gunInch ) * 1.5f + 10f * ( 1f - gun.armorPiercing ) ) / 100f ) {
			return;
		}
		//The part's armour takes the damage first; what it cannot hold goes to the hull.
		int hp = target.hp - (int)Mathf.Max ( gun.damage - part[shipLayer], 0 );
		part[shipLayer] = Mathf.Max ( part[shipLayer] - gun.damage, 0 );
		Wars_SceneManage scene = GetComponent<Wars_SceneManage> ();
		scene.PlayerBattleStatusUpdate ( (int)deck[0], (int)deck[1], (int)deck[2], (int)beltLeft[0], (int)beltLeft[1], (int)beltLeft[2],
			(int)beltRight[0], (int)beltRight[1], (int)beltRight[2], hp, shooter.roomPos, target.roomPos );
		if ( hp <= 0 ) scene.PlayerShipBattleSunk ( target.roomPos );
	}

	[RPC]void PlayerBulletHit ( int hitID, int target, int shipLayer, bool above, bool right, int number ) {}
}
