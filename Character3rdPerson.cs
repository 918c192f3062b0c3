/*
 * Drives a humanoid Animator and Rigidbody from player input and physics probes, covering walking,
 * crouching, jumping, air, swimming, hanging from and climbing ledges out of water, and picking up
 * and swinging a sword. Each Update runs one fixed chain: read animator states, measure ground
 * distance, set targets from input, let later steps override earlier targets, smooth every target
 * toward its current value, then push the results to animator parameters and layer weights. The
 * steps share state only through the fields, so their order decides which step's target wins.
 * Water and sword objects are found once by tag at Start.
 */
using UnityEngine;
using System;

[Serializable]

public class Character3rdPerson : MonoBehaviour {
	
	public Transform relativeCamera;
	
	Animator animator;

	/// <summary>
	/// Full-path hashes compared against standState.nameHash in Sword to tell when the pick-up
	/// animation has reached the sword movement state.
	/// </summary>
	public static int stateSwordMovement = Animator.StringToHash("Stand.Sword Movement");
	
	public static int statePickUpSword = Animator.StringToHash("Stand.Pick Up Sword");
	
	AnimatorStateInfo standState;
	
	AnimatorStateInfo crouchState;
	
	AnimatorStateInfo airState;
	
	AnimatorStateInfo swimState;

	public static int stateEdgeClimb = Animator.StringToHash("Air.Ledge Climb");
	
	// Character sizes
	
	CapsuleCollider capsuleCollider;
	
	float characterHeight;
	
	float characterDepth;
	
	/// <summary>
	/// Height above the character origin from which the ground ray starts, set in Start to twice
	/// the character height.
	/// </summary>
	float groundDistanceOffetRayOrigin;
	
	/// <summary>
	/// Distance from the character origin down to the nearest solid collider, negative if the
	/// ground is above the origin and Infinity when nothing is hit.
	/// </summary>
	float groundDistance;
	
	/// <summary>
	/// Signed yaw from the character's facing to the camera's facing, in degrees within -180..180.
	/// </summary>
	float deltaCameraYAngle;
	
	public static float gDistanceOffetRelativeToCharHeight = 2;
	
	public static float landingCrouchGroundDistance = 0.5f; // Distance to start crouching when falling before landing
	
	public static float landingCrouchVerticalVelocity = -3; // Vertical velocity to start crouching when falling before landing
	
	public static float maxJumpGroundDistance = 0.1f; // Maximum distance to ground for character to jump
	
	public static float maxJumpVerticalVelocity = 0.1f; // Maximum vertical velocity for character to jump
	
	public static float lockJumpTime = 0.1f; // Time to lock character to jump again
	
	public static float minAirGroundDistance = 0.4f; // Distance from ground for character to mantain air weight
	
	public static float waterJumpOutDistance = 1; // max height from character origin to water surface for char to jump out
	
	public static float waterJumpOutNoDragTime = 1; // time to ignore water drag after jumping out
	
	public static float characterWaterLevelRelativeToCharHeight = 0.8f; // Where is the character head relative to its height
	
	public float rotationSmoothTime = 0.5f;

	/// <summary>
	/// Each smoothed value uses a current, target and velocity trio; the velocity must persist
	/// between frames because Mathf.SmoothDamp updates it by reference.
	/// </summary>
	float currentRotationInput;
	
	float targetRotationInput;
	
	float velocityRotationInput;

	public static float totalClimbTime = 1.8f;

	public string sprintButton = "Fire2";
	
	public float speedSmoothTime = 0.5f;
	
	float currentSpeedInput;
	
	float targetSpeedInput;
	
	float velocitySpeedInput;

	public static Vector3 defaultSwordLocalHandPosition = new Vector3(-0.07f, 0.04f, 0.3f);
	
	public static Quaternion defaultSwordLocalHandRotation = Quaternion.Euler(0, 0, 180);
	
	public float impulseSmoothTime = 0.1f;
	
	float currentImpulse;
	
	float targetImpulse;
	
	float velocityImpulse;
	
	float previousSpeedInput;
	
	float runImpulseCrouch;
	
	public float runImpulseCrouchMultiplier = 0.3f;
	
	public float strafeSmoothTime = 0.5f;
	
	float currentStrafeInput;
	
	float targetStrafeInput;
	
	float velocityStrafeInput;
	
	public string crouchButton = "Fire3";
	
	public float crouchSmoothTime = 0.05f;
	
	float currentCrouchWeight;
	
	float targetCrouchWeight;
	
	float velocityCrouchWeight;
	
	public float jumpVelocity = 5;
	
	public string jumpButton = "Jump";
	
	public float landingJumpCrouchSmoothTime = 0.1f;
	
	public float minCrouchWeight = 0.5f;
	
	float jumpImpulseCrouch;
	
	float currentLandingCrouch;
	
	float velocityLandingCrouch;
	
	public float landingCrouchSmoothTime = 0.5f;
	
	bool lockJump;
	
	float lastJumpTime;
	
	// Air vars
	
	float currentAirWeight;
	
	float targetAirWeight;
	
	float velocityAirWeight;
	
	public float airSmoothTime = 0.1f;
	
	GameObject[] waterObjects;
	
	// Underwater vars	
	bool underwater;
	
	float waterSurfaceDistance;
	
	public float waterJumpOutVelocity = 3f;
	
	float lastWaterJumpOutTime;
	
	float characterWaterLevelHeight;
	
	float currentSwimWeight;
	
	float targetSwimWeight;
	
	float velocitySwimWeight;
	
	public float swimSmoothTime = 0.5f;
	
	public float waterDrag = 5;
	
	float currentSwimVerticalInput;
	
	float targetSwimVerticalInput;
	
	float velocitySwimVerticalInput;
	
	public float swimVerticalSmoothTime = 0.5f;
	
	// Sword climb vars
	
	float isDangling;
	
	bool dangle;

	Vector3 dangleHandPosition;
	
	Quaternion dangleBodyRotation;
	
	public Vector3 danglePositionOffset = new Vector3(0.23f, -0.13f, -0.05f);

	Vector3 standPositionAfterClimb;
	
	float climbStartTime;
	
	bool climb;
	
	// Sword vars
	bool sword;
	
	bool stance;
	
	bool hasSword;
	
	Transform currentSword;
	
	bool pickingUpSword;
	
	Vector3 pickupSwordPosition;
	
	Quaternion pickupSwordRotation;
	
	public static float maxSwordPickupDistance = 1f;

	public static float maxSwordVerticalDistance = 0.4f;
	
	bool swordMode;
	
	Transform rightHand;
	
	Transform leftHand;
	
	string swordButton = "Fire1";
	
	GameObject[] swordObjects;

	public float swordModeTime = 3;
	
	float lastSwordActionTime;
	
	float lastAttackTime;
	
	public float holdAttackTime = 1;
	
	float currentHoldSwordWeight;
	
	float targetHoldSwordWeight;
	
	float velocityHoldSwordWeight;
	
	public virtual bool IsUnderwater() { return underwater; }
	
	/// <summary>
	/// Needs an Animator, a CapsuleCollider and a SkinnedMeshRenderer in the children; the size
	/// values come from the renderer's world-space bounds at start-up.
	/// </summary>
	public virtual void Start () {
		
		animator = (Animator)GetComponent(typeof(Animator));
		
		capsuleCollider = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));	
		
		waterObjects = GameObject.FindGameObjectsWithTag("Water");
		
		leftHand = animator.GetBoneTransform(HumanBodyBones.LeftHand);
		
		rightHand = animator.GetBoneTransform(HumanBodyBones.RightHand);
		
		SkinnedMeshRenderer smr = (SkinnedMeshRenderer)GetComponentInChildren(typeof(SkinnedMeshRenderer));
		
		Transform meshTransform = smr.transform;
		
		characterHeight = smr.bounds.size.y;
		
		characterDepth = smr.bounds.size.z;
		
		// With a 1.8 unit tall mesh the ground ray starts 3.6 units above the origin, and the
		// water ray starts 1.44 units above it.
		groundDistanceOffetRayOrigin = characterHeight * gDistanceOffetRelativeToCharHeight;
		
		characterWaterLevelHeight = characterHeight * characterWaterLevelRelativeToCharHeight;
		
		// Test if has sword:
		
		for (int i = 0; i < rightHand.childCount; i++) {
			// The character starts out armed if any direct child of the right hand bone is tagged
			// Sword.
			Transform child = rightHand.GetChild(i);
			if (child.tag == "Sword") {
				hasSword = true;
				break;
			}
		}
		
		swordObjects = GameObject.FindGameObjectsWithTag("Sword");
	}
	
	public virtual void Update () {
		// Order matters: GroundDistance must precede Jump and Air, LedgeClimb runs after Air and
		// Underwater so its dangle targets override theirs, and smoothing must precede
		// SetAnimatorValues.
		PlaybackTime();
		GroundDistance();
		BasicMovement();
		Crouch();
		Jump();
		Air();
		Underwater();
		LedgeClimb();
		Sword();
		SmoothDampValues();
		SetAnimatorValues();
	}
	
	/// <summary>
	/// Only while underwater, a held jump grabs a ledge found above and ahead; while hanging,
	/// forward input looks for a place to stand and starts a timed climb that moves the body after
	/// the animation is partly through.
	/// </summary>
	public virtual void LedgeClimb() {
		
		if (underwater) {
			
			// The ray starts 3.3 units up and 0.7 ahead in local space and points down; the first
			// non-trigger hit in the returned array that lies at least 1 unit above the origin
			// counts as a ledge.
			Ray vRay = new Ray(transform.TransformPoint(0, 3.3f, 0.7f), Vector3.down);
	
			RaycastHit[] hits = Physics.RaycastAll(vRay);
			RaycastHit hit = new RaycastHit();
			bool foundHit = false;
			foreach(RaycastHit h in hits) {
				if (h.collider.isTrigger) continue;
				if (h.point.y < transform.position.y + 1) continue;

				hit = h;
				foundHit = true;
				break;
			}
			if (foundHit && !dangle && Input.GetButton(jumpButton)) {
				dangle = true;
				dangleHandPosition = hit.point;
				
				// Raycast to get approx body rotation
				
				Ray bRay = new Ray(new Vector3(transform.position.x, hit.point.y - 0.1f, transform.position.z) + transform.TransformDirection(0, 0, -1), transform.forward);
	
				hits = Physics.RaycastAll(bRay);
				RaycastHit bHit = new RaycastHit();
				foreach(RaycastHit h in hits) {
					if (h.collider == collider) continue;
					float distance = Vector3.Distance(hit.point, h.point);
					
					// Keeps the hit closest to the ledge point, so the grip lies on the wall face
					// right below it.
					if (bHit.collider == null || distance < Vector3.Distance(bHit.point, hit.point)) bHit = h;
				}
				if (bHit.collider != null) {
					dangleHandPosition.x = bHit.point.x;
					dangleHandPosition.z = bHit.point.z;
					// Facing is the negated, flattened wall normal, so the character faces into
					// the wall.
					dangleBodyRotation = Quaternion.LookRotation(-new Vector3(bHit.normal.x, 0, bHit.normal.z));
				}
				else dangleBodyRotation = transform.rotation;
				
				// Cuts the swim layer at once rather than smoothing it out.
				currentSwimWeight = 0f;
			}
		}

		
		if (dangle) {
			
			// Distance check
			
			if (Vector3.Distance(dangleHandPosition, transform.position) > 3) {
				// Leaving the grip by more than 3 units cancels hanging and restores the full swim
				// layer at once.
				dangle = false;
				currentSwimWeight = 1f;
			}
			
			// dangle
			
			else {
				// Eases the body so that the right hand bone reaches the grip plus an offset in
				// character space; the targets zeroed here override those set earlier in the
				// frame.
				transform.position = Vector3.Lerp(transform.position, SetBonePosition(rightHand, dangleHandPosition + transform.TransformDirection(danglePositionOffset)), Time.deltaTime * 8);
				transform.rotation = Quaternion.Lerp(transform.rotation, dangleBodyRotation, Time.deltaTime * 10);
				targetSwimWeight = 0;
				targetAirWeight = 1;
				targetRotationInput = 0;
				targetSpeedInput = 0;
				targetStrafeInput = 0;
				targetSwimVerticalInput = 0;
				rigidbody.velocity = Vector3.zero;
			}

			// Stop dangling
			if (!Input.GetButton(jumpButton)) {
				// Hanging lasts only while jump is held.
				dangle = false;
				targetSwimWeight = 1;
				targetAirWeight = 0;
			}
			
			// CLIMB edge
			if (Input.GetAxis("Vertical") > 0.5f && !climb) {
				// Searches down from 3 up and 1 ahead for the nearest solid surface within 1.5
				// units of the grip to use as the standing point.
				Ray vRay = new Ray(transform.TransformPoint(0, 3, 1), Vector3.down);
	
				RaycastHit[] vhits = Physics.RaycastAll(vRay);
				RaycastHit vhit = new RaycastHit();
				bool foundvHit = false;
				foreach(RaycastHit h in vhits) {
					if (h.collider == collider) continue;
					if (h.collider.isTrigger) continue;

					float dHitpoint = Vector3.Distance(h.point, dangleHandPosition);
					if (dHitpoint > 1.5f) continue;
					if (!foundvHit || dHitpoint < Vector3.Distance(vhit.point, dangleHandPosition)) {
						vhit = h;
						foundvHit = true;
					}
				}
				if (foundvHit) {
					climb = true;
					dangle = false;
					animator.SetBool("Climb", true);
					climbStartTime = Time.time;
					standPositionAfterClimb = vhit.point;
				}
			}
		}
		
		if (climb) {
			// With totalClimbTime 1.8 the body stays put for the first 0.72 seconds, eases toward
			// the standing point afterwards, gets an extra 0.3 units per second of lift until 0.9
			// seconds, and the climb ends after 1.8 seconds.
			if (Time.time > climbStartTime + totalClimbTime * 0.4f) {
				Debug.DrawRay(standPositionAfterClimb, Vector3.up);
				transform.position = Vector3.Lerp(transform.position, standPositionAfterClimb, Time.deltaTime * 6);
				//Speed up
				if (Time.time < climbStartTime + totalClimbTime * 0.5f) transform.position = new Vector3(transform.position.x, (transform.position.y + (0.3f * Time.deltaTime)), transform.position.z);
				
				if (Time.time > climbStartTime + totalClimbTime) {
					animator.SetBool("Climb", false);
					climb = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the character position that would put the bone on target if the bone kept its offset
	/// from the origin; a bone at (0,2,0) with origin (0,0,0) and target (1,3,0) gives (1,1,0).
	/// </summary>
	public virtual Vector3 SetBonePosition(Transform boneTransform, Vector3 target) {
		return target - boneTransform.position + transform.position;
	}
	
	/// <summary>
	/// Caches the current state of animator layers 0 to 3; Sword reads standState's hash and
	/// normalized time.
	/// </summary>
	public virtual void PlaybackTime() {
		standState = animator.GetCurrentAnimatorStateInfo(0);
		crouchState = animator.GetCurrentAnimatorStateInfo(1);
		airState = animator.GetCurrentAnimatorStateInfo(2);
		swimState = animator.GetCurrentAnimatorStateInfo(3);
	}
	
	public virtual void GroundDistance() {
		// Subtracting the start height turns a hit distance into height above the origin: with a
		// 3.6 start, a hit at 3.65 gives 0.05, low enough to allow a jump.
		Ray vRay = new Ray(transform.TransformPoint(0, groundDistanceOffetRayOrigin, 0), Vector3.down);
	
		RaycastHit[] hits = Physics.RaycastAll(vRay);
		groundDistance = Mathf.Infinity;
		foreach(RaycastHit h in hits) {
			float newGroundDistance = h.distance - groundDistanceOffetRayOrigin;
			if (h.collider.isTrigger) continue;
			if (h.collider == collider) continue;
			if (newGroundDistance >= groundDistance) continue;
			
			groundDistance = newGroundDistance;
		}
	}
	
	public virtual void BasicMovement() {
		deltaCameraYAngle = Mathf.DeltaAngle(Quaternion.LookRotation(transform.forward).eulerAngles.y, Quaternion.LookRotation(relativeCamera.forward).eulerAngles.y);
		// A 90 degree gap to the camera gives a rotation input of 2.
		targetRotationInput = deltaCameraYAngle / 45;
		targetSpeedInput = Input.GetAxis("Vertical");
		
		// Sprint doubles the axes, so full input becomes 2.
		if (Input.GetButton(sprintButton)) targetSpeedInput *= 2;
		
		targetStrafeInput = Input.GetAxis("Horizontal");
		
		if (Input.GetButton(sprintButton)) targetStrafeInput *= 2;
	}
	
	public virtual void Crouch() {
		// Each press flips the crouch target between 0 and 1; sword mode forces standing every
		// frame.
		if (Input.GetButtonDown(crouchButton))
			if (targetCrouchWeight == 1f)
				targetCrouchWeight = 0;
			else targetCrouchWeight = 1f;
		
		if (swordMode) targetCrouchWeight = 0;
	}
	
	public virtual void Jump() {
		
		jumpImpulseCrouch = 0;
		
		bool jump = false;
		
		// The else pairs with the innermost if: holding jump while grounded and not rising first
		// pushes crouch up through jumpImpulseCrouch, and once the smoothed crouch passes
		// minCrouchWeight the jump fires.
		if (Input.GetButton(jumpButton))
			if (groundDistance < maxJumpGroundDistance)
				if (rigidbody.velocity.y < maxJumpVerticalVelocity)
					if (currentCrouchWeight > minCrouchWeight) jump = true;
					else jumpImpulseCrouch = 1;
		
		// Releasing jump while grounded fires the jump even without the crouch wind-up.
		if (Input.GetButtonUp(jumpButton))
			if (groundDistance < maxJumpGroundDistance)
				if (rigidbody.velocity.y < maxJumpVerticalVelocity) jump = true;
		
		
		
		if (dangle) jump = false;
		if (jump && !lockJump) {
			rigidbody.velocity = new Vector3 (rigidbody.velocity.x, jumpVelocity, rigidbody.velocity.z);
			lockJump = true;
			lastJumpTime = Time.time;
		}
		
		// The lock lets a jump fire again only once lockJumpTime has passed since the last one.
		if (Time.time > lastJumpTime + lockJumpTime) lockJump = false;

		// Falling faster than 3 units per second within 0.5 of the ground sets full crouch at
		// once, and the early return skips the decay below.
		if (groundDistance < landingCrouchGroundDistance)
			if (rigidbody.velocity.y < landingCrouchVerticalVelocity) {
				currentLandingCrouch = 1f;
				currentCrouchWeight = 1;
				return;
			}
		
		currentLandingCrouch = Mathf.SmoothDamp(currentLandingCrouch, 0, ref velocityLandingCrouch, landingCrouchSmoothTime);
	}
	
	public virtual void Air() {
		if (groundDistance > minAirGroundDistance)
			targetAirWeight = 1;
		else targetAirWeight = 0;
	}
	
	/// <summary>
	/// A water object counts only if the character's x and z lie strictly inside its bounds and an
	/// upward ray from head height hits its collider; the last such object sets the surface
	/// distance.
	/// </summary>
	public virtual void Underwater() {
		
		Ray vRay = new Ray(transform.TransformPoint(0, characterWaterLevelHeight, 0), Vector3.up);
	
		underwater = false;
		RaycastHit hit = new RaycastHit();
		foreach (GameObject g in waterObjects) {
			if (transform.position.x >= g.collider.bounds.max.x) continue;
			if (transform.position.x <= g.collider.bounds.min.x) continue;
			if (transform.position.z >= g.collider.bounds.max.z) continue;
			if (transform.position.z <= g.collider.bounds.min.z) continue;
			if (!g.collider.Raycast(vRay, out hit, Mathf.Infinity)) continue;
			
			underwater = true;
			waterSurfaceDistance = hit.distance;
		}
		
		if (underwater) {
			// For waterJumpOutNoDragTime after jumping out, the swim target is not raised back to
			// 1.
			if (Time.time > lastWaterJumpOutTime + waterJumpOutNoDragTime)
				targetSwimWeight = 1f;
			rigidbody.drag = waterDrag;
			rigidbody.useGravity = false;
		}
		
		else {
			targetSwimWeight = 0;
			rigidbody.drag = 0;
			rigidbody.useGravity = true;
		}
		
		// Jump adds 1 and crouch subtracts 1, so both held gives 0.
		targetSwimVerticalInput = 0;
		
		if (Input.GetButton(jumpButton)) targetSwimVerticalInput ++;
		
		if (Input.GetButton(crouchButton)) targetSwimVerticalInput --;
		
		if (underwater) {
			// With the surface less than waterJumpOutDistance above head height, jump clears drag
			// and sets an upward velocity.
			if (waterSurfaceDistance < waterJumpOutDistance)
				if (Input.GetButton(jumpButton)) {
					rigidbody.drag = 0;
					rigidbody.velocity = new Vector3 (rigidbody.velocity.x, waterJumpOutVelocity, rigidbody.velocity.z);
					lastWaterJumpOutTime = Time.time;
				}
		}
	}
	
	/// <summary>
	/// Holding the sword button enters sword mode, attacks once in it, or, without a sword, picks
	/// one up nearby; the pick-up ends when the animator reaches the sword movement state.
	/// </summary>
	public virtual void Sword() {
		
		if (Input.GetButton(swordButton)) {
			if (hasSword) {
				if (swordMode) {
					sword = true;
					lastSwordActionTime = Time.time;
					lastAttackTime = Time.time;
				} else {
					stance = true;
					swordMode = true;
					lastSwordActionTime = Time.time;
				}
			}
			else {
				foreach(GameObject g in swordObjects) {
					float d = Vector3.Distance(g.transform.position, transform.position);
					
					// The limits are 1 unit of straight-line distance and 0.4 vertically; if
					// several swords qualify, the last one in the array becomes currentSword.
					if (d < maxSwordPickupDistance)
						if (Mathf.Abs(g.transform.position.y - transform.position.y) < maxSwordVerticalDistance) {
							sword = true;
							pickingUpSword = true;
							
							currentSword = g.transform;
							// Removing the rigidbody and disabling the collider keeps the picked
							// sword from reacting to physics while it is carried.
							Destroy(currentSword.rigidbody);
							currentSword.collider.enabled = false;
							stance = true;
							
							// The hand target is the point of the last hit in the array under the
							// sword, with the ray cast from 1 above the character's height.
							Ray vRay = new Ray(new Vector3(g.transform.position.x, transform.position.y + 1, g.transform.position.z), Vector3.down);
				
							RaycastHit[] hits = Physics.RaycastAll(vRay);
							
							foreach(RaycastHit h in hits) {
								pickupSwordPosition = h.point;
							}
						}
				}
			}
		} else sword = false;
		
		if (pickingUpSword) {
			float normalizedTime = standState.normalizedTime % 1;
			// During the first 30 percent of the pick-up loop the body moves so the right hand
			// reaches the sword.
			if (standState.nameHash == statePickUpSword)
				if (normalizedTime < 0.3f)
					transform.position = Vector3.Lerp(transform.position, SetBonePosition(rightHand, pickupSwordPosition), Time.deltaTime * 5);
			else{
				currentSword.parent = rightHand;
				currentSword.localPosition = Vector3.Lerp(currentSword.localPosition, defaultSwordLocalHandPosition, Time.deltaTime * 5);
				currentSword.localRotation = Quaternion.Lerp(currentSword.localRotation, defaultSwordLocalHandRotation, Time.deltaTime * 5);
			}
			
			if (standState.nameHash == stateSwordMovement) {
				pickingUpSword = false;
				swordMode = true;
				hasSword = true;
				stance = true;
				lastSwordActionTime = Time.time;
			}
		}
		
		if (hasSword) {
			if (swordMode) {
				targetHoldSwordWeight = 0;
				// In sword mode the body turns toward the camera facing by a fraction of the gap
				// each frame, and the mode ends after swordModeTime seconds without a sword
				// action.
				transform.Rotate(0, deltaCameraYAngle * Time.deltaTime, 0);
				if (Time.time > lastSwordActionTime + swordModeTime) {
					swordMode = false;
					stance = false;
				}
				// Keeps the attack flag set for holdAttackTime after the last attack, even after
				// the button is released.
				if (Time.time < lastAttackTime + holdAttackTime) sword = true;
			} else targetHoldSwordWeight = 0.6f;
		} else {
			targetHoldSwordWeight = 0;
			stance = false;
		}
		
		// Dangle check
		if (dangle) targetHoldSwordWeight = 0;
	}
	
	public virtual void SmoothDampValues() {
		currentRotationInput = Mathf.SmoothDamp(currentRotationInput, targetRotationInput, ref velocityRotationInput, rotationSmoothTime);
		currentSpeedInput = Mathf.SmoothDamp(currentSpeedInput, targetSpeedInput, ref velocitySpeedInput, speedSmoothTime);
		currentStrafeInput = Mathf.SmoothDamp(currentStrafeInput, targetStrafeInput, ref velocityStrafeInput, strafeSmoothTime);
		// The crouch target is the sum of the toggle, jump wind-up, landing and run terms clamped
		// to 0..1; a toggle of 0 plus a jump impulse of 1 gives 1.
		currentCrouchWeight = Mathf.SmoothDamp(currentCrouchWeight, Mathf.Clamp01(targetCrouchWeight + jumpImpulseCrouch + currentLandingCrouch + runImpulseCrouch), ref velocityCrouchWeight, crouchSmoothTime);
		currentAirWeight = Mathf.SmoothDamp(currentAirWeight, targetAirWeight, ref velocityAirWeight, airSmoothTime);
		currentSwimWeight = Mathf.SmoothDamp(currentSwimWeight, targetSwimWeight, ref velocitySwimWeight, swimSmoothTime);
		currentSwimVerticalInput = Mathf.SmoothDamp(currentSwimVerticalInput, targetSwimVerticalInput, ref velocitySwimVerticalInput, swimVerticalSmoothTime);
		currentHoldSwordWeight = Mathf.SmoothDamp(currentHoldSwordWeight, targetHoldSwordWeight, ref velocityHoldSwordWeight, 0.2f);
		// Layer 4 carries the sword holding pose; layers 1 to 3 are set in SetAnimatorValues.
		animator.SetLayerWeight(4, currentHoldSwordWeight);
	}
	
	public virtual void SetAnimatorValues() {
		animator.SetFloat("Rotation Input", currentRotationInput);
		animator.SetFloat("Speed Input", currentSpeedInput);
		animator.SetFloat("Strafe Input", currentStrafeInput);
		animator.SetFloat("Swim Vertical Input", currentSwimVerticalInput);
		animator.SetBool("Sword", sword);
		animator.SetBool("Stance", stance);
		animator.SetBool("Dangle", dangle);
		animator.SetLayerWeight(1, currentCrouchWeight);
		animator.SetLayerWeight(2, currentAirWeight);
		animator.SetLayerWeight(3, currentSwimWeight);
		animator.SetFloat("Vertical Velocity", rigidbody.velocity.y);
	}
}
