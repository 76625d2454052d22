using UnityEngine;

public class Wars_ShipControls : MonoBehaviour {
	public bool multiPlay;
	public Wars_OfficerAudio officer;
	public Wars_ShipLocalValue observeObject;
	public Wars_ShipLocalValue controlObject;

	public void ReceiveRandomTable ( int index, float value ) {
	}

	public void Initialize ( Wars_ObjectData data, Wars_ShipLocalValue ship, Wars_MissionData mission, Transform sea, int seconds, bool tutorial ) {
	}

	public void ControlAddShip ( Wars_ShipLocalValue ship ) {
	}

	public void ApplyPlayerArmorDamage () {
	}

	public void PlayerShipSunk () {
	}

	public void BulletHitShip ( int shipLayer, int hitID, bool above, bool right, Wars_ShipLocalValue shooter, Wars_ShipLocalValue target, int gunNum, int bulletType, float bounceOff ) {
	}
}
