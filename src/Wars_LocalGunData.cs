using UnityEngine;

public class Wars_LocalGunData : MonoBehaviour {
	[HideInInspector]
	public bool init;
	public Wars_GlobalGunData gunData;
	public Wars_NavalGun gunObject;
	public float reloadTime;
	public float spreadRateH;
	public float spreadRateV;
	public bool actived;
	public GunData data;
	public int[] bullets = new int[2];
	public int[] bulletType = new int[2];

	[System.Serializable]
	public class GunData {
		public Transform[] firePosition;
		public Transform[] gunBarrel;
		public Transform[] gunRecoiler;
		public ParticleSystem[] gunFire;
		public AudioSource[] fireSound;
		public Transform gunEar;
		public GameObject[] bulletObject;
		[HideInInspector]
		public Wars_BulletsControl[] bulletPool;
	}

	public void InitialLocalGun(Wars_GlobalGunData gunData) {
		this.gunData = gunData;
		reloadTime = gunData.maxReload;
		// The pool holds enough bullets per fire position to cover one flight, plus one spare per
		// position; with 4 positions, fly time 6 and reload 3.5 it is 4*2+4 = 12. A flight's count
		// is taken no higher than the magazine, which also caps the pool below.
		int poolSize = data.firePosition.Length * Mathf.CeilToInt(Mathf.Min(gunData.bFlyTime / Mathf.Abs(gunData.maxReload - 0.5f), gunData.magazine)) + data.firePosition.Length;
		//+ data.firePosition.Length Do not remove it... For insurance
		if (poolSize > gunData.magazine) { //Torpedo
			poolSize = gunData.magazine + data.firePosition.Length;
		}
		data.gunFire = new ParticleSystem[data.firePosition.Length];
		data.fireSound = new AudioSource[data.firePosition.Length];
		data.bulletPool = new Wars_BulletsControl[poolSize];
		for (int j = 0; j < data.bulletPool.Length; j++) {
			data.bulletPool[j] = ((GameObject)Instantiate(Resources.Load(gunData.bulletModel) as GameObject, transform.position, transform.rotation)).GetComponent<Wars_BulletsControl>();
			data.bulletPool[j].gameObject.SetActive(false);
			data.bulletPool[j].transform.parent = transform;
		}

		if (GetComponent<Wars_NavalGun>() != null) {
			gunObject = GetComponent<Wars_NavalGun>();
			gunObject.InitializeGun();
		}

		init = true;
	}

	/// <summary>
	/// Returns the first inactive pooled bullet, or null when every bullet is in flight; callers
	/// must handle null.
	/// </summary>
	public Wars_BulletsControl RequestBullet() {
		for (int j = 0; j < data.bulletPool.Length; j++) {
			if (!data.bulletPool[j].gameObject.activeSelf) {
				return data.bulletPool[j];
			}
		}
		return null;
	}
}
