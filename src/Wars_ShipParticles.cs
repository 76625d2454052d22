using UnityEngine;

//The steam of a ship: its particles, and how their emission, speed, lifetime and transparency grow
//with the throttle (Wars_ShipManager).

public class Wars_ShipParticles : MonoBehaviour {
	public ParticleSystem wParticles;
	public float minEmit, emitDiff, minSpeed, speedDiff, minLife, liftDiff;
	public float minTransparent, transDiff;   //alpha, 0 - 255
}
