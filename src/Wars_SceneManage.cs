/*
 * Sets up a battle scene from mission or match data and builds networked ships from RPC messages
 * that may arrive in any order. Awake loads the path, language and mission data, sizes the lookup
 * caches, sets the weather, map and music, and notifies the server. CreatePlayerWarship registers
 * a room player number in toObjNum at the same index its ship takes in playerObj. Position, armor,
 * gun and status messages are applied at once when their ship exists; otherwise they wait in lists
 * that Update retries one entry per frame. CalculateDisplacement switches a ship on only when its
 * computed weight equals its reported displacement, then adds controls, AI and team membership.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;

public class Wars_SceneManage : MonoBehaviour {
	//init------------------------
	public AudioSource[] bgms;
	/// <summary>
	/// Cache indexed by ship id, sized to path.shipData in Awake and filled on first use by
	/// CreatePlayerWarship.
	/// </summary>
	public Wars_ObjectData[] shipData;
	/// <summary>
	/// Ship whose object name equals dialogue.playerName; it stays null until that ship is created,
	/// and Update holds the gun queue until then.
	/// </summary>
	public Wars_ShipLocalValue player;
	/// <summary>
	/// Created ships in creation order; entry i belongs to the room player number toObjNum[i].
	/// </summary>
	public List<Wars_ShipLocalValue> playerObj;
	/// <summary>
	/// Gun, bullet and hit-particle caches, indexed by ids from the loaded data and filled lazily
	/// by ReceiveGunsSet; bullet and particle instances are shared by every gun that uses them.
	/// </summary>
	public Wars_GlobalGunData[] gunData;
	public Wars_BulletData[] bulletData;
	public Wars_HitParticles[] bulletSpray;
	public Wars_HitParticles[] bulletMetals;
	public Wars_HitParticles[] bulletGround;

	private Wars_LanguageData dialogue;

	/// <summary>
	/// IndexOf on this list maps a room player number to its playerObj index and returns -1 before
	/// the ship is created; CreatePlayerWarship rejects duplicate numbers.
	/// </summary>
	public List<int> toObjNum;//playerObjNumber
	/// <summary>
	/// Read only by ReceivedGunData, where an index within range whose value is not -1 counts as
	/// received.
	/// </summary>
	public List<int> toGunNum;
	public List<int> toBullet;

	//deal with recieved data----
	[Serializable]
	public class ArmorBuffer{
		public int playerNum;
		public int deckF;
		public int deckM;
		public int deckR;
		public int beltF;
		public int beltM;
		public int beltR;
		public ArmorBuffer(int pn,int df,int dm,int dr,int bf,int bm,int br){
			playerNum = pn;
			deckF = df;
			deckM = dm;
			deckR = dr;
			beltF = bf;
			beltM = bm;
			beltR = br;
		}
	}
	public List<ArmorBuffer> armBuffer;
	[Serializable]
	public class GunsBuffer{
		public int gun;
		public int sets;
		public int playerNum;
		public int typeA;
		public int typeB;
		public int bulletA;
		public int bulletB;
		/// <summary>
		/// Parameters arrive as typeA, bulletA, typeB, bulletB, which is not the field order;
		/// callers must match this order.
		/// </summary>
		public GunsBuffer(int gun,int sets,int pn,int typeA,int bulletA,int typeB,int bulletB){
			this.gun = gun;
			this.sets = sets;
			playerNum = pn;
			this.typeA = typeA;
			this.bulletA = bulletA;
			this.typeB = typeB;
			this.bulletB = bulletB;
		}
	}
	public List<GunsBuffer> gunBuffer;
	[Serializable]
	public class ShipBuffer{
		public int playerNum;
		public string shipName;
		public string squad;
		public int level;
		public Vector3 pos;
		public float rot;
		public ShipBuffer(int pn,string name,string sq,int level,Vector3 position,float rotY){
			playerNum = pn;
			shipName = name;
			squad = sq;
			this.level = level;
			pos = position;
			rot = rotY;
		}
	}
	public List<ShipBuffer> shipBuffer;

	[Serializable]
	public class BattleStatus{
		public int deckf;
		public int deckm;
		public int deckr;
		public int blf;
		public int blm;
		public int blr;
		public int brf;
		public int brm;
		public int brr;
		public int hp;
		public int s;
		public int p;

		public BattleStatus(int deckf,int deckm,int deckr,int blf,int blm,int blr,int brf,int brm,int brr,int hp,int s,int p){
			this.deckf = deckf;
			this.deckm = deckm;
			this.deckr = deckr;
			this.blf = blf;
			this.blm = blm;
			this.blr = blr;
			this.brf = brf;
			this.brm = brm;
			this.brr = brr;
			this.hp = hp;
			this.s = s;
			this.p = p;
		}
	}
	public List<BattleStatus> shipStatus;

	/// <summary>
	/// Round-robin cursors into the four pending lists, advanced by Update.
	/// </summary>
	private int gunBufferCount;
	private int armBufferCount;
	private int shipBufferCount;
	private int shipStatusCount;
	//--------------------------
	private Wars_ResourcePath path;
	private Wars_MissionData missionData;

	public List<string> loadedResource;
	public List<Material> matUse;
	/// <summary>
	/// Shared material whose _TintColor is set from the chosen condition in SetStageCondition.
	/// </summary>
	public Material sprayColor;
	//team data--------------------------
	public List<Wars_ShipLocalValue> teamA;
	public List<Wars_ShipLocalValue> teamB;
	//效果----------------
	public ParticleSystem magazineExplosion;
	public ParticleSystem smoke;
	/// <summary>
	/// Pool of magazine explosion systems, seeded with the scene template; PlayerShipBattleSunk
	/// reuses one that is not playing or adds a copy.
	/// </summary>
	public List<ParticleSystem> meParts;
	//--------------------------
	private Transform sea;
	//--------------------------
	private Thread warsThread;
	/// <summary>
	/// Set false before Update starts a ThreadUpdate run and back to true at the end of that run,
	/// so Update starts no new run while the previous one is unfinished.
	/// </summary>
	private bool canUseThread = true;

	/// <summary>
	/// Needs objects tagged DataPath and Dialogue in the scene. The caches are sized from the path
	/// arrays so one id indexes both the path and the cache.
	/// </summary>
	void Awake(){
		matUse = new List<Material>(0);
		loadedResource = new List<string>(0);
		playerObj = new List<Wars_ShipLocalValue>(0);
		gunBuffer = new List<GunsBuffer>(0);
		shipStatus = new List<BattleStatus>(0);
		toObjNum = new List<int>(0);
		armBuffer = new List<ArmorBuffer>(0);
		//資料
		path = GameObject.FindWithTag("DataPath").GetComponent<Wars_ResourcePath>();
		dialogue = GameObject.FindWithTag("Dialogue").GetComponent<Wars_LanguageData>();
		missionData = Resources.Load<Wars_MissionData>("Logics/MissionData");
		//設定容量大小
		shipData = new Wars_ObjectData[path.shipData.Length];
		gunData = new Wars_GlobalGunData[path.gunData.Length];
		bulletData = new Wars_BulletData[path.bulletData.Length];
		bulletSpray = new Wars_HitParticles[path.sprayData.Length];
		bulletMetals = new Wars_HitParticles[path.hitMetalData.Length];
		bulletGround = new Wars_HitParticles[path.hitGroundData.Length];

		// In multiplayer the map origin comes from the match data and the server is told the scene
		// has loaded.
		if(dialogue.multi){
			//多人遊戲，天氣模式，tag
			GetComponent<Wars_ShipControls>().multiPlay = true;
			SetStageCondition(dialogue.condition,missionData.multiPlayMatch[dialogue.match].mapUse,missionData.multiPlayMatch[dialogue.match].origin[0],missionData.multiPlayMatch[dialogue.match].origin[1]);
			networkView.RPC("PlayerBattleSceneLoaded",RPCMode.Server,dialogue.room,dialogue.number);

			// Picks one of the match's entries of bgmUse and of attBGM.
			bgms[0].clip = Resources.Load<AudioClip>(path.bgmPath[missionData.multiPlayMatch[dialogue.match].bgmUse[UnityEngine.Random.Range(0,missionData.multiPlayMatch[dialogue.match].bgmUse.Length)]]);
			bgms[1].clip = Resources.Load<AudioClip>(path.bgmPath[missionData.multiPlayMatch[dialogue.match].attBGM[UnityEngine.Random.Range(0,missionData.multiPlayMatch[dialogue.match].attBGM.Length)]]);
		}else{
			//單人遊戲，天氣模式，任務設定；執行命令
			teamA = new List<Wars_ShipLocalValue>(0);
			teamB = new List<Wars_ShipLocalValue>(0);
			GetComponent<Wars_ShipControls>().multiPlay = false;
			SetStageCondition(dialogue.condition,missionData.nationMission[dialogue.nation].missions[dialogue.mission].stages[dialogue.match].mapUse,0f,0f);

			bgms[0].clip = Resources.Load<AudioClip>(path.bgmPath[missionData.nationMission[dialogue.nation].missions[dialogue.mission].stages[dialogue.match].bgmUse]);
			bgms[1].clip = Resources.Load<AudioClip>(path.bgmPath[missionData.nationMission[dialogue.nation].missions[dialogue.mission].stages[dialogue.match].attBGM]);
			networkView.RPC("PlayerMissionLoaded",RPCMode.Server,dialogue.room,dialogue.number);
			//亂數表
			for(int i = 0;i < 300;i++){
				GetComponent<Wars_ShipControls>().ReceiveRandomTable(i,UnityEngine.Random.value * 0.5f + 0.25f);
			}
		}

		meParts = new List<ParticleSystem>(0);
		meParts.Add(magazineExplosion);

		// This thread object is never started; Update creates a new one for each run.
		warsThread = new Thread(ThreadUpdate);
	}

	/// <summary>
	/// The sea prefab is spawned at zero and then moved to the origin; DetachChildren leaves its
	/// children at their world positions as separate objects. Fog, ambient light, spray tint and
	/// skybox come from the same condition entry, and the map prefab spawns at its own stored pose.
	/// </summary>
	void SetStageCondition(int conNum,int mObject,float originX,float originZ){
		sea = (Instantiate(Resources.Load<GameObject>(missionData.conditions[conNum].seaLight),Vector3.zero,Quaternion.identity)as GameObject).transform;
		sea.position = new Vector3(originX,0,originZ);
		sea.DetachChildren();

		RenderSettings.fogColor = missionData.conditions[conNum].fogColor;
		RenderSettings.fogStartDistance = (float)missionData.conditions[conNum].nearFog;
		RenderSettings.fogEndDistance = (float)missionData.conditions[conNum].farFog;
		RenderSettings.ambientLight = missionData.conditions[conNum].areaColor;
		sprayColor.SetColor("_TintColor",missionData.conditions[conNum].sprayColor);
		Camera.main.GetComponent<Skybox>().material = Resources.Load<Material>(missionData.conditions[conNum].skyBoxUse);

		Instantiate(Resources.Load<GameObject>(missionData.mapObjects[mObject]));
	}

	/// <summary>
	/// Each of the four queues tries at most one entry per frame. A success removes the entry, so
	/// the cursor then points at the next one; a failure moves the cursor on. With three entries
	/// and the cursor on index 2, a failure moves it to 3, which wraps to 0.
	/// </summary>
	void Update(){
		//檔案安排
		if(armBuffer.Count > 0){
			if(AssignArmorToShip(armBuffer[armBufferCount])){
				armBuffer.Remove(armBuffer[armBufferCount]);
			}else{
				armBufferCount++;
			}
			if(armBufferCount >= armBuffer.Count){
				armBufferCount = 0;
			}
		}
		// Guns are not assigned from the queue until the local player's ship exists.
		if(gunBuffer.Count > 0 && player != null){
			if(AssignGunToObject(gunBuffer[gunBufferCount])){
				gunBuffer.Remove(gunBuffer[gunBufferCount]);
			}else{
				gunBufferCount++;
			}
			if(gunBufferCount >= gunBuffer.Count){
				gunBufferCount = 0;
			}
		}
		if(shipBuffer.Count > 0){
			if(AssignDataToShip(shipBuffer[shipBufferCount])){
				shipBuffer.Remove(shipBuffer[shipBufferCount]);
			}else{
				shipBufferCount++;
			}
			if(shipBufferCount >= shipBuffer.Count){
				shipBufferCount = 0;
			}
		}
		if(shipStatus.Count > 0){
			if(ApplyStatusToShip(shipStatus[shipStatusCount])){
				shipStatus.Remove(shipStatus[shipStatusCount]);
			}else{
				shipStatusCount++;
			}
			if(shipStatusCount >= shipStatus.Count){
				shipStatusCount = 0;
			}
		}
		//multi thread
		if(canUseThread){
			canUseThread = false;
			warsThread = new Thread(ThreadUpdate);
			warsThread.Start();
		}
	}

	/// <summary>
	/// For every mounted and initialised gun on every ship, the turret is rotated, and the landing
	/// point is computed only for the player's guns. An exception from one gun is logged and the
	/// loop goes on to the next.
	/// </summary>
	void ThreadUpdate(){
		for(int i = 0;i < playerObj.Count;i++){
			for(int n = 0;n < playerObj[i].gunMounted.Length;n++){
				try{
					if(playerObj[i].gunAssinged[n] && playerObj[i].gunMounted[n].init){
						playerObj[i].gunMounted[n].gunObject.TurretRotation();
						if(playerObj[i].gunMounted[n].gunObject.shipValue.isPlayer){
							playerObj[i].gunMounted[n].gunObject.LandPoint();
						}
					}
				}catch(Exception e){
					Debug.Log(e.ToString());
				}
			}
		}
		canUseThread = true;
	}

	/// <summary>
	/// Ignores ship ids outside the cache and player numbers already registered. The number is
	/// added to toObjNum here and the ship to playerObj further down in the same order, which keeps
	/// both lists on the same index.
	/// </summary>
	[RPC]void CreatePlayerWarship(int ship,int displacement,int team,string playerName,int playerNum,int camouflage,NetworkViewID viewID){
		if(ship < 0 || ship >= shipData.Length){
			return;
		}
		if(toObjNum.Contains(playerNum)){
			return;
		}else{
			toObjNum.Add(playerNum);
		}
		// Only names other than the local player's pass through StringToLanguage, so the local
		// name still matches dialogue.playerName in the checks below.
		if(playerName != dialogue.playerName){
			playerName = dialogue.StringToLanguage(playerName);
		}
		//ShipData & Object
		if(shipData[ship] == null){
			shipData[ship] = Resources.Load<Wars_ObjectData>(path.shipData[ship]);
			shipData[ship].objectName = dialogue.shipName[ship];
			shipData[ship].objectNum = ship;
		}
		// An empty object carries the value and manager components; the transform prefab spawned
		// next is bound to it through ApplyDataToObject.
		GameObject o = new GameObject(playerName);//建立空的play物件
		Wars_ShipLocalValue p = o.AddComponent<Wars_ShipLocalValue>();//數值
		Wars_ShipManager m = o.AddComponent<Wars_ShipManager>();//船
		p.ApplyLocalValue(shipData[ship],dialogue.room,team);//注入數值

		o = Instantiate(Resources.Load("Objects/Transform/"+shipData[ship].transPath,typeof(GameObject)))as GameObject;//建立船體
		o.GetComponent<Wars_ApplyData>().ApplyDataToObject(p.transform);//注入Local
		m.InitializeShip(p);//給予初始化

		o = Instantiate(Resources.Load("Objects/HitBox/"+shipData[ship].hitboxPath,typeof(GameObject)))as GameObject;//點擊盒
		// The local ship's own hitbox is disabled so it cannot be clicked. In solo play a ship
		// taking the player's name in another slot gets a suffix instead, so later name checks no
		// longer match it and it stays clickable.
		if(p.gameObject.name == dialogue.playerName){
			if(!dialogue.multi && playerNum != 0){
				p.gameObject.name += dialogue.sentence[123];
			}else{
				o.collider.enabled = false;
			}
		}
		p.clickBox = o.collider;//給予
		o.transform.parent = p.transform;
		// The chained assignment zeroes both local position and rotation, so the hitbox sits
		// exactly on the ship root.
		o.transform.localPosition = o.transform.localEulerAngles = Vector3.zero;
		o.transform.localScale = Vector3.one;

		o = Instantiate(Resources.Load("Objects/Model/"+shipData[ship].objectPath,typeof(GameObject)))as GameObject;//模型
		o.transform.parent = p.transform;
		o.transform.localPosition = o.transform.localEulerAngles = Vector3.zero;
		o.transform.localScale = Vector3.one;
		if(o.GetComponent<Wars_ApplyData>() != null){
			o.GetComponent<Wars_ApplyData>().ApplyObjects(p.transform);
		}

		// The model's ApplyData lists placeholder transforms. Each one gets the steam prefab
		// picked by steamUse[i] at the same parent, position and angles, and the placeholder is
		// then destroyed. A model without ApplyData gets no steam.
		p.shipSteam = new Wars_ShipParticles[o.GetComponent<Wars_ApplyData>() != null ? o.GetComponent<Wars_ApplyData>().shipSteam.Length : 0];
		for(int i = 0;i < p.shipSteam.Length;i++){
			p.shipSteam[i] = (Instantiate(Resources.Load<GameObject>(path.shipSteam[shipData[ship].shipData[0].steamUse[i]]))as GameObject).GetComponent<Wars_ShipParticles>();
			p.shipSteam[i].transform.parent = o.GetComponent<Wars_ApplyData>().shipSteam[i].parent;
			p.shipSteam[i].transform.localPosition = o.GetComponent<Wars_ApplyData>().shipSteam[i].localPosition;
			p.shipSteam[i].transform.localEulerAngles = o.GetComponent<Wars_ApplyData>().shipSteam[i].localEulerAngles;
			Destroy(o.GetComponent<Wars_ApplyData>().shipSteam[i].gameObject);
		}

		// Freezing Y position and X/Z rotation keeps the ship on the water plane, turning only
		// about its vertical axis.
		Rigidbody rigidbody = p.gameObject.AddComponent<Rigidbody>();//addRigbody
		rigidbody.drag = rigidbody.angularDrag = 5;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

		// In multiplayer the ship gets a NetworkView with the server-assigned viewID that observes
		// the manager, reliable or unreliable as the session setting chooses.
		if(dialogue.multi){
			NetworkView network = p.gameObject.AddComponent<NetworkView>();//networkView
			network.group = dialogue.group;
			network.viewID = viewID;
			network.observed = m;
			if(dialogue.reliable){
				network.stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
			}else{
				network.stateSynchronization = NetworkStateSynchronization.Unreliable;
			}
		}

		m.smoke = (Instantiate(smoke.gameObject)as GameObject).GetComponent<ParticleSystem>();//給予航跡
		m.smoke.transform.parent = m.transform;
		m.smoke.transform.localPosition = Vector3.zero;

		p.playerTeam = team;//給予隊伍資料
		// One is subtracted here and added back by AssignDataToShip, so the weight check in
		// CalculateDisplacement cannot pass before the position message has arrived. A sent 5000
		// is stored as 4999 and becomes 5000 again.
		p.displacement = displacement - 1;
		p.roomPos = playerNum;

		playerObj.Add(p);//add
		if(p.gameObject.name == dialogue.playerName){
			player = p;
			p.isPlayer = true;
		}
		// The ship stays inactive until CalculateDisplacement accepts its weight.
		p.gameObject.SetActive(false);
	}

	/// <summary>
	/// The ship name is localised before it is buffered. The data is applied now, or queued if the
	/// ship does not exist yet.
	/// </summary>
	[RPC]void ReceivePlayerPosition(int num,string name,string squad,int level,Vector3 pos,float y){
		name = dialogue.StringToLanguage(name);
		ShipBuffer buffer = new ShipBuffer(num,name,squad,level,pos,y);
		if(!AssignDataToShip(buffer)){
			shipBuffer.Add(buffer);
		}else{
			return;
		}
	}

	/// <summary>
	/// Applies armor at once or queues it until the ship exists.
	/// </summary>
	[RPC]void ReceiveShipArmor(int playerNum,int deckF,int deckM,int deckR,int beltF,int beltM,int beltR){
		ArmorBuffer buffer = new ArmorBuffer(playerNum,deckF,deckM,deckR,beltF,beltM,beltR);
		if(!AssignArmorToShip(buffer)){
			armBuffer.Add(buffer);
		}else{
			return;
		}
	}

	/// <summary>
	/// Gun ids outside the cache are dropped before anything is loaded.
	/// </summary>
	[RPC]void ReceiveGunsSet(int gun,int sets,int playerNum,int typeA,int bulletA,int typeB,int bulletB){
		if(gun < 0 || gun >= gunData.Length){
			return;
		}
		//訂定砲彈類
		if(gunData[gun] == null){
			gunData[gun] = Resources.Load<Wars_GlobalGunData>(path.gunData[gun]);
			gunData[gun].gunID = gun;
			for(int i = 0;i < gunData[gun].bulletDataID.Length;i++){
				if(gunData[gun].bulletUsed[i]){
					//共通np資料
					if(bulletData[gunData[gun].bulletDataID[i]] == null){
						GameObject instance = Instantiate(Resources.Load(path.bulletData[gunData[gun].bulletDataID[i]],typeof(GameObject)))as GameObject;
						instance.transform.parent = this.transform;
						bulletData[gunData[gun].bulletDataID[i]] = instance.GetComponent<Wars_BulletData>();
						if(bulletSpray[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[0]] == null){
							instance = Instantiate(Resources.Load(path.sprayData[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[0]],typeof(GameObject)))as GameObject;
							instance.transform.parent = this.transform;
							bulletSpray[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[0]] = instance.GetComponent<Wars_HitParticles>();
						}
						bulletData[gunData[gun].bulletDataID[i]].hitParticles[0] = bulletSpray[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[0]];
						if(bulletMetals[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[1]] == null){
							instance = Instantiate(Resources.Load(path.hitMetalData[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[1]],typeof(GameObject)))as GameObject;
							instance.transform.parent = this.transform;
							bulletMetals[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[1]] = instance.GetComponent<Wars_HitParticles>();
						}
						bulletData[gunData[gun].bulletDataID[i]].hitParticles[1] = bulletMetals[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[1]];
						if(bulletGround[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[2]] == null){
							instance = Instantiate(Resources.Load(path.hitGroundData[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[2]],typeof(GameObject)))as GameObject;
							instance.transform.parent = this.transform;
							bulletGround[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[2]] = instance.GetComponent<Wars_HitParticles>();
						}
						bulletData[gunData[gun].bulletDataID[i]].hitParticles[2] = bulletGround[bulletData[gunData[gun].bulletDataID[i]].hitParticlesID[2]];
					}
					// Every gun of this id then points to the same bullet instance.
					gunData[gun].bulletData[i] = bulletData[gunData[gun].bulletDataID[i]];
				}
			}
		}
		//放入buffer
		GunsBuffer buffer = new GunsBuffer(gun,sets,playerNum,typeA,bulletA,typeB,bulletB);
		if(!AssignGunToObject(buffer)){
			gunBuffer.Add(buffer);
		}else{
			return;
		}
	}

	/// <summary>
	/// Returns false, so the message is queued, while the damaged ship is unknown. The damage
	/// fraction is (old hp minus new hp) divided by maxHp and must be worked out before hp is
	/// overwritten below. With maxHp 1000 and old hp 800, a new hp of 795 gives 0.005 (noDM), 700
	/// gives 0.1 (Bhit), and 780 gives 0.02, with no cue for the target.
	/// </summary>
	private bool ApplyStatusToShip(BattleStatus buffer){
		if(!toObjNum.Contains(buffer.p)){
			return false;
		}
		int objNum = toObjNum.IndexOf(buffer.p);
		// A shooter not yet created gives -1, which skips the shooter cues.
		int shooterNum = toObjNum.IndexOf(buffer.s);

		if(playerObj[objNum] == player && GetComponent<Wars_ShipControls>().officer != null){
			if((float)(playerObj[objNum].hp - buffer.hp)/(float)(playerObj[objNum].shipData.maxHp) < 0.01f){
				GetComponent<Wars_ShipControls>().officer.QueueOfficerAudio((int)Wars_OfficerAudio.AudioEventNumber.noDM);
			}else if((float)(playerObj[objNum].hp - buffer.hp)/(float)(playerObj[objNum].shipData.maxHp) > 0.05f){
				GetComponent<Wars_ShipControls>().officer.QueueOfficerAudio((int)Wars_OfficerAudio.AudioEventNumber.Bhit);
			}
		}
		// When the local player fired: a kill cue if the target's hp reaches 0 or below,
		// HeavyArmored under 1% damage, Hit otherwise.
		if(shooterNum != -1 && playerObj[shooterNum] == player && GetComponent<Wars_ShipControls>().officer != null){
			if(buffer.hp <= 0){
				GetComponent<Wars_ShipControls>().officer.QueueOfficerAudio((int)Wars_OfficerAudio.AudioEventNumber.kill);
			}else if((float)(playerObj[objNum].hp - buffer.hp)/(float)(playerObj[objNum].shipData.maxHp) < 0.01f){
				GetComponent<Wars_ShipControls>().officer.QueueOfficerAudio((int)Wars_OfficerAudio.AudioEventNumber.HeavyArmored);
			}else{
				GetComponent<Wars_ShipControls>().officer.QueueOfficerAudio((int)Wars_OfficerAudio.AudioEventNumber.Hit);
			}
		}

		playerObj[objNum].hp = buffer.hp;
		playerObj[objNum].deck[0] = buffer.deckf;
		playerObj[objNum].deck[1] = buffer.deckm;
		playerObj[objNum].deck[2] = buffer.deckr;
		playerObj[objNum].beltLeft[0] = buffer.blf;
		playerObj[objNum].beltLeft[1] = buffer.blm;
		playerObj[objNum].beltLeft[2] = buffer.blr;
		playerObj[objNum].beltRight[0] = buffer.brf;
		playerObj[objNum].beltRight[1] = buffer.brm;
		playerObj[objNum].beltRight[2] = buffer.brr;

		// The armor display is refreshed only for the ship being observed.
		if(playerObj[objNum] == GetComponent<Wars_ShipControls>().observeObject){
			GetComponent<Wars_ShipControls>().ApplyPlayerArmorDamage();
		}
		if(dialogue.multi){
			playerObj[objNum].GetComponent<Wars_ShipManager>().CalMaxPower();
		}
		return true;
	}

	/// <summary>
	/// Returns false only while the ship is unknown. A ship already marked ready returns true, so a
	/// repeated message is dropped.
	/// </summary>
	private bool AssignDataToShip(ShipBuffer buffer){
		//檢查船存不存在
		if(!toObjNum.Contains(buffer.playerNum)){
			return false;
		}
		//尋找船
		int objNum = toObjNum.IndexOf(buffer.playerNum);
		//被重複傳送
		if(playerObj[objNum].shipReady){
			return true;
		}
		//訂定好
		playerObj[objNum].shipReady = true;
		// Restores the one subtracted in CreatePlayerWarship.
		playerObj[objNum].displacement += 1;//by2人修正
		playerObj[objNum].level = buffer.level;
		playerObj[objNum].shipName = buffer.shipName;
		playerObj[objNum].squad = buffer.squad;
		playerObj[objNum].transform.position = buffer.pos;
		playerObj[objNum].transform.eulerAngles = new Vector3(0,buffer.rot,0);

		CalculateDisplacement(buffer.playerNum);
		return true;
	}

	/// <summary>
	/// Returns false only while the ship is unknown. Bad gun ids or slot indexes return true, so
	/// they are dropped, not retried.
	/// </summary>
	private bool AssignGunToObject(GunsBuffer buffer){
		//檢查船存不存在
		if(!toObjNum.Contains(buffer.playerNum)){
			return false;
		}
		//尋找船
		int objNum = toObjNum.IndexOf(buffer.playerNum);
		if(buffer.gun < 0 || buffer.gun >= gunData.Length || gunData[buffer.gun] == null
		   || buffer.sets < 0 || buffer.sets >= playerObj[objNum].gunMounted.Length
		   || buffer.sets >= playerObj[objNum].gunPos.Length
		   || buffer.sets >= playerObj[objNum].shipData.gunSets.Length){
			//無效的砲位，丟棄
			return true;
		}
		//裝設砲
		if(playerObj[objNum].gunMounted[buffer.sets] == null){
			// The variable o is reused: first the empty holder with the local gun data, then the
			// model prefab, whose ApplyGunData binds it to that holder.
			GameObject o = new GameObject(gunData[buffer.gun].gunName);
			Wars_LocalGunData data = o.AddComponent<Wars_LocalGunData>();
			//判斷模型有無動畫然後掛上
			o = Instantiate(Resources.Load(gunData[buffer.gun].objectPath,typeof(GameObject)))as GameObject;
			o.GetComponent<Wars_ApplyData>().ApplyGunData(data.transform);
			data.gameObject.AddComponent<Wars_NavalGun>();
			data.InitialLocalGun(gunData[buffer.gun]);
			playerObj[objNum].ApplyGunToObject(data,buffer.sets);//給予船砲數值
			data.bullets[0] = buffer.bulletA;
			data.bullets[1] = buffer.bulletB;
			data.bulletType[0] = buffer.typeA;
			data.bulletType[1] = buffer.typeB;
			//給予位置
			data.transform.parent = playerObj[objNum].gunPos[buffer.sets];
			data.transform.localPosition = Vector3.zero;
			//繼承設定中的角度
			data.transform.localEulerAngles = new Vector3(0,playerObj[objNum].shipData.gunSets[buffer.sets].defaultAngle,0);
			//遊戲特效套配
			if(!data.gameObject.activeSelf){
				data.gameObject.SetActive(false);
			}
			// The gun ear is removed on slots configured without one.
			if(data.data.gunEar != null && !playerObj[objNum].shipData.gunSets[buffer.sets].hasEar){
				Destroy(data.data.gunEar.gameObject);
			}
			// Each fire position gets its own muzzle particle and sound source, picked by the
			// gun's particleUse and soundUse.
			for(int i = 0;i < data.data.firePosition.Length;i++){
				data.data.gunFire[i] = (Instantiate(Resources.Load<GameObject>(path.gunFire[gunData[buffer.gun].particleUse]))as GameObject).GetComponent<ParticleSystem>();
				data.data.gunFire[i].transform.parent = data.data.firePosition[i];
				data.data.gunFire[i].transform.localPosition = Vector3.zero;
				data.data.gunFire[i].transform.localEulerAngles = Vector3.zero;
				data.data.fireSound[i] = (Instantiate(Resources.Load<GameObject>(path.soundEffect[gunData[buffer.gun].soundUse]))as GameObject).GetComponent<AudioSource>();
				data.data.fireSound[i].transform.parent = data.data.firePosition[i];
				data.data.fireSound[i].transform.localPosition = Vector3.zero;
				data.data.fireSound[i].transform.localEulerAngles = Vector3.zero;
			}

			CalculateDisplacement(buffer.playerNum);
			return true;
		}
		// Reached only when the slot already holds a gun: the repeated message is dropped.
		return true;
	}

	/// <summary>
	/// Returns false and waits in the queue while the player number is unknown.
	/// </summary>
	private bool AssignArmorToShip(ArmorBuffer buffer){
		int objNum = toObjNum.IndexOf(buffer.playerNum);
		if(objNum < 0 || objNum >= playerObj.Count || playerObj[objNum] == null){
			return false;
		}
		playerObj[objNum].deckArmor[0] = buffer.deckF;
		playerObj[objNum].deckArmor[1] = buffer.deckM;
		playerObj[objNum].deckArmor[2] = buffer.deckR;
		playerObj[objNum].beltArmor[0] = buffer.beltF;
		playerObj[objNum].beltArmor[1] = buffer.beltM;
		playerObj[objNum].beltArmor[2] = buffer.beltR;

		CalculateDisplacement(buffer.playerNum);
		return true;
	}

	/// <summary>
	/// Callers reach this only for registered player numbers. Total = minDisplace + gun weight +
	/// armor weight. Per gun, the weight is weight + (bullets/bind)*weightPerBind for both ammo
	/// slots, using integer division, so 25 shells with bind 10 and weightPerBind 3 add 2*3 = 6. If
	/// the total differs from displacement, nothing happens until a later message calls this again.
	/// </summary>
	void CalculateDisplacement(int playerNum){
		int objNum = toObjNum.IndexOf(playerNum);
		if(objNum >= playerObj.Count || playerObj[objNum] == null){
			return;
		}
		//加上砲的設備
		int gunWeight = 0;
		for(int i = 0;i < playerObj[objNum].shipData.gunSets.Length;i++){
			if(playerObj[objNum].gunMounted[i] != null){
				gunWeight += playerObj[objNum].gunMounted[i].gunData.weight;
				gunWeight += playerObj[objNum].gunMounted[i].bullets[0]/playerObj[objNum].gunMounted[i].gunData.bind * playerObj[objNum].gunMounted[i].gunData.weightPerBind;
				gunWeight += playerObj[objNum].gunMounted[i].bullets[1]/playerObj[objNum].gunMounted[i].gunData.bind * playerObj[objNum].gunMounted[i].gunData.weightPerBind;
			}
		}
		//add armor
		int armorWeight = 0;
		// The three sections are front, middle and rear; deck thickness and belt thickness each
		// have their own weight per unit.
		for(int i = 0;i < 3;i++){
			armorWeight += playerObj[objNum].deckArmor[i] * playerObj[objNum].shipData.shipData[0].armorWeightDeck;
			armorWeight += playerObj[objNum].beltArmor[i] * playerObj[objNum].shipData.shipData[0].armorWeightBelt;
		}
		if(playerObj[objNum].shipData.shipData[0].minDisplace + gunWeight + armorWeight == playerObj[objNum].displacement){
			for(int i = 0;i < playerObj[objNum].gunMounted.Length;i++){
				if(playerObj[objNum].gunMounted[i] != null){
					playerObj[objNum].gunMounted[i].GetComponent<Wars_NavalGun>().ApplyDataToGun(playerObj[objNum],i);
					playerObj[objNum].gunMounted[i].GetComponent<Wars_NavalGun>().SetGunEnabled(true);
				}
			}
			// Current armor starts at 60 times each thickness, and both belts start from the same
			// belt value.
			playerObj[objNum].deck[0] = playerObj[objNum].deckArmor[0] * 60;
			playerObj[objNum].deck[1] = playerObj[objNum].deckArmor[1] * 60;
			playerObj[objNum].deck[2] = playerObj[objNum].deckArmor[2] * 60;
			playerObj[objNum].beltLeft[0] = playerObj[objNum].beltArmor[0] * 60;
			playerObj[objNum].beltLeft[1] = playerObj[objNum].beltArmor[1] * 60;
			playerObj[objNum].beltLeft[2] = playerObj[objNum].beltArmor[2] * 60;
			playerObj[objNum].beltRight[0] = playerObj[objNum].beltArmor[0] * 60;
			playerObj[objNum].beltRight[1] = playerObj[objNum].beltArmor[1] * 60;
			playerObj[objNum].beltRight[2] = playerObj[objNum].beltArmor[2] * 60;
			// Mass equals displacement and hp starts at maxHp.
			playerObj[objNum].rigidbody.mass = playerObj[objNum].displacement;
			playerObj[objNum].hp = playerObj[objNum].shipData.maxHp;
			playerObj[objNum].GetComponent<Wars_ShipManager>().SetShipEnable(true,!dialogue.multi);
			//加上預備物件
			if(playerObj[objNum].gameObject.name == dialogue.playerName){//本機玩家特製化
				if(dialogue.multi){
					//設定多人遊戲設施內容
					GetComponent<Wars_ShipControls>().Initialize(playerObj[objNum].shipData,playerObj[objNum],missionData,sea,300,false);
				}else{
					// A solo submarine's torpedo ammo is tripled for the player.
					if(playerObj[objNum].shipData.shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.SS){
						for(int i = 0;i < playerObj[objNum].gunMounted.Length;i++){
							if(playerObj[objNum].gunMounted[i] != null && playerObj[objNum].gunMounted[i].gunData.gunType == Wars_GlobalGunData.GUNTYPE.SS_TORPEDO){
								//四射線，砲彈三倍
								playerObj[objNum].gunMounted[i].bullets[0] *= 3;
								playerObj[objNum].gunMounted[i].bullets[1] *= 3;
							}
						}
					}
					GetComponent<Wars_ShipControls>().Initialize(playerObj[objNum].shipData,playerObj[objNum],missionData,sea,
					                                             missionData.nationMission[dialogue.nation].missions[dialogue.mission].missionTime,false);
				}
			}else{
				// In solo play, ammunition on ships other than the player's is multiplied by 100.
				if(!dialogue.multi){
					for(int i = 0;i < playerObj[objNum].gunMounted.Length;i++){
						if(playerObj[objNum].gunMounted[i] != null){
							playerObj[objNum].gunMounted[i].bullets[0] *= 100;
							playerObj[objNum].gunMounted[i].bullets[1] *= 100;
						}
					}
				}
			}
			Debug.Log(playerObj[objNum].gameObject.name+"  is Good");
			GetComponent<Wars_ShipControls>().ControlAddShip(playerObj[objNum]);
			playerObj[objNum].gameObject.SetActive(true);
			if(dialogue.multi){
				// In multiplayer the ship is put in scope for the first connection and the server
				// is told it is ready.
				playerObj[objNum].networkView.SetScope(Network.connections[0],true);
				networkView.RPC("PlayerBattleSceneReady",RPCMode.Server,dialogue.room,playerNum,dialogue.number);
			}else{
				// Each solo ship not belonging to the player gets an AI child, given its level,
				// the opposing team list (teamA for team 1, teamB for team 0) and the stage's two
				// battle-area values.
				if(playerObj[objNum].gameObject.name != dialogue.playerName){
					//開啟AI狀態
					GameObject aio = new GameObject("AIObject");
					aio.transform.parent = playerObj[objNum].transform;
					aio.transform.localPosition = Vector3.zero;
					Wars_AIObject ai = aio.AddComponent<Wars_AIObject>();
					ai.aiLevel = playerObj[objNum].level;
					ai.Initialize(playerObj[objNum],(playerObj[objNum].playerTeam != 0)?teamA:teamB,
					              missionData.nationMission[dialogue.nation].missions[dialogue.mission].stages[dialogue.match].battleArea[0],
					              missionData.nationMission[dialogue.nation].missions[dialogue.mission].stages[dialogue.match].battleArea[1]);
				}
				//add team
				if(playerObj[objNum].playerTeam == 0){
					teamA.Add(playerObj[objNum]);
				}else{
					teamB.Add(playerObj[objNum]);
				}
			}
		}
	}

	/// <summary>
	/// Marks the ship sunk and renames it, so name checks no longer match it.
	/// </summary>
	[RPC]void PlayerQuitBattle(int roomPlayer){
		int objNum = toObjNum.IndexOf(roomPlayer);
		if(objNum < 0 || objNum >= playerObj.Count){
			return;
		}
		playerObj[objNum].sunk = true;
		playerObj[objNum].shipName = "";
		playerObj[objNum].gameObject.name = "PlayerQuited";
	}

	/// <summary>
	/// Unknown or already sunk ships are ignored, so a repeated sink message does nothing.
	/// </summary>
	[RPC]public void PlayerShipBattleSunk(int p){
		int objNum = toObjNum.IndexOf(p);
		if(objNum == -1){
			return;
		}
		if(playerObj[objNum].sunk){
			return;
		}
		playerObj[objNum].sunk = true;
		// weakFront is true when the front armour is weaker than the rear, and weakLeft when the left belt is
		// weaker than the right. These flags choose how the ship goes down.
		bool weakFront = (playerObj[objNum].deck[0] + playerObj[objNum].beltLeft[0] + playerObj[objNum].beltRight[0]) < playerObj[objNum].deck[2] + playerObj[objNum].beltLeft[2] + playerObj[objNum].beltRight[2];//less ahead
		bool weakLeft = playerObj[objNum].beltLeft[0] + playerObj[objNum].beltLeft[1] + playerObj[objNum].beltLeft[2] < playerObj[objNum].beltRight[0] + playerObj[objNum].beltRight[1] + playerObj[objNum].beltRight[2];//less right
		// The manager applies the sinking damage and reports whether the magazine explodes.
		bool explodes = playerObj[objNum].GetComponent<Wars_ShipManager>().ShipSunkDamagePart(weakFront,weakLeft);

		if(playerObj[objNum] == player){
			GetComponent<Wars_ShipControls>().PlayerShipSunk();
			// The sunk player ship leaves network scope, and other ships lose their click box.
			if(playerObj[objNum].networkView != null){
				playerObj[objNum].networkView.SetScope(Network.connections[0],false);
			}
			if(GetComponent<Wars_ShipControls>().officer != null){
				GetComponent<Wars_ShipControls>().officer.QueueOfficerAudio((int)Wars_OfficerAudio.AudioEventNumber.sunk);
			}
		}else{
			playerObj[objNum].clickBox.enabled = false;
		}
		if(explodes){
			// The explosion plays only while the ship is above -0.5 on Y. The first idle pooled
			// system is reused and the method returns; if none is idle, a new copy is added to the
			// pool and played.
			if(playerObj[objNum].transform.position.y > -0.5f){
				for(int i = 0;i < meParts.Count;i++){
					if(!meParts[i].isPlaying){
						meParts[i].transform.parent = playerObj[objNum].transform;
						meParts[i].transform.localPosition = Vector3.zero;
						meParts[i].transform.localEulerAngles = new Vector3(270,0,0);
						playerObj[objNum].GetComponent<Wars_ShipManager>().meParticle = meParts[i].transform;
						meParts[i].Play();
						return;
					}
				}
				meParts.Add(Instantiate(magazineExplosion)as ParticleSystem);
				meParts[meParts.Count-1].transform.parent = playerObj[objNum].transform;
				meParts[meParts.Count-1].transform.localPosition = Vector3.zero;
				meParts[meParts.Count-1].transform.localEulerAngles = new Vector3(270,0,0);
				playerObj[objNum].GetComponent<Wars_ShipManager>().meParticle = meParts[meParts.Count-1].transform;
				meParts[meParts.Count-1].Play();
			}
		}
	}

	/// <summary>
	/// Applies the status now or queues it until the damaged ship exists.
	/// </summary>
	[RPC]public void PlayerBattleStatusUpdate(int deckf,int deckm,int deckr,int blf,int blm,int blr,int brf,int brm,int brr,int hp,int s,int p){
		BattleStatus buffer = new BattleStatus(deckf,deckm,deckr,blf,blm,blr,brf,brm,brr,hp,s,p);
		if(!ApplyStatusToShip(buffer)){
			shipStatus.Add(buffer);
		}
	}

	private bool ReceivedGunData(int dataNum){
		if(dataNum < toGunNum.Count && toGunNum[dataNum] != -1){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Receivers for the names this class sends to the server in Awake and CalculateDisplacement;
	/// on this side they do nothing.
	/// </summary>
	[RPC]void PlayerBattleSceneLoaded(int room,int number){}

	[RPC]void PlayerBattleSceneReady(int a,int b,int c){}

	[RPC]void PlayerMissionLoaded(int room,int playerNum){}
}
