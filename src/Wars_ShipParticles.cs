using UnityEngine;

public class Wars_ShipParticles : MonoBehaviour {
	public ParticleSystem wParticles;
	public float minEmit, emitDiff, minSpeed, speedDiff, minLife, liftDiff;
	public float minTransparent, transDiff;   //alpha, 0 - 255
}
