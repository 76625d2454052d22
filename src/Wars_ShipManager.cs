/*
 * Moves one ship each frame from the inputs stored in its Wars_ShipLocalValue. Speed and turn ease
 * toward the commanded values, submarines change depth and spend or regain dive time, and
 * particles, propellers, rudders and hydroplanes follow. InitializeShip must run before
 * SetShipEnable, which derives load-adjusted limits from displacement; Update does nothing until a
 * ship is enabled. Damage feeds back through maxPower and a delayed hp check, and once sunk the
 * ship sinks and tilts until it is disabled. Network serialization carries position, yaw and
 * inputs, plus depth for submarines.
 */
using UnityEngine;

public class Wars_ShipManager : MonoBehaviour {

	Wars_ObjectData mainData;
	Wars_ShipLocalValue mainValue;
	
	float turningAngle = 0;
	float moveSpeed = 0;
	
	bool enableShip = false;

	public float useMaxSpeed = 0;
	/// <summary>
	/// Sinking starts at this downward speed per second; ShipSunkDamagePart resets it.
	/// </summary>
	float sunkSpeed = 0.05f;
	/// <summary>
	/// Scales how fast dive time drains; SetShipEnable lowers it to 0.33333 for missions, so
	/// submerged time lasts three times longer.
	/// </summary>
	float dtUse = 1;
	
	float maxSpeed = 0;
	float useMinSpeed = 0;
	float useTurnLag = 0;
	float useAcce = 0;
	float useDece = 0;
	
	float timer = 0;
	float maxPower = 1;
	
	/// <summary>
	/// The hp recorded when the last one-second damage window closed; the critical-damage cue and
	/// the explosion check compare against it.
	/// </summary>
	int lastHP = 0;
	int maxHP = 0;
	
	public float sunkDelay = 0;
	
	bool front = false;
	bool left = false;
	
	float targetDepth = 0;
	Vector3 currentDepth = new Vector3();
	
	[HideInInspector]
	public Transform meParticle;
		
	public ParticleSystem smoke;
	
	float hydroValue = 0;
	
	
	public void InitializeShip(Wars_ShipLocalValue shipValue){
		mainValue = shipValue;
		mainData = mainValue.shipData;
		currentDepth = Vector3.zero;
	}
	
	public void SetShipEnable(bool enable, bool mission){
		enableShip = enable;
		if(enableShip){
			// With f = (displacement - minDisplace) / (maxDisplace - minDisplace), each limit
			// keeps (1 - fullLoad factor) of its base and scales the rest by (1 - f). For example,
			// maxSpeed 30 and fullLoadSpeed 0.2 give 30 when empty (f 0) and 24 at full load (f
			// 1). This assumes maxDisplace differs from minDisplace.
			useMaxSpeed = mainData.maxSpeed * (1 - mainData.shipData[0].fullLoadSpeed) + (1 - (float)(mainValue.displacement - mainData.shipData[0].minDisplace) / (float)(mainData.shipData[0].maxDisplace - mainData.shipData[0].minDisplace)) * mainData.maxSpeed * mainData.shipData[0].fullLoadSpeed;
			// maxSpeed keeps the surface value, because useMaxSpeed is later lowered while a
			// submarine changes depth.
			maxSpeed = useMaxSpeed;
			// The reverse limit applies the same blend to the magnitude of minSpeed and is then
			// made negative.
			useMinSpeed = (Mathf.Abs(mainData.minSpeed) * (1 - mainData.shipData[0].fullLoadSpeed) + (1 - (float)(mainValue.displacement - mainData.shipData[0].minDisplace) / (float)(mainData.shipData[0].maxDisplace - mainData.shipData[0].minDisplace)) * Mathf.Abs(mainData.minSpeed) * mainData.shipData[0].fullLoadSpeed) * -1;
			useTurnLag = mainData.shipData[0].turnLag * (1 - mainData.shipData[0].fullLoadTurn) + (1 - (float)(mainValue.displacement - mainData.shipData[0].minDisplace) / (float)(mainData.shipData[0].maxDisplace - mainData.shipData[0].minDisplace)) * mainData.shipData[0].turnLag * mainData.shipData[0].fullLoadTurn;
			useAcce = mainData.shipData[0].acce * (1 - mainData.shipData[0].fullLoadAcc) + (1 - (float)(mainValue.displacement - mainData.shipData[0].minDisplace) / (float)(mainData.shipData[0].maxDisplace - mainData.shipData[0].minDisplace)) * mainData.shipData[0].acce * mainData.shipData[0].fullLoadAcc;
			useDece = mainData.shipData[0].dece * (1 - mainData.shipData[0].fullLoadAcc) + (1 - (float)(mainValue.displacement - mainData.shipData[0].minDisplace) / (float)(mainData.shipData[0].maxDisplace - mainData.shipData[0].minDisplace)) * mainData.shipData[0].dece * mainData.shipData[0].fullLoadAcc;
			// maxHP is the hp at enable time; ShipSunkDamagePart uses it, not mainData.maxHp.
			maxHP = mainValue.hp;
			for(int a = 0; a < mainValue.shipSteam.Length; a++){
				mainValue.shipSteam[a].wParticles.Play();
			}
			if(mission){
				dtUse = 0.33333f;
			}
			
			CalMaxPower();
		}
	}
	
	
	public void ShipManageToStop(){
		moveSpeed = 0;
		turningAngle = 0;
	}
	
	public void CalMaxPower(){
		
		// Power stays full down to 35% of maxHp and then falls linearly; hp at 17.5% gives 0.5,
		// and 0 hp gives 0.
		maxPower = Mathf.Clamp(((float)mainValue.hp / (float)mainData.maxHp), 0, 0.35f) / 0.35f;
		
	}
	
	
	void Update () {
		
		if(!enableShip){
			return;
		}
		
		ShipMovement();
		
		if(mainValue.sunk){
			if(smoke != null){
				smoke.emissionRate = 0;
			}
			
			// A nonzero sunkDelay postpones SunkMotion while it counts down; reaching zero
			// detaches meParticle, and sinking begins next frame.
			if(sunkDelay == 0){
				SunkMotion();
			}else{
				sunkDelay -= Time.deltaTime;
				if(sunkDelay <= 0){
					if(meParticle != null){
						meParticle.parent = null;
					}
					sunkDelay = 0;
				}
			}
		}else{
			
			// Any hp change opens a one-second window. Later hits inside it are merged, and the
			// comparison with lastHP happens when the window closes.
			if(lastHP != mainValue.hp && timer == 0){
				timer = 1;
			}
			
			if(smoke != null ){
				// Smoke shows below 35% hp only while the hull is above y -0.5, so a submerged
				// boat stops emitting.
				if( (mainValue.hp / (float)mainData.maxHp) < 0.35f){
					if(transform.position.y > -0.5f){
						smoke.emissionRate = 3;
						if(!smoke.isPlaying){
							smoke.Play();
						}
					}else{
						smoke.emissionRate = 0;
					}
				}else{
					smoke.emissionRate = 0;
				}
			}
			
			if(timer != 0){
				timer -= Time.deltaTime;
			}
			if(timer < 0){
				timer = 0;
				// The officer line plays only when hp crossed the 35% mark during that window, and
				// only for the locally controlled ship.
				if(((float)lastHP / (float)mainData.maxHp) > 0.35f && ((float)mainValue.hp / (float)mainData.maxHp) <= 0.35f && mainValue.controller.controlObject == mainValue && mainValue.controller.officer != null){
					mainValue.controller.officer.QueueOfficerAudio((int)Wars_OfficerAudio.AudioEventNumber.Bcritial);
				}
				lastHP = mainValue.hp;
			}
		}
		
		
	}
	
	/// <summary>
	/// Runs after every Update in the frame, so the audioPlayed count starts each frame at zero.
	/// </summary>
	void LateUpdate(){
		if(mainValue != null){
			mainValue.audioPlayed = 0;
		}
	}
	
	void ShipMovement(){
		float maxS = 0;
		// The limit follows the commanded direction: forward uses useMaxSpeed, reverse uses the
		// magnitude of useMinSpeed.
		if(mainValue.objectSpeed >= 0){
			maxS = useMaxSpeed;
		}else{
			maxS = Mathf.Abs(useMinSpeed);
		}
		
		mainValue.turnAngle = Mathf.Clamp(mainValue.turnAngle, -1, 1);
		if(!mainValue.sunk){
			// A sunk ship's command is forced to 0, so DampSpeed brings moveSpeed to rest.
			mainValue.objectSpeed = Mathf.Clamp(mainValue.objectSpeed, -1, 1);
		}else{
			mainValue.objectSpeed = 0;
		}
		moveSpeed = DampSpeed(moveSpeed, (((mainValue.objectSpeed * maxPower) * maxS)));
		
		// Turning eases toward the command by useTurnLag / 10 of the remaining gap per second;
		// useTurnLag 5 closes about half the gap in the first second.
		turningAngle = turningAngle + (mainValue.turnAngle - turningAngle) * useTurnLag * Time.deltaTime * (1 / 10f);
		
		float moveAngle = 0;
		if(moveSpeed != 0){
			// Yaw rate follows sin(|moveSpeed / useMaxSpeed| * 110°): it is 0 at rest, peaks near
			// 82% of top speed, and is about 0.94 at full speed. Multiplying by the sign of
			// moveSpeed reverses steering when going astern, and the check above keeps that sign
			// term from dividing by zero.
			moveAngle = (TurningForce(moveSpeed, useMaxSpeed, 110, 0) * turningAngle * mainData.shipData[0].maxturnAngle / 10) * Time.deltaTime * (moveSpeed / Mathf.Abs(moveSpeed));
		}
		
		Quaternion newrt = rigidbody.rotation;
		newrt = Quaternion.Euler(new Vector3(newrt.eulerAngles.x, (rigidbody.rotation.eulerAngles.y + moveAngle), rigidbody.rotation.eulerAngles.z));
		rigidbody.rotation = newrt;
		
		if(!mainValue.sunk){
			
			if(mainData.shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.SS){
				currentDepth = rigidbody.position;
				// With no dive time left, the commanded depth is forced back to the surface.
				if(mainValue.diveTime <= 0){
					mainValue.depth = 0;
				}
				mainValue.depth = Mathf.Clamp01(mainValue.depth);
				// A depth of 0..1 maps from initDepth down to 50 units below it, except 0, which
				// means the surface; depth 0.5 with initDepth -5 gives -30.
				targetDepth = (mainValue.depth != 0) ? (mainValue.depth * 50f * -1f + mainData.subData[0].initDepth): 0;
				// Depth moves toward the target at diveSpeed per second and stops exactly on it.
				// Hydroplanes tilt 15 degrees while descending, -15 while rising, and return to 0
				// at rest.
				if(currentDepth.y > targetDepth){
					currentDepth.y -= mainData.subData[0].diveSpeed * Time.deltaTime ;
					if(currentDepth.y < targetDepth){
						currentDepth.y = targetDepth;
					}
					HydroplaneControl(15f);
				}else if(currentDepth.y < targetDepth){
					currentDepth.y += mainData.subData[0].diveSpeed * Time.deltaTime ;
					if(currentDepth.y > targetDepth){
						currentDepth.y = targetDepth;
					}
					HydroplaneControl(-15f);
				}else{
					HydroplaneControl(0);
				}
				
				if(currentDepth.y != rigidbody.position.y){
					// Only while depth is changing, the speed cap blends from maxSpeed toward
					// uwMaxSpeed with the factor 1 + cos((y / maxDepth * 90 + 90)°). At y 0 the
					// factor is 1 and the cap is maxSpeed; at y equal to maxDepth it is 0 and the
					// cap is uwMaxSpeed. The result is clamped to 0..maxSpeed.
					useMaxSpeed = Mathf.Clamp((maxSpeed - mainData.subData[0].uwMaxSpeed) * (1 - Mathf.Cos( ((currentDepth.y / mainData.subData[0].maxDepth * 90 + 90) * Mathf.Deg2Rad)) * -1) + mainData.subData[0].uwMaxSpeed, 0, maxSpeed);
				}
				
				rigidbody.position = currentDepth;
				
				// Below diveDepth the boat counts as diving and spends dive time, at 0.75 of the
				// rate while above periscopeDepth. Otherwise it regains one unit per second, up to
				// diveDuration.
				mainValue.diving = rigidbody.position.y < mainData.subData[0].diveDepth;
				if(mainValue.diving){
					if(rigidbody.position.y > mainData.subData[0].periscopeDepth){
						mainValue.diveTime -= 0.75f * dtUse * Time.deltaTime;
					}else{
						mainValue.diveTime -= dtUse * Time.deltaTime;
					}
				}else{
					if(mainValue.diveTime < mainData.subData[0].diveDuration){
						mainValue.diveTime += Time.deltaTime;
						if(mainValue.diveTime > mainData.subData[0].diveDuration){
							mainValue.diveTime = mainData.subData[0].diveDuration;
						}
					}
				}
			}
			
			
			if(mainValue.isPlayer){
				// Propellers and rudders animate only for the player's ship, and only while the
				// main camera is below y 1.
				if(Camera.main.transform.position.y < 1){
					if(mainValue.acPropellers != null){
						for(int a = 0; a < mainValue.acPropellers.Length; a++){
							mainValue.acPropellers[a].Rotate(0, 0, mainValue.objectSpeed * maxPower * 700 * Time.deltaTime);
						}
					}
					if(mainValue.cwPropellers != null){
						for(int a = 0; a < mainValue.cwPropellers.Length; a++){
							mainValue.cwPropellers[a].Rotate(0, 0, mainValue.objectSpeed * maxPower * -700 * Time.deltaTime);
						}
					}
					if(mainValue.rudders != null){
						for(int a = 0; a < mainValue.rudders.Length; a++){
							mainValue.rudders[a].localEulerAngles = new Vector3(0, 35 * mainValue.turnAngle * -1, 0);
						}
					}
				}
			}
		
		}
		// Movement uses the forward vector flattened to the horizontal plane, so this line never
		// changes height; depth and sinking set y elsewhere.
		rigidbody.position += moveSpeed * new Vector3(transform.forward.x,0,transform.forward.z) * 0.51444f / 5 * Time.deltaTime;
		
		mainValue.trueSpeed = moveSpeed;
		mainValue.trueTurn = turningAngle;
		
		if(mainValue.surfacePartE != null){
			
			// Surface particles toggle at y -0.2, and the first element's state decides whether
			// the whole array is switched. A height of exactly -0.2 changes nothing.
			if(transform.position.y < -0.2f){
				if(mainValue.surfacePartE.Length > 0){
					if(mainValue.surfacePartE[0] != null){
						if(mainValue.surfacePartE[0].emit){
							for(int a = 0; a < mainValue.surfacePartE.Length; a++){
								mainValue.surfacePartE[a].emit = false;
							}
						}
					}
				}
			}else if(transform.position.y > -0.2f && mainValue.surfacePartE.Length > 0 && mainValue.surfacePartE[0] != null && !mainValue.surfacePartE[0].emit){
				for(int a = 0; a < mainValue.surfacePartE.Length; a++){
					mainValue.surfacePartE[a].emit = true;
				}
			}
	
		}
		
		if(mainValue.surfacePartS != null){
			if(transform.position.y < -0.2f){
				if(mainValue.surfacePartS.Length > 0){
					if(mainValue.surfacePartS[0] != null){
						if(mainValue.surfacePartS[0].enableEmission){
							for(int a = 0; a < mainValue.surfacePartS.Length; a++){
								mainValue.surfacePartS[a].enableEmission = false;
							}
						}
					}
				}
			}else if(transform.position.y > -0.2f){
				if(mainValue.surfacePartS.Length > 0){
					if(mainValue.surfacePartS[0] != null){
						if(!mainValue.surfacePartS[0].enableEmission){
							for(int a = 0; a < mainValue.surfacePartS.Length; a++){
								mainValue.surfacePartS[a].enableEmission = true;
							}
						}
					}
				}
			}
		}
		
		if(mainValue.shipSteam != null){
			for(int a = 0; a < mainValue.shipSteam.Length; a++){
				if(!mainValue.sunk){
					// Emission, speed, lifetime and alpha each rise linearly with the commanded
					// speed's magnitude. Alpha is divided by 255, so minTransparent and transDiff
					// are on a 0 to 255 scale.
					mainValue.shipSteam[a].wParticles.emissionRate = mainValue.shipSteam[a].minEmit + Mathf.Abs(mainValue.objectSpeed) * mainValue.shipSteam[a].emitDiff;
				mainValue.shipSteam[a].wParticles.startSpeed = mainValue.shipSteam[a].minSpeed + Mathf.Abs(mainValue.objectSpeed) * mainValue.shipSteam[a].speedDiff;
				mainValue.shipSteam[a].wParticles.startLifetime = mainValue.shipSteam[a].minLife + Mathf.Abs(mainValue.objectSpeed) * mainValue.shipSteam[a].liftDiff; 
				mainValue.shipSteam[a].wParticles.startColor = new Color(
					mainValue.shipSteam[a].wParticles.startColor.r, 
					mainValue.shipSteam[a].wParticles.startColor.g, 
					mainValue.shipSteam[a].wParticles.startColor.b, 
					((mainValue.shipSteam[a].minTransparent + Mathf.Abs(mainValue.objectSpeed) * mainValue.shipSteam[a].transDiff) / 255)
				);
				}else{
					mainValue.shipSteam[a].wParticles.emissionRate = 0;
				}
			}
		}
	}
	
	void HydroplaneControl(float targetAngle){
		
		if(mainValue.hydroplane == null){
			return;
		}

		if(!mainValue.isPlayer){
			return;
		}
		
		if(hydroValue == targetAngle){
			return;
		}
		
		// hydroValue moves 20 degrees per second toward targetAngle without overshooting.
		if(hydroValue < targetAngle){
			hydroValue += 20 * Time.deltaTime;
			if(hydroValue > targetAngle){
				hydroValue = targetAngle;
			}
		}else if(hydroValue > targetAngle){
			hydroValue -= 20 * Time.deltaTime;
			if(hydroValue < targetAngle){
				hydroValue = targetAngle;
			}
		}

		for(int a = 0; a < mainValue.hydroplane.Length; a++){
			mainValue.hydroplane[a].localEulerAngles = new Vector3(hydroValue, 0, 0);
		}
	}
	
	public bool ShipSunkDamagePart(bool front, bool left){
		this.front = front;
		this.left = left;
		sunkSpeed = 0.05f;
		// The ship explodes when hp from the last damage window was above 38% of maxHP, and an
		// explosion postpones sinking by 5.5 seconds; otherwise SunkMotion starts at once. front
		// and left choose the tilt direction.
		bool explodes = (lastHP / (maxHP *1f)) > 0.38f;
		sunkDelay = explodes ?5.5f:0;
		return explodes;
	}
	
	void SunkMotion(){
		// Sink speed grows by 0.005 per second each second, and the hull pitches and rolls 0.5
		// degrees per second in the directions set by front and left.
		sunkSpeed += 0.005f*Time.deltaTime;
		rigidbody.position = new Vector3(
			rigidbody.position.x, 
			(rigidbody.position.y - sunkSpeed * Time.deltaTime),
			rigidbody.position.z
		);
		Quaternion newrt = rigidbody.rotation;
		newrt = Quaternion.Euler(new Vector3(
			(newrt.eulerAngles.x + ((!front)? -0.5f * Time.deltaTime : 0.5f* Time.deltaTime)), 
			rigidbody.rotation.eulerAngles.y, 
			(rigidbody.rotation.eulerAngles.z + ((!left)? -0.5f * Time.deltaTime : 0.5f* Time.deltaTime))
		));
		rigidbody.rotation = newrt;
		// At y -20.5 the ship is disabled, so Update stops all movement, effects and sinking.
		if(rigidbody.position.y <= -20.5f){
			enableShip = false;
		}
	}
	
	/// <summary>
	/// Approaches the target linearly without overshoot, using useAcce when the value must rise and
	/// useDece when it must fall. Speed 10, target 4, useDece 2 and a 0.5 s frame give 9.
	/// </summary>
	float DampSpeed(float speed, float tarSpeed){
		if(tarSpeed > speed){
			speed += useAcce * Time.deltaTime;
			if(speed > tarSpeed){
				speed = tarSpeed;
			}
		}else if(tarSpeed < speed){
			speed -= useDece * Time.deltaTime;
			if(speed < tarSpeed){
				speed = tarSpeed;
			}
		}
		return speed;
	}
	
	float TurningForce(float moveSpeed, float maxSpeed, float range, float shiftValue){
		float useValue = 0;
		useValue = Mathf.Abs(moveSpeed / maxSpeed);
		return Mathf.Sin(((useValue * range) + shiftValue) * Mathf.Deg2Rad);
	}
	
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info){
		
		float x = 0f;
		float z = 0f;
		float y = 0f;
		float yShip = 0;
		float turn = 0;
		float speed = 0;
		float faceAngle = 0;
		float shootAngle = 0;
		float focusAngle = 0;
		
		// Writer and reader must serialize in the same order. y follows only for submarines, so
		// both ends must agree on the hull type.
		if(stream.isWriting){
			x = rigidbody.position.x;
			z = rigidbody.position.z;
			yShip = transform.eulerAngles.y;
			
			speed = mainValue.objectSpeed;
			turn = mainValue.turnAngle;
			faceAngle = mainValue.faceAngle;
			shootAngle = mainValue.shootAngle;
			focusAngle = mainValue.focusAngle;
			
			y = rigidbody.position.y;
			
			stream.Serialize(ref x);
			stream.Serialize(ref z);
			stream.Serialize(ref yShip);
			
			stream.Serialize(ref speed);
			stream.Serialize(ref turn);
			stream.Serialize(ref faceAngle);
			stream.Serialize(ref shootAngle);
			stream.Serialize(ref focusAngle);

			if(mainData.shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.SS){
				stream.Serialize(ref y);
			}

		}else{
			stream.Serialize(ref x);
			stream.Serialize(ref z);
			stream.Serialize(ref yShip);
			
			stream.Serialize(ref speed);
			stream.Serialize(ref turn);
			stream.Serialize(ref faceAngle);
			stream.Serialize(ref shootAngle);
			stream.Serialize(ref focusAngle);
			
			if(mainData.shipData[0].type == Wars_ObjectData.ShipValues.HULLClASSIFICATION.SS){
				stream.Serialize(ref y);
			}else{
				// Surface ships are placed at y 0 when a state is received.
				y = 0;
			}
			
			rigidbody.position = new Vector3(x, y, z);
			Quaternion newrt = rigidbody.rotation;
			newrt = Quaternion.Euler(new Vector3(newrt.eulerAngles.x, yShip, rigidbody.rotation.eulerAngles.z));
			rigidbody.rotation = newrt;

			// Received inputs replace the local ones, so ShipMovement on this side recomputes
			// speed and turning from them.
			mainValue.objectSpeed = speed;
			mainValue.turnAngle = turn;
			mainValue.faceAngle = faceAngle;
			mainValue.shootAngle = shootAngle;
			mainValue.focusAngle = focusAngle;
			
			
		}
	}
}
