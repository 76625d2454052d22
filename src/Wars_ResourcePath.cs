using UnityEngine;

//Paths of the data assets under Resources, on the object tagged "DataPath".

public class Wars_ResourcePath : MonoBehaviour {
	public string[] shipData, gunData, bulletData;
	public string[] sprayData, hitMetalData, hitGroundData;
	public string[] bgmPath, shipSteam, gunFire, soundEffect;
	public int[] tonew;                  //experience needed for each level
}
