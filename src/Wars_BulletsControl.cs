/*
 * Drives one pooled projectile from launch until it is retired back under its gun. StartShooting
 * resets the per-shot state, fires an impulse and turns collisions off for a short ignore window.
 * After that, FixedUpdate steers the projectile by path type: 0 falls as a shell, 1 hooks into the
 * water and holds depth, and 2 floats once it is below the surface. Update counts down fly time
 * and the delay after water entry, and LateUpdate raycasts the distance covered. Hits from
 * collisions or the raycast go through CollisionToTarget, submarine-torpedo overlaps go through
 * OnTriggerStay, and both report ship hits to the shooter's controller. Every retirement
 * deactivates the bullet, reparents it to the shooter and clears shooting, so a pool that picks
 * inactive bullets can hand it out again.
 */
using UnityEngine;

public class Wars_BulletsControl : MonoBehaviour {
	public Transform bulletObject;
	public Transform subPart;

	bool shooting;
	Wars_BulletData useData;
	float shootingForce;
	Vector3 shootDirection;

	Wars_NavalGun shooter;

	public Vector2 energyLost;
	bool hitWater;
	float delayCounter;
	float ignoreTime;
	Vector3 waterPos;
	public float flyTimer;

	int bulletType;
	int hitID;

	public bool d;
	bool underWater;
	bool hasHit;
	bool bounce;
	float bounceOff;
	Vector3 lastPos;

	void Awake() {
		ray = new Ray();
	}

	/// <summary>
	/// Every per-shot flag is reset here, so a reused bullet keeps nothing from its last flight;
	/// input and gun must be non-null, and b is kept as bounceOff for the armour test in
	/// CollisionToTarget.
	/// </summary>
	public void StartShooting(Wars_BulletData input, float force, Vector3 pos, Vector3 direction, float bflyTime, Wars_NavalGun gun, int bulletType, int hitID, float b, bool invisible) {
		this.bulletType = bulletType;
		useData = input;
		shooter = gun;
		transform.parent = null;
		transform.position = pos;
		transform.forward = direction;
		this.hitID = hitID;
		this.invisible = invisible;
		shootingForce = force;
		energyLost = new Vector3();
		shootDirection = direction;
		hitWater = false;
		underWater = false;
		shooting = true;
		hasHit = false;
		bounce = false;
		bounceOff = b;

		if (bulletObject != null) {
			if (invisible) {
				bulletObject.gameObject.SetActive(false);
			} else {
				if (!bulletObject.gameObject.activeSelf) {
					bulletObject.gameObject.SetActive(true);
				}
			}
		}
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		flyTimer = bflyTime;

		//Chk1
		if (pos.y < 0.0f) {
			// A launch below the surface sets underWater, which skips the entry splash later.
			underWater = true;
		}

		// Velocities are cleared first so the impulse starts from rest; force*mass as an impulse
		// gives a speed of force along a unit direction, for example 50 units per second for a
		// force of 50.
		rigidbody.velocity = rigidbody.angularVelocity = Vector3.zero;
		rigidbody.AddForce(force * rigidbody.mass * direction, ForceMode.Impulse);

		if (useData.pathType == 1) {
			ignoreTime = 0.6f;
			rigidbody.drag = 0.0f; // a torpedo leaves the water's drag of its last run
		} else {
			ignoreTime = 0.2f;
		}
		// Collisions stay off until FixedUpdate counts ignoreTime past zero, which takes 0.6 s for
		// torpedoes and 0.2 s for other bullets.
		rigidbody.detectCollisions = false;
		// lastPos seeds the first raycast segment in LateUpdate.
		lastPos = rigidbody.position;
	}


	void Update() {
		if (shooting) {
			flyTimer -= Time.deltaTime;
			if (flyTimer <= 0.0f) { //Torpedo out of range
				if (!invisible) {
					if (useData.pathType == 1) {
						waterPos = new Vector3(transform.position.x, 0.0f, transform.position.z);
						useData.hitParticles[0].EmitParticlesWithPos(waterPos);
					} else if (useData.pathType == 2) {
						useData.hitParticles[1].EmitParticlesWithPos(transform.position);
					}
				}
				gameObject.SetActive(false);
				transform.parent = shooter.transform;
				shooting = false;
				if (subPart != null) {
					subPart.gameObject.SetActive(false);
				}
			}

			//Chk2
			if (transform.position.y <= 0.0f && !hitWater) {
				// hitWater latches, so water entry is handled once; only StartShooting or a bounce
				// clears it.
				hitWater = true;
				delayCounter = 0.15f;
				waterPos = new Vector3(transform.position.x, 0.0f, transform.position.z);

				// Path types 1 and 2 splash on entry, while type 0 splashes when its delay runs
				// out.
				if (useData.pathType == 1 || useData.pathType == 2) {
					if (!underWater && !invisible) {
						useData.hitParticles[0].EmitParticlesWithPos(waterPos);
					}
				}
			}

			//Chk3
			if (hitWater && useData.pathType == 0) {
				//Suicide if the shell is under water for a duration of time
				delayCounter -= Time.deltaTime;
				// A type 0 shell is retired about 0.15 s after crossing y = 0, and its splash
				// appears at the crossing point, not at its current position.
				if (delayCounter <= 0.0f) {
					delayCounter = 0.0f;
					if (!invisible) {
						useData.hitParticles[0].EmitParticlesWithPos(waterPos);
					}
					gameObject.SetActive(false);
					transform.parent = shooter.transform;
					shooting = false;
				}
			}
		}
	}

	void FixedUpdate() {
		if (shooting) {
			//Ignore time
			if (ignoreTime > 0.0f) {
				ignoreTime -= Time.fixedDeltaTime;
				// Clamping to exactly zero matters because CollisionToTarget retires a bullet only
				// when ignoreTime == 0.
				if (ignoreTime < 0.0f) {
					ignoreTime = 0.0f;
					rigidbody.detectCollisions = true;
				}
			}

			if (useData
				.pathType == 0) { //Topdown is same as sky, but now you can go downwards without subpart
				ProjectileMovement();

				// This adds gravity scaled by droppingForce - 1: with -9.81 gravity and
				// droppingForce 1.5 the added acceleration is -4.905, with 1 it is nothing, and
				// below 1 it pushes up.
				rigidbody
					.AddForce( //Downforce
						Vector3.up * Physics.gravity.y * (useData.droppingForce - 1.0f),
						ForceMode.Acceleration);
			} else if (useData.pathType == 1) {
				ProjectileMovement();

				if (rigidbody.position.y < 0.0f) {
					// On the first fixed step below the surface, drag becomes 1 and the trail
					// starts; shootingForce is divided by 0.98, so 20 becomes about 20.41. subPart
					// must be set for path type 1, because nothing here checks it for null.
					if (!subPart.gameObject.activeSelf) { //Hooked.
						rigidbody.drag = 1.0f;
						subPart.particleSystem.Clear();
						subPart.gameObject.SetActive(true);
						shootingForce /= (100.0f - rigidbody.drag * 2.0f) / 100.0f;
					}

					// Below -0.25 the upward force is (-0.25 - y) * 0.5 + 9.81 for -9.81 gravity,
					// for example 10.31 at y = -1.25; between 0 and -0.25 the downforce applies
					// instead.
					if (rigidbody.position.y < -0.25f) { //Torpedo underwater depth control
						rigidbody
							.AddForce( //Underwater depth controller
								Vector3.up *
								((-0.25f - rigidbody.position.y) * 0.5f +
								 Physics.gravity.y * -1.0f),
								ForceMode.Force);
					} else {
						rigidbody
							.AddForce( //Downforce
								Vector3.up *
								Physics.gravity.y *
								(useData.droppingForce - 1.0f),
								ForceMode.Acceleration);
					}

					// Thrust stays horizontal along the facing; with drag 1 and energyLost 10 it
					// is 6.2 per axis factor.
					rigidbody
						.AddForce( //Torpedo force
							new Vector3(
								transform.forward.x * energyLost.x * rigidbody.drag *
								0.62f, 0.0f, transform.forward.z * energyLost.y *
											 rigidbody.drag * 0.62f),
							ForceMode.Force); //Attach shooting force underwater

					// energyLost ramps up by 3.5 per second until it reaches shootingForce; 20.41
					// is reached after about 5.8 s. x and y stay equal.
					if (energyLost.x < shootingForce) {
						energyLost.x += 3.5f * Time.fixedDeltaTime;
						energyLost.y = energyLost.x;
						if (energyLost.x > shootingForce) {
							energyLost.y = energyLost.x = shootingForce;
						}
					}
				} else { //Surface
					rigidbody
						.AddForce( //Downforce
							Vector3.up *
							Physics.gravity.y *
							(useData.droppingForce - 1.0f),
							ForceMode.Acceleration);
				}
			} else if (useData.pathType == 2) {
				// Above water the shell faces its velocity; on its first step below, it stops
				// unless invisible, and from then on an upward acceleration of 0.991 of gravity is
				// applied.
				if (rigidbody.position.y > 0.0f) {
					ProjectileMovement();
				} else {
					if (!subPart.gameObject.activeSelf && !invisible) {
						//Hooked
						rigidbody.velocity = Vector3.zero;
						subPart.particleSystem.Clear();
						subPart.gameObject.SetActive(true);
					}
					rigidbody.AddForce(Vector3.up * Physics.gravity.y * 0.991f * -1.0f, ForceMode.Acceleration); //Attach AAA force underwater
				}
			}
		}
	}

	Ray ray;

	RaycastHit hitInfo;

	void LateUpdate() { //Raycast
		if (!shooting) {
			return;
		}

		// Odd frames return before lastPos is updated, so each ray covers the movement of two
		// frames.
		if (Time.frameCount % 2 != 0) {
			return;
		}

		// Torpedoes skip the raycast and rely on collision and trigger events.
		if (lastPos != rigidbody.position && useData.pathType != 1) {
			ray.origin = lastPos;
			// lastPos briefly holds the displacement: going from (0,10,0) to (3,6,0) gives
			// direction (0.6,-0.8,0) and a length of 5.
			lastPos = rigidbody.position - lastPos;
			ray.direction = lastPos.normalized;
			if (Physics.Raycast(ray, out hitInfo, lastPos.magnitude, -257)) {
				CollisionToTarget(hitInfo.collider.transform, hitInfo.point, hitInfo.normal);
			}
		}

		lastPos = rigidbody.position;
	}

	void ProjectileMovement() {
		// LookRotation needs a non-zero vector, hence the guard.
		if (rigidbody.velocity != Vector3.zero) {
			rigidbody.rotation = Quaternion.LookRotation(rigidbody.velocity); //Face towards velocity
		}
	}

	/// <summary>
	/// When true, the body is hidden at launch and most particle emissions are skipped.
	/// </summary>
	bool invisible; //Just for display
	void OnCollisionEnter(Collision target) {
		// Only the first contact is used.
		CollisionToTarget(target.contacts[0].otherCollider.transform, target.contacts[0].point, target.contacts[0].normal);
	}

	/// <summary>
	/// Only bulletType 4 is handled here, and only deeper than -2, against a ship of hull class SS
	/// other than the shooter's.
	/// </summary>
	void OnTriggerStay(Collider target) {
		if (bulletType != 4) {
			return;
		}

		if (transform.position.y > -2.0f) {
			return;
		}

		if (target.transform.root == shooter.transform.root) {
			return;
		}

		Wars_ShipLocalValue hitShip = target.transform.root.GetComponent<Wars_ShipLocalValue>();

		if (hitShip == null) {
			return;
		}

		if (hitShip.shipData.shipData[0].type != Wars_ObjectData.ShipValues.HULLClASSIFICATION.SS) {
			return;
		}

		if (!invisible) {
			useData.hitParticles[1].EmitParticlesWithPos(transform.position); //Dirty Smoke
		}
		// The surface effect appears only between depths of -2 and -3.5.
		if (transform.position.y > -3.5f) {
			useData.hitParticles[2].EmitParticlesWithPos(new Vector3(transform.position.x, 0.0f, transform.position.z));
		}

		//Find which bounding box we targeted
		int shipLayer = 0;
		// Any other hitbox name counts as layer 0; the layer indexes the armour arrays.
		if (target.name == "MidHitBox") {
			shipLayer = 1;
		} else if (target.name == "RearHitBox") {
			shipLayer = 2;
		}

		bool above = transform.position.y > target.transform.root.position.y;
		// right means a negative local x in the hit ship's space.
		bool right = hitShip.transform.InverseTransformPoint(transform.position).x < 0.0f;

		shooter.transform.root.GetComponent<Wars_ShipLocalValue>().controller.BulletHitShip(shipLayer, hitID, above, right, shooter.transform.root.GetComponent<Wars_ShipLocalValue>(), hitShip, shooter.gunNum, bulletType, bounceOff);
		gameObject.SetActive(false);
		transform.parent = shooter.transform;
		shooting = false;
		if (subPart != null) {
			subPart.gameObject.SetActive(false);
		}
	}

	void CollisionToTarget(Transform target, Vector3 contactPos, Vector3 contactN) {
		// The checks run in order: bulletType 4 is left to OnTriggerStay, triggers are ignored,
		// and contacts below the water are ignored except for torpedoes.
		if (bulletType == 4) {
			return;
		}

		if (target.collider.isTrigger) {
			return;
		}

		if (!gameObject.activeSelf) {
			return;
		}

		if (contactPos.y < 0.0f && useData.pathType != 1) { //Not the case
			return;
		}

		if (target.root == shooter.transform.root) {
			return;
		}

		//Torpedo rescue code here.
		if (bulletType == 3 && shooter.gunG.bFlyTime - flyTimer < 2.5f) {
			// elapsed = bFlyTime - flyTimer; with 6 and 4.2 the elapsed time is 1.8, under 2.5, so
			// a type 3 bullet is retired with a splash and reports no damage.
			useData.hitParticles[0].EmitParticlesWithPos(new Vector3(contactPos.x, 0.0f, contactPos.z));
			if (subPart != null) {
				subPart.gameObject.SetActive(false);
			}
			gameObject.SetActive(false);
			transform.parent = shooter.transform;
			bounce = shooting = hasHit = false;
			return;
		}

		Wars_ShipLocalValue hitShip = target.root.GetComponent<Wars_ShipLocalValue>();
		// A root without Wars_ShipLocalValue retires the bullet with an impact effect.
		if (hitShip == null) {
			if (useData.pathType == 0) {
				Vector3 vec = contactPos;
				if (vec.y < 0.0f) {
					vec.y = 0.0f;
				}
				if (!invisible) {
					useData.hitParticles[1].EmitParticlesWithPos(vec, contactN);
				}
			} else if (useData.pathType == 1) {
				useData.hitParticles[1].EmitParticlesWithPos(new Vector3(contactPos.x, 0.0f, contactPos.z));
			}
			if (subPart != null) {
				subPart.gameObject.SetActive(false);
			}
			gameObject.SetActive(false);
			transform.parent = shooter.transform;
			bounce = shooting = hasHit = false;
			return;
		}

		if (target.root != shooter.transform.root && !hasHit) {
			//Find which bounding box we targeted

			int shipLayer = 0;
			if (target.name == "MidHitBox") {
				shipLayer = 1;
			} else if (target.name == "RearHitBox") {
				shipLayer = 2;
			}
			// For a unit direction, pitch in degrees / 45 plus a random value must exceed 1: a 45°
			// climb almost always counts as above, 22.5° about half the time, and a flat shot
			// never.
			bool above = Mathf.Asin(shootDirection.y) * Mathf.Rad2Deg / 45.0f + Random.value > 1.0f;
			bool right = hitShip.transform.InverseTransformPoint(contactPos).x < 0.0f;

			// Only bulletType 1 can bounce. With armour 80, gunInch 8 and armorPiercing 0.5,
			// (10-8)*1.5 + 5 = 8 gives a threshold of 0.92, so bounceOff must exceed 0.92 and the
			// section must be above zero. A right-side hit tests beltLeft.
			if (bulletType == 1) {
				if (above) {
					if (hitShip.deck[shipLayer] > 0.0f && bounceOff > 1.0f - ((hitShip.deckArmor[shipLayer] / 8.0f - shooter.gunG.gunInch) * 1.5f + 10f * (1.0f - shooter.gunG.armorPiercing)) / 100.0f) {
						bounce = true;
						hasHit = true;
					}
				} else if (right) {
					if (hitShip.beltLeft[shipLayer] > 0.0f && bounceOff > 1.0f - ((hitShip.beltArmor[shipLayer] / 8.0f - shooter.gunG.gunInch) * 1.5f + 10f * (1.0f - shooter.gunG.armorPiercing)) / 100.0f) {
						bounce = true;
						hasHit = true;
					}
				} else {
					if (hitShip.beltRight[shipLayer] > 0.0f && bounceOff > 1.0f - ((hitShip.beltArmor[shipLayer] / 8.0f - shooter.gunG.gunInch) * 1.5f + 10f * (1.0f - shooter.gunG.armorPiercing)) / 100.0f) {
						bounce = true;
						hasHit = true;
					}
				}
			}

			// A sunk ship gets no report, but hasHit is still set.
			if (hitShip != null) {
				if (!hitShip.sunk) {
						shooter.transform.root.GetComponent<Wars_ShipLocalValue>().controller.BulletHitShip(shipLayer, hitID, above, right, shooter.transform.root.GetComponent<Wars_ShipLocalValue>(), hitShip, shooter.gunNum, bulletType, bounceOff);
				}
			}
			hasHit = true;
		}

		// A bullet still in its ignore window survives a hit, marked as hasHit so it reports no
		// other; only one past it is retired.
		if (!bounce && ignoreTime == 0.0f) {
			if (useData.pathType == 0) {
				Vector3 vec = contactPos;
				if (vec.y < 0.0f) {
					vec.y = 0.0f;
				}
				if (!invisible) {
					useData.hitParticles[1].EmitParticlesWithPos(vec, contactN);
				}
			} else if (useData.pathType == 1) {
				useData.hitParticles[1].EmitParticlesWithPos(new Vector3(contactPos.x, 0.0f, contactPos.z));
			}
			if (subPart != null) {
				subPart.gameObject.SetActive(false);
			}
			gameObject.SetActive(false);
			transform.parent = shooter.transform;
			bounce = shooting = hasHit = false;
		} else if (bounce) {
			// A bounce turns collisions off for 0.5 s, clears hitWater so water entry is checked
			// again, and adds an upward impulse of 30. Because hasHit stays set, the next contact
			// retires the bullet without another report.
			bounce = false;
			rigidbody.detectCollisions = false;
			ignoreTime = 0.5f;
			hitWater = false;
			rigidbody.AddForce(Vector3.up * 30.0f, ForceMode.Impulse);
		}
	}
}
