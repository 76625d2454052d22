using UnityEngine;

public class Wars_HitParticles : MonoBehaviour {
	public void EmitParticlesWithPos ( Vector3 pos ) {
	}

	public void EmitParticlesWithPos ( Vector3 pos, Vector3 normal ) {
	}
}
