using UnityEngine;

/// <summary>
/// This script is to keep bullet data for Wars_Bullets to hold and use
/// This is the instructions of how to use
/// Path - 0 = Topdown bullet, 1 = Torpedo, 2 = AAA bullet 
/// hitParticlesID, 0 = Water, 1 = Hit Around, 2 = Hit ship
/// 
/// To use you need to do this
/// Create an empty object
/// Add this script component to it and fill the blanks
/// Add at least 3 children named the same with hitParticlesID,puts correct particles and specific objects to it
/// </summary>
public class Wars_BulletData : MonoBehaviour {

    [HideInInspector]
    public string bulletName;
    public int pathType;
    public float droppingForce = 1.0f;
    public int[] hitParticlesID = new int[3];
    [HideInInspector]
    public Wars_HitParticles[] hitParticles = new Wars_HitParticles[3];

    void OnValidate() {
        // The bullet is named after its GameObject, so renaming the object renames the bullet.
        bulletName = gameObject.name;
        if (pathType < 0) {
            pathType = 0;
        }
        // Other scripts index hitParticles[0..2] directly, so both arrays are kept at exactly
        // three entries whatever the inspector holds.
        if (hitParticles.Length != 3) {
            hitParticles = new Wars_HitParticles[3];
        }
        if (hitParticlesID.Length != 3) {
            hitParticlesID = new int[3];
        }
        // Negative particle IDs are clamped to 0; there is no upper bound check here.
        for (int j = 0; j < hitParticlesID.Length; j++) {
            if (hitParticlesID[j] < 0) {
                hitParticlesID[j] = 0;
            }
        }
    }
}
