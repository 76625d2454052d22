using UnityEngine;

//A hit effect (water spray, hit on metal or on ground) shared by the bullets that use it: it moves to
//each hit and emits its particles there.

public class Wars_HitParticles : MonoBehaviour {
	public ParticleSystem[] particles;
	public int emitCount = 10;

	public void EmitParticlesWithPos ( Vector3 pos ) {
		transform.position = pos;
		for ( int i = 0; i < particles.Length; i++ ) {
			particles[i].Emit ( emitCount );
		}
	}

	//Faces the effect along the surface normal of the hit.
	public void EmitParticlesWithPos ( Vector3 pos, Vector3 normal ) {
		transform.rotation = Quaternion.LookRotation ( normal );
		EmitParticlesWithPos ( pos );
	}
}
