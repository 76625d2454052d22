/*
 * Runs one ship gun mount: it turns the turret toward a target yaw, raises the barrels, counts
 * per-barrel reload time, plays recoil, fires shells and predicts where a cannon shell will land.
 * InitializeGun sizes the per-barrel arrays, ApplyDataToGun binds the ship state and gun-set
 * index, and SetGunEnabled opens the Update gate, so all three must run before the gun acts. Each
 * frame Update caches angles, elevates the barrels and steps the turret toward targetAngle, which
 * TurretRotation works out under taLock together with the deadAnlge firing block. ShootGuns and
 * ShootGunsNet empty a barrel and spend ammo; Reloading then refills it. LandPoint reuses
 * positions that Update caches only for player guns.
 */
using UnityEngine;

public class Wars_NavalGun : MonoBehaviour {

	[HideInInspector] public Wars_ObjectData         shipData;	
	[HideInInspector] public Wars_ShipLocalValue     shipValue;
	[HideInInspector] public Wars_LocalGunData       gunL;
	[HideInInspector] public Wars_GlobalGunData      gunG;
	[HideInInspector] public int             gunNum;
	private bool             enableGun;
	private int              barrels;
	/// <summary>
	/// Seconds each barrel has reloaded, capped at gunL.reloadTime; a barrel can fire only once its
	/// timer has reached that cap.
	/// </summary>
	public float[]           reloadTimer;
	/// <summary>
	/// Count of barrels that are ready; Update calls Reloading only while it is below the barrel
	/// count.
	/// </summary>
	public int               reloaded;
	private Vector3[]        recoilPos;
	/// <summary>
	/// Recoil progress per barrel: 0 right after a shot, rising to 1 at rest.
	/// </summary>
	private float[]          recoilValue;		
	[HideInInspector] public int             landPosIndex = -1;
	/// <summary>
	/// Last predicted landing point from LandPoint, with y flattened to 0.
	/// </summary>
	public Vector3           lp = Vector3.zero;		
	/// <summary>
	/// While true, ShootGuns refuses to fire; TurretRotation sets and clears it.
	/// </summary>
	public bool              deadAnlge;	
	/// <summary>
	/// True when the mount's parent sits behind the ship's centre (negative local z); it flips the
	/// sign of the focus offset in TurretRotation.
	/// </summary>
	private bool             rear;
	
	private float            timeCount = 0;
	private Vector3          gunPos = Vector3.zero;
	private Vector3          gunFor = Vector3.zero;
	/// <summary>
	/// Limits this gun to one fire sound per frame; LateUpdate clears it.
	/// </summary>
	private bool             audioPlayed = false;
	/// <summary>
	/// Static, so every gun shares one tick length; LandPoint does nothing while it is 0.
	/// </summary>
	public static float 	 fixedTime;
	public float             targetAngle;
	private float            faceDir;
	private float            currentShipAngle;	
	private float            localFaceAngle;
	private float            posAngle;
	private object           taLock = new object();
	[HideInInspector]
	public bool              isUsingMT = false;	
	private float            firePosY;
	public float             barrelAngle;
	public float             testFloat;
	public float             testFloat2;
	public float             testFloat3;

	/// <summary>
	/// Every barrel starts loaded: its timer is set to gunG.maxReload and reloaded goes up once per
	/// barrel. Because reloaded is incremented rather than assigned, it counts on from its current
	/// value. A non-empty gunRecoiler needs an entry for each barrel, since it is indexed by
	/// barrel.
	/// </summary>
	public void InitializeGun () {		
		gunL = this.GetComponent<Wars_LocalGunData>();
		gunG = gunL.gunData;
		barrels = gunL.data.gunBarrel.Length;
		reloadTimer = new float[barrels];				
		recoilPos = new Vector3[barrels];		
		recoilValue = new float[barrels];		
		deadAnlge = false;
		for ( var i = 0 ; i < gunL.data.gunBarrel.Length ; i++ ) {
			reloadTimer[i] = gunG.maxReload;
			if ( gunL.data.gunRecoiler != null ) {
				if ( gunL.data.gunRecoiler.Length > 0 ) {
					recoilPos[i] = gunL.data.gunRecoiler[i].localPosition;
				}
			}
			recoilValue[i] = 1f;
			reloaded++;				
		}
	}
	
	/// <summary>
	/// sets is the index used for shipValue.gunPos and shipData.gunSets throughout this class.
	/// </summary>
	public void ApplyDataToGun ( Wars_ShipLocalValue inputValue , int sets ) {		

		shipValue = inputValue;
		shipData = shipValue.shipData;
		gunNum = sets;
		rear = this.transform.parent.localPosition.z < 0;	
		
	}
	
	public void SetGunEnabled ( bool enable ) {
		
		enableGun = enable;
		
	}
	
	void Update () {
		
		if ( !enableGun ) {
			return;
		}
		if ( shipValue.sunk ) {
			return;
		}		
		if ( shipValue.diving ) {
			if ( gunG.gunType != Wars_GlobalGunData.GUNTYPE.SS_TORPEDO ) {
				return;
			}
		}
		// These cached angles are what TurretRotation and TurretRotate read.
		currentShipAngle = transform.root.eulerAngles.y;
		localFaceAngle = this.transform.localEulerAngles.y;
		posAngle = shipValue.gunPos[gunNum].eulerAngles.y;		
		// Non-player guns re-aim only every 0.15 s; TurretRotate scales their turn step by 10 to
		// make up for it, but BarrelRotation still moves one frame's worth per call.
		if ( !shipValue.isPlayer ) {    
			timeCount += Time.deltaTime;
			if ( timeCount >= 0.15f ) {				
				timeCount = 0;
				BarrelRotation();
				TurretRotate();				
			}			
		}
		else {
			// barrelAngle is the first barrel's world forward y with its sign flipped. It, gunPos,
			// gunFor and firePosY are cached only for the player, so LandPoint stops early for
			// other guns while gunFor is still zero.
			barrelAngle = gunL.data.gunBarrel[0].forward.y * -1;
			gunPos = transform.position;
			gunFor = transform.forward;
			firePosY = gunL.data.firePosition[0].position.y;
			BarrelRotation();
			TurretRotate();			
		}

        if ( reloaded < barrels ) {
			Reloading();
		}
		
	}

	void LateUpdate () {
		audioPlayed = false;	
	}
	
	/// <summary>
	/// Example: with reloadTime 3 and a 0.02 s frame, an empty barrel needs 150 frames. When it
	/// fills, its shell object is shown again only if the ship's current ammo set has rounds left.
	/// </summary>
	private void Reloading () {

		for ( var i = 0 ; i < gunL.data.gunBarrel.Length ; i++ ) {

	        if ( reloadTimer[i] < gunL.reloadTime ) {

                if(gunL.data.gunRecoiler != null)
                {
                    if (gunL.data.gunRecoiler.Length > 0)
                        Recoiling(i);
                }
				reloadTimer[i] += Time.deltaTime;				
			
			    if ( reloadTimer[i] >= gunL.reloadTime ) {				
				    reloadTimer[i] = gunL.reloadTime;
				    reloaded++;					
				    if ( gunL.data.bulletObject != null ) {					
					    if ( i < gunL.data.bulletObject.Length ) {
                            if (gunL.bullets[shipValue.ammoSetUsing] > 0)
                                gunL.data.bulletObject[i].gameObject.SetActive(true);
						    
					    }
				    }
			    }			
		    }
		}
	}
	
	/// <summary>
	/// Each refusal returns false before any state changes. x and y pick the spread: (x - 0.5) * 2
	/// * spread, so x = 0.75 with spread.x = 2 adds 1 degree and x = 0.5 adds none. numX, numY and
	/// numB are used only in the RPC.
	/// </summary>
	public bool ShootGuns ( int barrelUse , int ammoSet , bool useRPC , float x , float y , float b , int numX , int numY , int numB ) {
			
		if ( deadAnlge ) {
			return false;
		}
		if ( reloadTimer[barrelUse] < gunL.reloadTime ) {
			return false;
		}		
		if ( gunL.bullets[ammoSet] == 0 ) {
			return false;
		}
		if ( shipValue.sunk ) {
			return false;
		}
		if ( shipValue.diving && gunG.gunType != Wars_GlobalGunData.GUNTYPE.SS_TORPEDO ) {
			return false;
		}
		
		if ( gunG.gunType == Wars_GlobalGunData.GUNTYPE.SS_TORPEDO ) {
            if (shipData.shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.SS)
            {
                // A submarine cannot launch torpedoes while the gun's world height is below
                // torpDepth.
                if (this.transform.position.y < shipData.subData[0].torpDepth)
                {
                    return false;
                }
            }
		}
		
		if ( gunL.data.gunFire != null ) {
			if ( gunL.data.gunFire.Length > 0 ) {
				// Toggling the effect off and on restarts it. Sound also needs the ship-wide
				// counter to be under 2.
				gunL.data.gunFire[barrelUse].gameObject.SetActive( false );
				gunL.data.gunFire[barrelUse].gameObject.SetActive( true );				
				gunL.data.gunFire[barrelUse].Play( true );
				if ( !audioPlayed ) {
                    if (shipValue.audioPlayed < 2)
                    {
                        gunL.data.fireSound[barrelUse].Play();
                        audioPlayed = true;
                        shipValue.audioPlayed++;
                    }
				}
			}
		}		

		// The fire point is tilted for spread only while the bullet is launched, then restored, so
		// the spread does not build up from shot to shot.
		Vector3 savedAngles = gunL.data.firePosition[barrelUse].localEulerAngles;
		gunL.data.firePosition[barrelUse].localEulerAngles = new Vector3( savedAngles.x + ( x - 0.5f ) * 2f * gunG.spread.x , savedAngles.y + ( y - 0.5f ) * 2f * gunG.spread.y , savedAngles.z );	
		
		// RequestBullet may return null; the shot is still counted, and the timer reset and ammo
		// use below still happen.
		Wars_BulletsControl bCtrl = gunL.RequestBullet();		
		if ( bCtrl != null ) {
            bCtrl.StartShooting(gunG.bulletData[gunL.bulletType[ammoSet]], gunG.shootForce, gunL.data.firePosition[barrelUse].position, gunL.data.firePosition[barrelUse].forward, gunG.bFlyTime, this, gunL.bulletType[ammoSet], -1, b, false);
		}
		
		gunL.data.firePosition[barrelUse].localEulerAngles = savedAngles;
		reloadTimer[barrelUse] = 0;
		recoilValue[barrelUse] = 0;
		reloaded--;		
		gunL.bullets[ammoSet]--;
		// Only player guns hide the loaded-shell object on firing.
		if ( shipValue.isPlayer ) {
			if ( gunL.data.bulletObject != null ) {
				if ( barrelUse < gunL.data.bulletObject.Length ) {
					gunL.data.bulletObject[barrelUse].gameObject.SetActive( false );
				}
			}
		}		
		if ( useRPC ) {
            if ( shipValue.networkView != null )
                shipValue.networkView.RPC ( "PlayerFireGun", RPCMode.Server, barrelUse, gunNum, gunL.data.firePosition[barrelUse].position , gunL.data.firePosition[barrelUse].forward, numX, numY, numB );
		}

		return true;
		
	}
	
	/// <summary>
	/// Replays a shot received over the network, without the reload, ammo, sunk or dead-angle
	/// checks that ShootGuns makes. When invisible is true, effects and all bookkeeping are skipped
	/// and only the bullet is launched.
	/// </summary>
	public void ShootGunsNet ( int barrelUse , int ammoSet , Vector3 firePos, Vector3 fireDir, int hitID, float x , float y , float b , float delayed , bool invisible ) {
		
		if ( !invisible ) {
			if ( gunL.data.gunFire != null ) {
				if ( gunL.data.gunFire.Length > 0 ) {
					gunL.data.gunFire[barrelUse].gameObject.SetActive( false );
					gunL.data.gunFire[barrelUse].gameObject.SetActive( true );				
					gunL.data.gunFire[barrelUse].Play( true );
					if ( !audioPlayed ) {
						if ( shipValue.audioPlayed < 2 ) {
							gunL.data.fireSound[barrelUse].Play();
							audioPlayed = true;
							shipValue.audioPlayed++;				
						}
					}
				}
			}
		}

		Vector3 temp = gunL.data.firePosition[barrelUse].position;
		gunL.data.firePosition[barrelUse].position = firePos;
		firePos = temp;
		temp = gunL.data.firePosition[barrelUse].forward;
		gunL.data.firePosition[barrelUse].forward = fireDir;
		fireDir = temp;
		temp = gunL.data.firePosition[barrelUse].localEulerAngles;
		gunL.data.firePosition[barrelUse].localEulerAngles = new Vector3( temp.x + ( x - 0.5f ) * 2f * gunG.spread.x , temp.y + ( y - 0.5f ) * 2f * gunG.spread.y , temp.z );	
		Wars_BulletsControl bCtrl = gunL.RequestBullet();		
		if ( bCtrl != null ) {
            bCtrl.StartShooting(gunG.bulletData[gunL.bulletType[ammoSet]], gunG.shootForce, gunL.data.firePosition[barrelUse].position, gunL.data.firePosition[barrelUse].forward, gunG.bFlyTime, this, gunL.bulletType[ammoSet], hitID, b, invisible);
		}
		
		gunL.data.firePosition[barrelUse].localEulerAngles = temp;
		gunL.data.firePosition[barrelUse].position = firePos;
		gunL.data.firePosition[barrelUse].forward = fireDir;

		if ( !invisible ) {
			reloadTimer[barrelUse] = 0;
			recoilValue[barrelUse] = 0;
			reloaded--;				
			gunL.bullets[ammoSet]--;
		}
		
	}
		
	/// <summary>
	/// Empties every barrel, so Reloading must refill all of them before any can fire; shell
	/// objects are left as they are.
	/// </summary>
	public void ChangeAmmoSetReload () {
		for ( var i = 0 ; i < reloadTimer.Length ; i ++ ) {
			reloadTimer[i] = 0;
		}
		reloaded = 0;
	}
	
	public void TurretRotation () {		
        try
        {
		    if ( shipValue.sunk ) {
			    return;
		    }
		    if ( shipValue.diving && gunG.gunType != Wars_GlobalGunData.GUNTYPE.SS_TORPEDO ) {
			    return;
		    }
		    if ( !enableGun ) {
			    return;
		    }
		    // The focus sign is +1 when faceDir lies in [-360,-180] or [0,180], otherwise -1, and
		    // rear flips it again. Example: faceAngle 90, ship yaw 0, focusAngle 10, front mount,
		    // posAngle 0 gives faceDir 90 and targetAngle 100, which the clamp below then limits
		    // to ±maxRotY.
		    faceDir = shipValue.faceAngle - currentShipAngle;
		    float local = localFaceAngle;
		    if ( local > 180f ) {
			    local -= 360f;
		    }
		    else if ( local < -180f ) {
			    local += 360f;
		    }
		    lock ( taLock ) {
			    targetAngle = shipValue.faceAngle + shipValue.focusAngle * ( ( ( faceDir >= -360f && faceDir <= -180f ) || ( faceDir >= 0f && faceDir <= 180f ) ) ? 1 : -1 ) * ( rear ? -1 : 1 ) - posAngle;
			    if ( targetAngle > 180f ) {
				    targetAngle -= 360f;
			    }
			    else if ( targetAngle < -180f ) {
				    targetAngle += 360f;
			    }
			    // Already on target: deadAnlge keeps its last value.
			    if ( local == targetAngle ) {
				    return;
			    }
			    // Aims outside ±maxRotY block firing for cannons. Torpedoes and AA machine guns
			    // skip this first check and get an extra 45 degrees before they are blocked.
			    if ( Mathf.Abs( targetAngle ) > shipData.gunSets[gunNum].maxRotY && gunG.gunType != Wars_GlobalGunData.GUNTYPE.SS_TORPEDO && gunG.gunType != Wars_GlobalGunData.GUNTYPE.AA_MACHINEGUN ) {
				    deadAnlge = true;
			    }
			    else {
				    bool beyondRange = false;
				    if ( gunG.gunType == Wars_GlobalGunData.GUNTYPE.SS_TORPEDO || gunG.gunType == Wars_GlobalGunData.GUNTYPE.AA_MACHINEGUN) {
					    if ( Mathf.Abs( targetAngle ) > shipData.gunSets[gunNum].maxRotY + 45 ) {
						    deadAnlge = true;
						    beyondRange = true;
					    }
				    }
				    if ( !beyondRange ) {
					    deadAnlge = false;
					    // When the turret is within igRot of straight ahead, it is blocked unless
					    // the barrel elevation reaches igAngle. Example: igRot 20, local 10,
					    // shootAngle 0.5, maxShootAngle 40 gives 20, which clears an igAngle of
					    // 15.
					    if ( shipData.gunSets[gunNum].igRot != 0 ) {
						    if ( Mathf.Abs( local ) < shipData.gunSets[gunNum].igRot ) {
							    deadAnlge = true;
							    if ( shipData.gunSets[gunNum].igAngle != 0 ) {
								    if ( shipValue.shootAngle * gunG.maxShootAngle >= shipData.gunSets[gunNum].igAngle ) {
									    deadAnlge = false;
								    }
							    }
						    }
						    else {
							    deadAnlge = false;
						    }
					    }
				    }
			    }		 	
			    if ( targetAngle <= shipData.gunSets[gunNum].maxRotY * -1 ) {
                    targetAngle = shipData.gunSets[gunNum].maxRotY * -1;
                }
            else if(targetAngle >= shipData.gunSets[gunNum].maxRotY){
                    targetAngle = shipData.gunSets[gunNum].maxRotY;
			    }
            
		    }
		    // Cannons more than 15 degrees from the clamped target are also blocked until they
		    // turn closer.
		    if ( gunG.gunType != Wars_GlobalGunData.GUNTYPE.SS_TORPEDO && gunG.gunType != Wars_GlobalGunData.GUNTYPE.AA_MACHINEGUN ) {
			    if ( Mathf.Abs( local - targetAngle ) > 15 ) {
				    deadAnlge = true;
			    }
		    }
		    
		}catch(System.Exception e){
			Debug.Log(e);
		}

	}
		
	private void TurretRotate () {	
		// Steps from the yaw cached in Update; non-player guns get ten times the step.
		this.transform.localEulerAngles = new Vector3( 0 , GunsMoveToAngle ( localFaceAngle , targetAngle , gunG.rotateSpeed * Time.deltaTime * (shipValue.isPlayer ? 1f : 10f) ) , 0 );
	}
	
	/// <summary>
	/// Only the player's cannon gets a prediction, and only with isUsingMT set; exceptions are
	/// logged rather than thrown.
	/// </summary>
	public void LandPoint () {
		
		try{
		
			if ( !isUsingMT ) {
				return;
			}
			if ( shipValue.sunk ) {
				return;
			}
			if ( !enableGun ) {
				return;
			}		
			if ( shipValue.diving ) {
				return;
			}		
			if ( gunG.gunType != Wars_GlobalGunData.GUNTYPE.SHIP_CANNON ) {
				return;
			}		
			if ( gunFor == Vector3.zero ) {
				return;
			}
			if ( fixedTime == 0 ) {
				return;
			}				
			float verticalMove = firePosY;
			float verticalSpeed = 0f;
			// riseTicks is the number of ticks the rising part of the arc takes; a negative or zero
			// barrelAngle gives zero.
			int riseTicks = Mathf.Max( 0, (int)( barrelAngle * gunG.shootForce / ( Physics.gravity.y * gunG.bulletData[gunL.bulletType[shipValue.ammoSetUsing]].droppingForce * fixedTime * -1 )));
			int riseLeft = riseTicks;
			int fallTicks = 0;
			// Falling starts only once the rise has used up all of its ticks. The drop is then
			// stepped from the muzzle height down to y = 0, and fallTicks counts those steps.
			while ( verticalMove > 0f ) {
				// Speed grows by g·droppingForce·fixedTime² each tick, measured in units per tick.
				// A firePosY at or below 0 skips the loop and leaves fallTicks at 0.
				verticalSpeed += Physics.gravity.y * gunG.bulletData[gunL.bulletType[shipValue.ammoSetUsing]].droppingForce * fixedTime * -1f * fixedTime;
				riseLeft--;
				if ( riseLeft < 0 ) {
					verticalMove -= verticalSpeed;
					fallTicks++;
				}
			}		
			// Distance is (2 × riseTicks + fallTicks) ticks times the horizontal speed
			// shootForce·fixedTime·cos(asin(barrelAngle)); the rise is doubled to cover the climb
			// and the drop back to muzzle height.
			lp = gunPos + gunFor * ( riseTicks * 2 * gunG.shootForce * fixedTime * Mathf.Cos ( Mathf.Asin ( barrelAngle ) ) + fallTicks * gunG.shootForce * fixedTime * Mathf.Cos ( Mathf.Asin ( barrelAngle ) ) );
			lp.y = 0;
		
		}catch(System.Exception e){
			Debug.Log(e);
		}
		
	}

	private void BarrelRotation () {

		// Barrels move toward shootAngle × maxShootAngle at 45 degrees per second, and only while
		// shootAngle is within [0,1].
		for ( var i = 0; i < gunL.data.gunBarrel.Length; i++ ) {
			
			Vector3 angles = gunL.data.gunBarrel[i].localEulerAngles;
			if ( angles.x != shipValue.shootAngle * gunG.maxShootAngle ) {
				if ( shipValue.shootAngle >= 0 && shipValue.shootAngle <= 1 ) {
					gunL.data.gunBarrel[i].localEulerAngles = new Vector3 ( GunsMoveToAngle ( gunL.data.gunBarrel[i].localEulerAngles.x , shipValue.shootAngle * gunG.maxShootAngle , 45 * Time.deltaTime ) , gunL.data.gunBarrel[i].localEulerAngles.y , gunL.data.gunBarrel[i].localEulerAngles.z );
				}
			}
						
		}
                
	}
		
	/// <summary>
	/// Only current is wrapped into (-180,180]; target must already be in that range. The equality
	/// check runs before the division, so a zero difference is never divided by. Example: current
	/// 350 becomes -10; with target 5 and speed 3 the result is -7. An overshoot clamps to target.
	/// </summary>
	private float GunsMoveToAngle ( float current , float target , float speed ) {		
		
        if(current > 180f)
            current -= 360;
		if ( current == target ) {
			return target;
		}		
		float start = current;		
		current += ( target - current ) / Mathf.Abs ( target - current ) * speed;		
		if ( target - start > 0 ) {
			if ( current > target ) {
				return target;
			}			
		}
		else {
			if ( current < target ) {
				return target;
			}
		}
		
		return current;
		
	}
	
	private void Recoiling ( int recoilUse ) {
						
		// recoilValue climbs from 0 to 1 over reloadTime/2 seconds. During the first 0.15 s the
		// recoiler slides out toward recoilForce/10 along local forward, then it eases back
		// linearly. Example: with reloadTime 4 the value rises 0.5 per second, so at 0.1 s it is
		// 0.05, which is 0.05 × 2 / 0.15 ≈ 0.67 of the full slide. At 1 it snaps to rest.
		if ( recoilValue[recoilUse] != 1f ) {			
			//back to normal		
			recoilValue[recoilUse] += ( 1f / (gunL.reloadTime / 2) ) * Time.deltaTime;			
			//speed up
			if ( recoilValue[recoilUse] * (gunL.reloadTime / 2) <= 0.15f ) {
				gunL.data.gunRecoiler[recoilUse].localPosition = recoilPos[recoilUse] + recoilValue[recoilUse] * (gunL.reloadTime / 2) / 0.15f * ( gunG.recoilForce / 10 ) * Vector3.forward;
			}
			//slow down
			else {
				gunL.data.gunRecoiler[recoilUse].localPosition = recoilPos[recoilUse] + ( 1f - ( recoilValue[recoilUse] - 0.15f / (gunL.reloadTime / 2) ) / ( 1f - 0.15f / (gunL.reloadTime / 2) ) ) * ( gunG.recoilForce / 10 ) * Vector3.forward;
			}			
			if ( recoilValue[recoilUse] >= 1f ) {				
				recoilValue[recoilUse] = 1f;
				gunL.data.gunRecoiler[recoilUse].localPosition = recoilPos[recoilUse];			
			}			
		}
	}
	
}
