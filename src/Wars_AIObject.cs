using UnityEngine;
using System.Collections.Generic;

//The AI of a ship in a mission: it heads for the nearest enemy afloat (back to the middle of the battle
//area when it leaves it), turns broadside when close, aims at it and fires each gun that bears on it as it
//reloads. A higher aiLevel spreads the shots less.

public class Wars_AIObject : MonoBehaviour {
	public int aiLevel;

	Wars_ShipLocalValue self;
	List<Wars_ShipLocalValue> enemies;
	Vector2 areaMin, areaMax;

	public void Initialize ( Wars_ShipLocalValue self, List<Wars_ShipLocalValue> enemies, Vector2 areaMin, Vector2 areaMax ) {
		this.self = self;
		this.enemies = enemies;
		this.areaMin = areaMin;
		this.areaMax = areaMax;
	}

	void Update () {
		if ( self.sunk ) {
			return;
		}
		Vector3 pos = self.transform.position;
		Wars_ShipLocalValue target = null;
		foreach ( Wars_ShipLocalValue e in enemies ) {
			if ( !e.sunk && ( target == null || Vector3.Distance ( e.transform.position, pos ) < Vector3.Distance ( target.transform.position, pos ) ) ) {
				target = e;
			}
		}
		bool outside = pos.x < areaMin.x || pos.x > areaMax.x || pos.z < areaMin.y || pos.z > areaMax.y;
		Vector3 to = ( target == null || outside ) ? new Vector3 ( ( areaMin.x + areaMax.x ) / 2 - pos.x, 0, ( areaMin.y + areaMax.y ) / 2 - pos.z ) : target.transform.position - pos;
		float heading = Mathf.Atan2 ( to.x, to.z ) * Mathf.Rad2Deg + ( target != null && !outside && to.magnitude < 100 ? 90 : 0 );
		self.turnAngle = Mathf.Clamp ( Mathf.DeltaAngle ( self.transform.eulerAngles.y, heading ) / 30f, -1, 1 );
		self.objectSpeed = 1;
		if ( target == null ) {
			return;
		}
		//The guns take the target's bearing, and the cannons the elevation of a shell that falls at its range.
		to = target.transform.position - pos;
		self.faceAngle = Mathf.Repeat ( Mathf.Atan2 ( to.x, to.z ) * Mathf.Rad2Deg, 360 );
		float spread = 0.5f / ( aiLevel + 1 );
		for ( int i = 0; i < self.gunMounted.Length; i++ ) {
			Wars_LocalGunData gun = self.gunMounted[i];
			if ( gun == null ) {
				continue;
			}
			if ( gun.gunData.gunType == Wars_GlobalGunData.GUNTYPE.SHIP_CANNON ) {
				float g = -Physics.gravity.y * gun.gunData.bulletData[gun.bulletType[self.ammoSetUsing]].droppingForce;
				self.shootAngle = Mathf.Clamp01 ( Mathf.Asin ( Mathf.Min ( g * to.magnitude / ( gun.gunData.shootForce * gun.gunData.shootForce ), 1 ) ) * 0.5f * Mathf.Rad2Deg / gun.gunData.maxShootAngle );
			}
			//A mount fires once the aiming has turned it to bear on the target.
			if ( Mathf.Abs ( Mathf.DeltaAngle ( gun.transform.eulerAngles.y, self.faceAngle ) ) > 15 ) {
				continue;
			}
			for ( int b = 0; b < gun.gunObject.reloadTimer.Length; b++ ) {
				gun.gunObject.ShootGuns ( b, self.ammoSetUsing, false, 0.5f + Random.Range ( -spread, spread ), 0.5f + Random.Range ( -spread, spread ), Random.value, 0, 0, 0 );
			}
		}
	}
}
