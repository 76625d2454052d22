/*
 * Holds a ship's per-instance state, which Wars_ShipManager and other components read and write:
 * identity, armor, speed and aim inputs, dive state, and references to visual parts and mounted
 * guns. ApplyLocalValue must run first, because it sizes the gun arrays from the ship data's
 * gunSets. Guns are then recorded by set index, and fire RPCs are routed to the Wars_NavalGun on
 * the mounted gun for that set.
 */
using UnityEngine;

public class Wars_ShipLocalValue : MonoBehaviour {
	
	public Wars_ObjectData shipData;
	
	public string shipName;
	public string squad;
	
	public int playerTeam = 0;
	public int playerRoom = 1;
	public int roomPos = 0;
	public int level = 1;
	public int displacement = 0;
	
	public bool isPlayer = false;

// local value
	
	public Material useMat;
	
	public float objectSpeed = 0;
	public float turnAngle = 0;
	public float shootAngle = 0;
	public float faceAngle = 0;
	public float focusAngle = 0;
	public bool faceLeft = false;
	public int ammoSetUsing = 0;
	
	public int hp = 0;
	public bool sunk = false;

	public int[] deckArmor = new int[3];
	public int[] beltArmor = new int[3];
	public float[] deck = new float[3];
	public float[] beltLeft = new float[3];
	public float[] beltRight = new float[3];
	
	public float trueSpeed = 0;
	public float trueTurn = 0;
	
	public bool shipReady = false;
	
	public Transform[] gunPos;
	public int gunInstalled = 0;
	
	public Collider clickBox;
	
	public float diveTime = 0;
	public float depth = 0;
	public bool diving = false;
	
	public Transform[] rudders;
	public Transform[] cwPropellers;
	public Transform[] acPropellers;
	
	public Transform[] hydroplane;
	
	[HideInInspector]
	public Transform periscope;
	
	[HideInInspector]
	public Wars_ShipParticles[] shipSteam;
	
	[HideInInspector]
	public ParticleSystem[] surfacePartS;
	[HideInInspector]
	public ParticleEmitter[] surfacePartE;
	
	public Wars_LocalGunData[] gunMounted;
	
	[HideInInspector]
	public bool[] gunAssinged;
	
	[HideInInspector]
	public int audioPlayed = 0;
	[HideInInspector]
	public Wars_ShipControls controller;


	/// <summary>
	/// Resets armor arrays and dive state for a fresh ship; gunPos and gunMounted get one slot per
	/// gun set, so 4 gunSets give indices 0 to 3.
	/// </summary>
	public void ApplyLocalValue(Wars_ObjectData data, int room, int team){
		playerRoom = room;
		playerTeam = team;
		shipData = data;
		gunPos = new Transform[shipData.gunSets.Length];
		gunMounted = new Wars_LocalGunData [shipData.gunSets.Length];
		deckArmor = new int[3];
		beltArmor = new int[3];
		deck = new float[3];
		beltLeft = new float[3];
		beltRight = new float[3];
		diving = false;
		
		// The assignment flags are cleared with the guns they describe.
		gunAssinged = new bool[gunMounted.Length];
		
		// Submarines start with 55% of their dive duration; a diveDuration of 100 gives 55.
		if(data.shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.SS){
			diveTime = data.subData[0].diveDuration * 0.55f;
		}
		
		if(GameObject.FindWithTag("SceneStatus") != null){
			controller = GameObject.FindWithTag("SceneStatus").GetComponent<Wars_ShipControls>();
		}
	}
	
	/// <summary>
	/// sets must be an index below the gunSets count from ApplyLocalValue; the slot and its flag
	/// are overwritten.
	/// </summary>
	public void ApplyGunToObject (Wars_LocalGunData gun, int sets){
		gunMounted[sets] = gun;
		gunAssinged[sets] = true;
	}
	
	public void ResetAllGuns(){
		for(int a = 0; a < gunMounted.Length; a++){
			gunAssinged[a] = false;
			gunMounted[a] = null;
		}
	}
	
	[RPC]
	void PlayerFireWeapon(int ammoSet, int barrelUse, int sets, Vector3 firePos, Vector3 fireDir, int hitID, float x, float y, float b, NetworkMessageInfo info ){
		// Fire messages for a set that is out of range, empty, or without a Wars_NavalGun are
		// dropped, so a mismatched RPC does nothing.
		if(gunMounted == null || sets < 0 || sets >= gunMounted.Length || gunMounted[sets] == null || gunMounted[sets].GetComponent<Wars_NavalGun>() == null){
			return;
		}
		// The lag passed is the seconds since the sender's timestamp; the final flag is true only
		// when this ship is the one the scene controller controls.
		if(controller.controlObject == this){
			gunMounted[sets].GetComponent<Wars_NavalGun>().ShootGunsNet(barrelUse, ammoSet, firePos, fireDir, hitID, x, y, b, (float)(Network.time - info.timestamp), true);
		}else{
			gunMounted[sets].GetComponent<Wars_NavalGun>().ShootGunsNet(barrelUse, ammoSet, firePos, fireDir, hitID, x, y, b, (float)(Network.time - info.timestamp), false);
		}
	}
	
	[RPC]
	void PlayerFireGun(int barrelUse, int gunNum, Vector3 firePos, Vector3 fireDir, int x, int y, int b){
	}



}
