using UnityEngine;

public class Wars_GlobalGunData : MonoBehaviour {

	public string gunName;
	public int gunID;
	public int gunType;
	public static class GUNTYPE {
		public const int SHIP_CANNON = 0, TORPEDO = 1, DEPTH_CHARGE = 2, AA_GUN = 3, SS_TORPEDO = 4, AA_MACHINEGUN = 5;
	}
	/// <summary>
	/// Gun type: one of GUNTYPE (0 = cannon, 1 = torpedo, 2 = depth charge, 3 and 5 = AA, 4 = submarine torpedo)
	/// </summary>

	public int nation;
	/// <summary>on Nation, 0 = None, 1 = US, 2 = UK, 3 = JAP, 4 = GER, 5 = ITA, 6 = FRA, 7 = RUS
	/// </summary>

	public string objectPath;
	public string iconPath;
	public float rotateSpeed;
	public float shootForce;
	public float maxShootAngle;
	public float bFlyTime;
	public float recoilForce;
	public int damage;
	public float gunInch;
	public float armorPiercing;
	public int space;
	public int level;
	public int weight;
	public int cost;
	public int sell;
	public int magazine;
	public float minReload;
	public float maxReload;

	public Vector2 spread;
	public int bind;
	/// <summary>
	/// Each guns have a bind level. Lower the bind is easier for processing.
	/// I assume avalable bind level is only 3 (Single/Twin/Quad). The fire calculations will be more efficient than recording in Array[mount][guninbind]
	/// I recommend defining it's bind as 1 (more obvious).
	///
	/// For one bind in particular (1) I cannot imagine how that will hurt efficiency but will be simpler than 2+... And it won't hurt!
	/// </summary>
	public int costPerBind;
	public int sellPerBind;
	public int weightPerBind;

	public int particleUse;
	public int soundUse;


	public int[] defaultBulletType  = new int[2];

	/// <summary>
	/// 0 = HE, 1 = AP, 2 = SAP, 3 = TPCBC, 4 = TORPEDO
	/// Size is 2 to define for loader bullets
	/// </summary>
	public int[] defaultBulletCount = new int[2];
	public bool[] bulletUsed = new bool[6]; //0 = HE, 1 = AP, 2 = SAP, 3 = TPCBC, 4 = TORPEDO, 5 = Illuminate
	public int[] bulletDataID = new int[6];
	/// <summary>
	/// 0 = HE, 1 = AP, 2 = SAP, 3 = TPCBC, 4 = TORPEDO, 5 = Illuminate
	/// </summary>
	public string bulletModel = string.Empty;
	public Wars_BulletData[] bulletData = new Wars_BulletData[6];

	/// <summary>
	/// Clamps run in order, so the magazine check uses the already clamped bind and bullet counts.
	/// </summary>
	void OnValidate() {
		if (rotateSpeed < 0.0f) {
			rotateSpeed = 0.0f;
		}
		if (particleUse < 0) {
			particleUse = 0;
		}
		if (soundUse < 0) {
			soundUse = 0;
		}
		if (maxShootAngle < 0.0f) {
			maxShootAngle = 0.0f;
		}
		if (shootForce < 0.0f) {
			shootForce = 0.0f;
		}
		// minReload is kept above zero, since the bullet pool size divides by the reload time.
		if (minReload <= 0.0f) {
			minReload = 0.1f;
		}
		if (maxReload < minReload) {
			maxReload = minReload;
		}

		if (bind < 1) {
			bind = 1;
		}
		if (defaultBulletType.Length > 2 ) {
			defaultBulletType = new int[2];
		}
		if (defaultBulletCount.Length > 2 ) {
			defaultBulletCount = new int[2];
		}
		if (defaultBulletType.Length < 2 ) {
			defaultBulletType = new int[2];
		}
		if (defaultBulletCount.Length < 2 ) {
			defaultBulletCount = new int[2];
		}
		if (bulletUsed.Length != 6 ) {
			bulletUsed = new bool[6];
		}
		if (bulletDataID.Length != 6 ) {
			bulletDataID = new int[6];
		}
		if (bulletData.Length != 6 ) {
			bulletData = new Wars_BulletData[6];
		}
		// Bullet types 0 to 5 are accepted, one for each slot of the bullet arrays.
		if (defaultBulletType[0] < 0 || defaultBulletType[0] > 5) {
			defaultBulletType[0] = 0;
		}
		if (defaultBulletType[1] < 0 || defaultBulletType[1] > 5) {
			defaultBulletType[1] = 0;
		}
		if (defaultBulletCount[0] < 0) {
			defaultBulletCount[0] = 0;
		}
		if (defaultBulletCount[1] < 0) {
			defaultBulletCount[1] = 0;
		}
		if (costPerBind < 0) {
			costPerBind = 0;
		}
		if (weightPerBind < 0) {
			weightPerBind = 0;
		}
		if (sellPerBind < 0) {
			sellPerBind = 0;
		}
		// Sale prices never exceed cost, both per bind and overall.
		if (sellPerBind > costPerBind) {
			sellPerBind = costPerBind;
		}
		if (nation < -1 || nation > 7) {
			nation = 0;
		}
		if (magazine < 0 || magazine > 1998) {
			magazine = 0;
		}
		// The magazine must hold at least both loader counts for every gun in the bind; with
		// counts 10 and 5 and bind 2 it rises to 30.
		if (magazine < defaultBulletCount[0] * bind + defaultBulletCount[1] * bind) {
			magazine = defaultBulletCount[0] * bind + defaultBulletCount[1] * bind;
		}
		// If that sum overflows the 1998 cap, the magazine falls back to 1900 and the loader
		// counts are cleared.
		if (magazine < 0 || magazine > 1998) {
			magazine = 1900;
			defaultBulletCount[0] = 0;
			defaultBulletCount[1] = 0;
		}
		if (sell < 0) {
			sell = 0;
		}
		if (sell > cost) {
			sell = cost;
		}
		if (damage < 0) {
			damage = 0;
		}
		if (gunInch < 0.0f) {
			gunInch = 0.0f;
		}
		if (armorPiercing < 0.0f) {
			armorPiercing = 0.0f;
		}
		if (armorPiercing > 1.0f) {
			armorPiercing = 1.0f;
		}
	}
}
