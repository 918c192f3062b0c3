/*
 * Turns two on-screen joysticks into player facing, firing and animation, and exposes action entry
 * points (attacks, super move, push and pull, climbing, extinguisher, hose, hacking, door unlock,
 * victory). Each frame Update reads the movement and firing sticks and writes shared Constants
 * firing flags. It calls FireController and turns the character toward the firing direction while
 * firing, otherwise the movement direction, through CommonMovementMethod and a restartable
 * rotation coroutine, while feeding the Animator's locomotion, ladder and pipe parameters. The
 * action methods mostly set Animator triggers and schedule follow-ups with Invoke or coroutines.
 * Attack starts set isAttacking and attack ends clear it; while it or isDead is true, Update skips
 * all stick handling.
 */
using System.Collections;
using UnityEngine;

public class Controller3DExample : MonoBehaviour
{
    /// <summary>
    /// Used as the t of Quaternion.Lerp, which clamps t to 0..1, so any value of 1 or more (the
    /// default 2.0 included) snaps to the target rotation in one frame.
    /// </summary>
    public float ROTATE_SPEED = 2.0f;
    public float movementSpeed = 5.0f;
    /// <summary>
    /// Compared with the movement stick's vector length: above it the Animator State is 1,
    /// otherwise 0, with footsteps stopped and camera follow disabled.
    /// </summary>
    public float runThreshold = 1.0f;
    /// <summary>
    /// Counts stab taps; reset to 0 whenever an attack is allowed to start.
    /// </summary>
    int no_of_taps;
    /// <summary>
    /// True while the firing stick is outside the 0.2 dead zone; RotateCoroutine reads it to apply
    /// Rotation_offset.
    /// </summary>
    bool is_firing;
    public TrySelection tray;
    /// <summary>
    /// Resolved in Start from the object tagged "PullPushSound", so that object must exist when
    /// Start runs.
    /// </summary>
    AudioSource pull_sink;
    /// <summary>
    /// Assigned from the door's own AudioSource inside DoorUnlocked.
    /// </summary>
    AudioSource unloack_door_sound;
    public AudioSource footsteps;
    public Vector3 gravity;
    /// <summary>
    /// The firing joystick is activated in Start only from level 6 onward.
    /// </summary>
    public CNAbstractController MovementJoystick, firingJoystick;
    public GameObject HandAnim;
    public GameObject SuperMoveButton, KickButton, PunchButton;

	public CNJoystick playerjoystick;
	
	private CharacterController _characterController;
	/// <summary>
	/// Stick input is rotated by this camera transform, so movement is camera-relative rather than
	/// world-relative.
	/// </summary>
	private Transform _mainCameraTransform;
	private Transform _transformCache;
	/// <summary>
	/// The transform the rotation coroutines lerp each frame.
	/// </summary>
	private Transform _playerTransform;

	

	public Animator playerAnim;

    public Transform characterControllerCenterSource;
    public Vector3 centerFixOffset;

	/// <summary>
	/// When true, Update returns before reading any input.
	/// </summary>
	public bool isDead;

    /// <summary>
    /// Target yaw and position for the second half of a climb.
    /// </summary>
    public Transform ClimbDownPoint;
   

    /// <summary>
    /// Gates the pull sound and the sink detach sequence; cleared in OnSinkPullEnd once the sink is
    /// thrown.
    /// </summary>
    public bool is_sink_in_hand;

    public GameObject sinktohide,DoorToUnlock;

    public GameObject ComboButton;
    /// <summary>
    /// Indexed directly by UpdateWeapon and Awake; an index outside the array throws.
    /// </summary>
    public WeaponCollisionCheck[] weapons;
	
	private int AttackID = 1;
    public tk2dUIProgressBar SuperMoveBar, fireExtBar;
  
    /// <summary>
    /// Extinguisher capacity is shown through this sprite's clipTopRight.y, 1 meaning full and 0
    /// empty.
    /// </summary>
    public tk2dClippedSprite clip;
    public Follow CameraFollowObject;

    public AttackAnimationEventReciever eventReceiver;
    /// <summary>
    /// The lock marks the extinguisher as in use so a delayed stopFire can tell whether spraying
    /// restarted; the second flag keeps the capacity drain loop running.
    /// </summary>
    bool fireExtinguisher_lock ,fireExtDecreasing;

	/// <summary>
	/// Enabled while the extinguisher sprays and disabled by stopFire.
	/// </summary>
	public BoxCollider temp;
    public AudioSource superMoveSound;
	public bool playerHasGun;
	public GameObject laser;
    public AudioSource firingSound;
    public GameObject gun;

    /// <summary>
    /// Degrees added to the target yaw while firing outside sneak mode.
    /// </summary>
    public float Rotation_offset;
    public bool ifSneakMode ;
    /// <summary>
    /// Points the attack event receiver at the first weapons entry; requires an
    /// AttackAnimationEventReciever on this object and a non-empty weapons array.
    /// </summary>
    void Awake()
    {
        AttackAnimationEventReciever receiver = GetComponent<AttackAnimationEventReciever>();
        int weapn = PreferenceManager.getItemEquipped() - 1;
        // A promo retry takes the discounted weapon's id instead of the equipped item; both are
        // 1-based, hence the minus one.
        if (Constants.retryWithPromoTank && Constants.discountedWeaponInfo != null)
        {
            weapn = (int)Constants.discountedWeaponInfo.id - 1;
        }
        receiver.weapon = weapons[0];
    }
    /// <summary>
    /// Sets the receiver's weapon to the 0-based index, marks it as the player's and shows its
    /// object; other weapon objects keep their active state.
    /// </summary>
    public void UpdateWeapon(int index)
    {
        GetComponent<AttackAnimationEventReciever>().weapon = weapons[index];
        GetComponent<AttackAnimationEventReciever>().weapon.SetIsPlayer(true);
        weapons[index].gameObject.SetActive(true);
    }

    public void FiringJoyStickControl()
    {
    }

    /// <summary>
    /// Re-enables the navigation agent and capsule collider.
    /// </summary>
    public void TurnOnPlayerProperties()
    {
		GetComponent<NavMeshAgent>().enabled = true;
        GetComponent<CapsuleCollider>().enabled = true;

    }
    /// <summary>
    /// Components are cached here, so Update must not run before Start; Camera.main must exist.
    /// </summary>
    void Start()
    {
        if (Constants.Selected_Level >= 6)
        {
            firingJoystick.gameObject.SetActive(true);
            gun.SetActive(true);
        }

        pull_sink = GameObject.FindGameObjectWithTag("PullPushSound").GetComponent<AudioSource>();

        _characterController = GetComponent<CharacterController>();
		_mainCameraTransform = Camera.main.GetComponent<Transform>();
		_transformCache = GetComponent<Transform>();
		_playerTransform = transform;
    }


    float lastX;
    float lastY;

    float x_axis;
    float y_axis;

    float x_prev;
    float y_prev;
    /// <summary>
    /// When true, small movement-stick values are kept instead of being zeroed by the dead zone.
    /// </summary>
    bool lerp_stop;

    /// <summary>
    /// Smoothed locomotion value written to the Animator, carried over between frames.
    /// </summary>
    float prev_Value;
    /// <summary>
    /// Makes fireController.Delay run once at the start of each firing press; cleared when the
    /// stick returns to the dead zone.
    /// </summary>
    bool isLock;

    public FireController fireController;
    /// <summary>
    /// Locomotion, ladder and pipe Animator updates run only on frames where this value is a
    /// multiple of 10.
    /// </summary>
    int interval = 0;
    void Update()
	{
        // Freezes facing and locomotion parameters for the whole attack or death.
        if (isAttacking || isDead)
        {
            return;
        }
        x_axis = MovementJoystick.GetAxis("Horizontal");
        y_axis = MovementJoystick.GetAxis("Vertical");
        float x = firingJoystick.GetAxis("Horizontal");
        float y = firingJoystick.GetAxis("Vertical");

        // Exact zero only; small nonzero values are handled by the dead-zone check below.
        if (x == 0 && y == 0)
        {
            Constants.isGunStraight = false;
            firingSound.mute = true;
            playerAnim.SetBool("fire", false);
        }

        // Re-enabled every frame, then disabled later in the same frame when movement stays below
        // runThreshold on the non-hanging path.
        CameraFollowObject.State = Follow.ObjecState.ENABLED;

        if (playerHasGun)
        {
            FiringJoyStickControl();
        }

        // Jamming clears only the movement stick; the firing stick is still processed.
        if (JamJoystick)
        { x_axis = 0; y_axis = 0; }

        // Both axes must be under 0.2 to count as released: (0.15, -0.1) stops firing, while
        // (0.15, 0.3) fires because y exceeds the zone.
        if (Mathf.Abs(x) < 0.2f && Mathf.Abs(y) < 0.2f)
        {
            x = 0;
            y = 0;
            is_firing = false;
            Constants.playerHasGun = false;
            Constants.is_playerFiring = false;
            isLock = false;
        }
        else
        {
            if (!playerAnim.GetBool("fire"))
            {
                playerAnim.SetBool("fire", true);
            }
            Constants.is_playerFiring = true;
            if (!isLock)
            {
                isLock = true;
                fireController.Delay();
            }
            // Called every frame the stick is held; the Delay above runs only on the first frame
            // of the press.
            fireController.fireBullets();
            Constants.playerHasGun = true;
            is_firing = true;

            // For Firing tutorial animation controling
            if (Constants.Selected_Level == 6)
            {
                Constants.gunFireRotateTutorial = 1;
            }
        }

        // Movement dead zone with the same 0.2 per-axis rule, skipped while lerp_stop is set.
        if (Mathf.Abs(x_axis) < .2f && Mathf.Abs(y_axis) < .2f && !lerp_stop )
            {
                x_axis = 0;
                y_axis = 0;
            }
            else
            {
                x_prev = x_axis;
                y_prev = y_prev;
            }

        // Stick y maps to world z so both vectors lie on the ground plane before camera
        // conversion.
        Vector3 inputMovement = new Vector3(x, 0.0f, y);
        Vector3 inputMovement1 = new Vector3(x_axis, 0.0f, y_axis);

        if (!Constants.isHangingWithObject) { // when player is not hanging with any object

            // Constants.playerHasGun was just set by the firing block, so while firing the
            // character faces the aim direction instead of the movement direction.
            if (!Constants.playerHasGun)
            {
                laser.SetActive(false);
                CommonMovementMethod(inputMovement1);
            }
            else
            {
                if (Constants.gunFireTutorial != 2) { Constants.gunFireTutorial = 2; }
                CommonMovementMethod(inputMovement);
            }

            // Needs both axes nonzero after the dead zone: (0.5, 0.1) dismisses the overlay, (0.5,
            // 0) does not.
            if (Constants.isBlackScreenTutorial1 && x_axis != 0 && y_axis != 0)
            {
                tutorialScripts tScript = GameObject.Find("Tutorial").GetComponent<tutorialScripts>();
                tScript.blackScreen.SetActive(false);
                Constants.isBlackScreenTutorial1 = false;
            }

            /* controll player state machine */
            if (inputMovement1.magnitude > runThreshold)
            {
                playerAnim.SetInteger("State", 1);
            }
            else
            {
                footsteps.Stop(); // turn off the footsteps when the player is not moving
                playerAnim.SetInteger("State", 0);
                CameraFollowObject.State = Follow.ObjecState.DISABLED;
            }

            if (interval % 10 == 0)
            {
                // With the stick released, prev_Value eases toward 0; the default lerpFactor of 1
                // drops it to 0 at once because Mathf.Lerp clamps t.
                if (x_axis == 0f && y_axis == 0f)
                {
                    prev_Value = Mathf.Lerp(prev_Value, 0f, lerpFactor);
                    if (!Constants.inTruck)
                    {
                        playerAnim.SetFloat("Translate", prev_Value);
                    }
                    else
                    {
                        playerAnim.SetFloat("walkInTruck", prev_Value);
                    }
                }
                else
                {
                    // Stick length on the ground plane; values under 0.4 become 0, then it is
                    // scaled by 6, so full deflection gives 6, 0.5 gives 3 and 0.3 gives 0.
                    float magnitude = Mathf.Sqrt((inputMovement1.z * inputMovement1.z) + (inputMovement1.x * inputMovement1.x));

                    if (magnitude > 0 && magnitude < 0.4f) { magnitude = 0; }
                    prev_Value = Mathf.Lerp(prev_Value, magnitude * 6f, lerpFactor);


                    // Inside a truck the same value drives a separate parameter.
                    if (!Constants.inTruck)
                    {

                        playerAnim.SetFloat("Translate", prev_Value);
                    }
                    else
                    {
                        playerAnim.SetFloat("walkInTruck", prev_Value);
                    }

                }
            }


        }
        else
        {

            
            // Upward input under 0.2 (zero included) locks every axis except Y position; any other
            // input, including downward, leaves only rotation frozen so the rigidbody can move.
            if (Constants.isladder)
            {
                if (interval % 10 == 0)
                {
                    float yaxis = y_axis;
                    if (yaxis >= 0 && yaxis < .2f) { yaxis = 0; GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None; GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll; GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionY; }
                    else { GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None; GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation; }
                    // On the ladder tutorial level downward input is zeroed for the animation
                    // only; the constraints above were already set from the raw value.
                    if (Constants.Selected_Level == Constants.ladderTutorialLevel && yaxis < 0) { yaxis = 0; }
                    // Parameter is input times 6, so 0.5 gives 3 and -0.5 gives -3 outside the
                    // tutorial.
                    playerAnim.SetFloat("MoveWithLadder", yaxis * 6f);

                }

            }
            else if (Constants.isPipeClimb)
            {
                if (interval % 10 == 0)
                {
                    float yaxis = y_axis;
                    // Unlike the ladder, small upward input on a pipe freezes all axes, Y position
                    // included.
                    if (yaxis >= 0 && yaxis < .2f) { yaxis = 0; GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;  }
                    else { GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None; GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation; }
                    if (Constants.Selected_Level == Constants.pipeTutorialLevel && yaxis < 0) { yaxis = 0; }
                    playerAnim.SetFloat("MoveWithPipes", yaxis * 6f);

                }

            }
        }

    }

	/// <summary>
	/// Maps a 2D input's x and y onto ground x and z, then follows the same path as stick movement.
	/// </summary>
	void MoveWithEvent( Vector3 inputMovement )
	{
	
		var movement = new Vector3(inputMovement.x,0.0f, inputMovement.y);
		
		//implement a movement method we want to use
		CommonMovementMethod(movement);
	}
	
	/// <summary>
	/// Only turns the character; position is not changed here. For example stick (0,0,1) becomes
	/// the camera's forward flattened onto the ground. A vector too short to normalize becomes
	/// zero, which RotateCoroutine ignores.
	/// </summary>
	void CommonMovementMethod( Vector3 movement )
	{
		//transform the movement vector to world space
		movement = _mainCameraTransform.TransformDirection(movement);

		//we ignore the y axis, to avoid the character trying to move upwards by walking
		movement.y = 0;
		//without normalization the movement would not be consistent
		movement.Normalize();
		
        FaceDirection(movement);
    }




   
    /// <summary>
    /// The loop ends once dir minus forward has squared length of 0.2 or less, which for a unit dir
    /// means within about 26 degrees (2 - 2cos θ ≤ 0.2); dir must be nonzero for LookRotation.
    /// </summary>
    public IEnumerator FireRotation(Vector3 dir)
    {
        Quaternion lookRotation = Quaternion.LookRotation(dir);
        Vector3 diff;
        do
        {
            _playerTransform.rotation = Quaternion.Lerp(_playerTransform.rotation, lookRotation, ROTATE_SPEED);
            yield return null;
            diff = dir - _playerTransform.forward;
        }
        while (diff.sqrMagnitude > 0.2f);
    }
    /// <summary>
    /// Runs every frame input is processed; the string form is needed because StopCoroutine with a
    /// name only stops coroutines started by that name.
    /// </summary>
    public void FaceDirection(Vector3 direction)
	{
		//stop the rotation if player changes his mind in the middle of animating
		StopCoroutine( "RotateCoroutine" );
		
		//start a new rotation animation
		StartCoroutine("RotateCoroutine", direction);
	}


	IEnumerator RotateCoroutine( Vector3 direction )
	{
		//if we are looking for direction of movement then zero length vector should do nothing
		if( direction == Vector3.zero )
			yield break;
		
		//this calculated the corresponing rotation quickly
		var lookRotation = Quaternion.LookRotation(direction);
		Vector3 diff;
		//and lerp over all the frames
		do
		{
            // With aim yaw 90 and offset 15 the target becomes 105; lookRotation is changed in
            // place, so the offset is added again on each pass of the loop.
            if (!ifSneakMode && is_firing)
            {

                lookRotation.eulerAngles = new Vector3(lookRotation.eulerAngles.x, lookRotation.eulerAngles.y + Rotation_offset, lookRotation.eulerAngles.z);
                            }
            else
            {
                lookRotation.eulerAngles = new Vector3(lookRotation.eulerAngles.x, lookRotation.eulerAngles.y, lookRotation.eulerAngles.z);

            }
            _playerTransform.rotation = Quaternion.Lerp(_playerTransform.rotation, lookRotation, ROTATE_SPEED);
                yield return null;
                // Measured against the raw direction, not the offset rotation.
                diff = direction - _playerTransform.forward;
            

        }
        //the reason for checking diff.sqrMagnitude instead of transform.rotation == targetRotation is because mecanim will be animating the rotation too
        //and almost always never actually reach it by itself
        while (diff.sqrMagnitude > 0.2f);
	}




   

    /// <summary>
    /// Switches the receiver to hand component 3's weapon, needs an object named "Tutorial", and
    /// sets isAttacking so Update pauses. EnableButtons, 1 s later, ends the attack and restores
    /// the combo and punch buttons and the joystick. The super move button stays disabled until
    /// EnableSuperMove finishes its countdown.
    /// </summary>
    public void OnSuperMoveStart()
    {
        gameObject.GetComponent<AttackAnimationEventReciever>().enableComponent(3);
        gameObject.GetComponent<AttackAnimationEventReciever>().weapon = gameObject.GetComponent<AttackAnimationEventReciever>().playerHandComponents[3].GetComponent<WeaponCollisionCheck>();

        //tutorial black screen
        GameObject tutorial = GameObject.Find("Tutorial");

        tutorialScripts tScript = tutorial.GetComponent<tutorialScripts>();
        tScript.blackScreen.SetActive(false);
        isAttacking = true;

        UpdateAttackStateMachine();
        playerAnim.SetInteger("AttackType", 3);
        Invoke("EnableButtons", 1f);

        if (ComboButton.activeSelf)
        {
            ComboButton.GetComponentInChildren<BoxCollider>().enabled = false; 
        }

        if (PunchButton.activeSelf)
        {
            PunchButton.GetComponentInChildren<BoxCollider>().enabled = false; 
        }
        SuperMoveButton.GetComponentInChildren<BoxCollider>().enabled = false;
        StartCoroutine(EnableSuperMove());
        playerjoystick.enabled = false;
        HandAnim.SetActive(false);
        superMoveSound.Play();
    }

    /// <summary>
    /// Only buttons whose objects are active get their colliders back, and the joystick only if its
    /// object is active.
    /// </summary>
    public void EnableButtons()
    {
        OnSuperMoveEnd();
        if (ComboButton.activeSelf)
        {
            ComboButton.GetComponentInChildren<BoxCollider>().enabled = true;
        }
        if (PunchButton.activeSelf)
        {
            PunchButton.GetComponentInChildren<BoxCollider>().enabled = true;
        }
        if (playerjoystick.gameObject.activeSelf) 
        {
            playerjoystick.enabled = true; 
        }
        
    }

    /// <summary>
    /// Clearing isAttacking lets Update handle input again on the next frame.
    /// </summary>
    public void OnSuperMoveEnd()
    {
        isAttacking = false;
        UpdateAttackStateMachine();
        playerAnim.SetFloat("AttackVal", 0.0f);
        playerjoystick.enabled = true;
        gameObject.GetComponent<Controller3DExample>().enabled = true;
    }

	/// <summary>
	/// Runs 1 s after OnPull. With the sink in hand it is parented to the object tagged
	/// "BrokenSink" at its origin with only rotation frozen, and thrown 2 s later.
	/// </summary>
	public void OnSinkPullStart()
	{
        OnPullEnd ();
		if (is_sink_in_hand) {
            sinktohide.transform.parent = GameObject.FindGameObjectWithTag ("BrokenSink").transform;
			sinktohide.transform.localPosition = Vector3.zero;
		    sinktohide.transform.localRotation = Quaternion.identity ;
			sinktohide.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			sinktohide.GetComponent<Rigidbody> ().constraints =  RigidbodyConstraints.FreezeRotation;
            
                Invoke("OnSinkPullEnd", 2);
		}
	}

	/// <summary>
	/// Timeline: Pull trigger and flag now, OnSinkPullStart at 1 s (clears the flag), OnSinkPullEnd
	/// at 3 s.
	/// </summary>
	public void OnPull()
	{
		playerAnim.SetTrigger ("Pull");
		Constants.PullButtonPressed = true;
		if (is_sink_in_hand) {pull_sink.Play ();}
        Invoke("OnSinkPullStart", 1);
	}

	/// <summary>
	/// The push flag stays set for 2 s.
	/// </summary>
	public void OnPush()
	{
		playerAnim.SetTrigger ("Push");
		Constants.PushButtonPressed = true;
		Invoke("OnPushEnd",2);
	}

	public void OnPushEnd()
	{
		Constants.PushButtonPressed = false;
	}

	public void OnPullEnd()
	{
		Constants.PullButtonPressed = false;
	}

    /// <summary>
    /// The agent and joystick are disabled so neither fights the 3 s, 0.5-unit rise tween.
    /// </summary>
    public void OnClimb()
    {
        gameObject.GetComponent<NavMeshAgent>().enabled = false;
        playerjoystick.enabled = false;
        playerAnim.SetTrigger("Climb");
        LeanTween.moveLocalY(gameObject, gameObject.transform.localPosition.y + .5f, 3);
        StartCoroutine(climbforward());
    }

    /// <summary>
    /// Waits out the rise, turns to ClimbDownPoint's yaw over 0.5 s, then starts a 1 s move; agent
    /// and joystick come back as that move starts, not when it ends.
    /// </summary>
    public IEnumerator climbforward() {
        yield return new WaitForSeconds(3);
        LeanTween.rotateY(gameObject, ClimbDownPoint.rotation.eulerAngles.y, 0.5f);
        yield return new WaitForSeconds(0.5f);
        LeanTween.move(gameObject, ClimbDownPoint.position, 1);

        gameObject.GetComponent<NavMeshAgent>().enabled = true;
        playerjoystick.enabled = true;

        
    }

	public void OnWrench()
	{
		playerAnim.SetTrigger ("Wrench");
	}

	/// <summary>
	/// Files only inside the door collider with cuts left.
	/// </summary>
	public void OnFile()
	{	if (Constants.InDoorCollider && Constants.FileCutRemains>0) {
			playerAnim.SetTrigger ("File"); }
	}

	public void HitWithRod()
	{
		playerAnim.SetTrigger ("Rod");
	}

   
    
    /// <summary>
    /// Drops capacity by 0.05 each second, about 20 ticks from full. At 0 or below it stops
    /// spraying, refills to 1 and hides the extinguisher button; the loop exits after the next wait
    /// because stopping clears fireExtDecreasing.
    /// </summary>
    IEnumerator decreaseExtinguisherCapacity()
    {
        fireExtDecreasing = true;
        while (fireExtDecreasing)
        {

            Vector2 clip_modifier = clip.clipTopRight;
            clip_modifier.y -= 0.05f;
            clip.clipTopRight = clip_modifier;
            if (clip.clipTopRight.y <= 0)
            {
                stopFireWithExtinguisher();
                clip_modifier.y = 1f;
                clip.clipTopRight = clip_modifier;
                gameObject.GetComponent<AttackAnimationEventReciever>().FireExtingusherButton.SetActive(false);
               

            }
            yield return new WaitForSeconds(1f);
        }
    }

    public void setFireExtinguisherCapacity()
    {
        Vector2 clip_modifier = clip.clipTopRight;
        clip_modifier.y = 1f;
        clip.clipTopRight = clip_modifier;
    }
    /// <summary>
    /// Each call starts its own drain coroutine, so repeated calls while one runs drain faster.
    /// </summary>
    public void clearFireWithExtinguisher()
    {
        StartCoroutine(decreaseExtinguisherCapacity());
        playerAnim.SetFloat("IdelEmptyHandorNot", 0.0f);
        gameObject.GetComponent<AttackAnimationEventReciever>().enableComponent(0);

        playerAnim.SetBool("clearFireWithExtinguisher", true);
        temp.enabled = true;
        fireExtinguisher_lock = true;
    }
    /// <summary>
    /// Shutdown is deferred 0.5 s; a new clearFireWithExtinguisher in that window sets the lock
    /// again and stopFire does nothing.
    /// </summary>
    public void stopFireWithExtinguisher()
    {
        fireExtDecreasing = false;
        fireExtinguisher_lock = false;
        Invoke("stopFire",0.5f);
        
    }

    void stopFire()
    {
        if (!fireExtinguisher_lock)
        {
            temp.enabled = false;
            eventReceiver.disable_fire_exting_E();
            playerAnim.SetBool("clearFireWithExtinguisher", false);
            eventReceiver.disable_fire_exting_E();

        }
    }

    /// <summary>
    /// Shows hand component 1 and sets the hose Animator flag.
    /// </summary>
    public void clearFireWithHose()
    {
        playerAnim.SetFloat("IdelEmptyHandorNot", 0.0f);
        gameObject.GetComponent<AttackAnimationEventReciever>().enableComponent(1);
        playerAnim.SetBool("clearFireWithHose", true);
    }

    public void stopFireWithHose()
    {
        
        playerAnim.SetBool("clearFireWithHose", false);
        eventReceiver.disable_fire_hose_E();
    }

    public void OnJump()
	{
		playerAnim.SetTrigger ("Jump");
	}

	public void HitWithHammer()
	{
		
		playerAnim.SetTrigger( "Hammer");
    }

	/// <summary>
	/// JamJoystick is not set here, only cleared 5 s later by StopHacking.
	/// </summary>
	public void StartHacking()
	{
		playerAnim.SetTrigger ("enterdoorcode");
		StartCoroutine(StopHacking());
    }

	IEnumerator StopHacking()
	{
        yield return new WaitForSeconds(5f);
		JamJoystick = false;
	}

	/// <summary>
	/// Without a door assigned nothing happens. Otherwise, after 3 s, the door's rigidbody is
	/// freed, its sound plays, the key tutorial counter advances on that level, and the joystick
	/// jam is released.
	/// </summary>
	public void OnDoorUnlocked()
	{

        if (DoorToUnlock != null)
        {
            StartCoroutine(DoorUnlocked(DoorToUnlock.gameObject));
            playerAnim.SetTrigger("enterdoorcode");
        }
       
    }

    IEnumerator DoorUnlocked(GameObject door)
    {
        yield return new WaitForSeconds(3f);
        if (Constants.Selected_Level == Constants.KeyTutorialLevel) { 
            Constants.tutorialIncremental++;
        }

        door.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        unloack_door_sound = door.GetComponent<AudioSource>();
        unloack_door_sound.Play();
        Constants.firsttimedoorunlocked = true;
        JamJoystick = false;
    }

    public void OnSinkPullEnd()
	{
		sinktohide.GetComponent<Collider> ().isTrigger = false;
        sinktohide.transform.parent = null;
		// AddForce's default Force mode applies 2000 along the player's facing.
		sinktohide.GetComponent<Rigidbody> ().AddForce (transform.forward * 2000);
		sinktohide.GetComponent<Rigidbody> ().useGravity = true;
		is_sink_in_hand = false;
	}

	/// <summary>
	/// Needs the Animator assigned; shows hand component 2 and starts attack type 0.
	/// </summary>
	public void OnAtackStart()
	{
		if( playerAnim )
		{
			playerAnim.SetFloat( "IdelEmptyHandorNot", 1.0f );
            gameObject.GetComponent<AttackAnimationEventReciever>().enableComponent(2);
            isAttacking = true;
			UpdateAttackStateMachine();
			playerAnim.SetInteger( "AttackType", 0 );
		}
	}

	/// <summary>
	/// When attacks are disabled, taps only accumulate.
	/// </summary>
	public void OnStabAtackStart()
	{
        no_of_taps += 1;
        if (Constants.AttackEnabled)  {
            isAttacking = true;
            UpdateAttackStateMachine();
            playerAnim.SetInteger("AttackType", 5);
            no_of_taps = 0;
        }
	}

    /// <summary>
    /// Acts only with an enemy in range, and kills it at the start of the animation.
    /// </summary>
    public void OnStrangleAtackStart()
    {
        if (playerAnim.gameObject.GetComponentInChildren<KillEnemyRange>().EnemyInKillRange != null)
        {
            isAttacking = true;
            UpdateAttackStateMachine();
            playerAnim.SetInteger("AttackType", 6);
            playerAnim.gameObject.GetComponentInChildren<KillEnemyRange>().KillEnemy(KillEnemyRange.STRANGLED);
        }
    }

    public void OnKickAtackStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger( "AttackType", 1 );
    }

	/// <summary>
	/// Like the other End methods here, it clears isAttacking, syncs the Animator's Attacking bool
	/// and zeroes AttackVal.
	/// </summary>
	public void OnKickAtackEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat( "AttackVal", 0.0f );
	}

	public void OnAtackEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat( "AttackVal", 0.0f );
	}

    public void OnStrangleAtackEnd()
    {
        isAttacking = false;
        UpdateAttackStateMachine();
        playerAnim.SetFloat("AttackVal", 0.0f);
    }

    public void OnDownDefenseStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger( "AttackType", 2 );
	}

	public void OnDownDefenseEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat( "AttackVal", 0.0f );
	}

	/// <summary>
	/// Random.Range(0, 100) on ints gives 0..99: 51..99 (49 of 100) return 1, 0..50 (51 of 100)
	/// return 4.
	/// </summary>
	public int RandomKick()
	{
        int value = Random.Range(0, 100);
        if (value> 50) {
            return 1;
        }
        else
        {
            return 4;
        }
    }


	/// <summary>
	/// 101 steps of 0.1 s, about 10.1 s, stepping the bar from 1.0 down to about 0; the button
	/// collider is restored only if the button still exists and is active.
	/// </summary>
	IEnumerator EnableSuperMove()
	{
		
		float val = 1f;
		for (int i = 0; i <= 100; i++)
		{
			SuperMoveBar.Value = val;
			val -= 0.01f;
			yield return new WaitForSeconds (0.1f);
		}



		if ( SuperMoveButton != null)
		{
			if (SuperMoveButton.activeSelf)
			{
				if (SuperMoveButton.GetComponentInChildren<BoxCollider> () != null) 
				{
					SuperMoveButton.GetComponentInChildren<BoxCollider> ().enabled = true;
				}
			}
		}
	}

	public bool isAttacking;
	public bool JamJoystick;
	public float lerpFactor = 1f;
	/// <summary>
	/// Mirrors isAttacking into the Animator's Attacking bool.
	/// </summary>
	private void UpdateAttackStateMachine()
	{
 		Debug.Log( "playerAnim.GetFloat('AttackVal'): "+ playerAnim.GetFloat("AttackVal") );
		playerAnim.SetBool( "Attacking", isAttacking );
	}

	/// <summary>
	/// ReLivePlayerAnim undoes the jam.
	/// </summary>
	public void StopPlayerAnim()
	{
		JamJoystick = true;
		playerAnim.SetFloat( "Translate", 0.0f );
	}

    public GameObject mobile;

	public void WinAnim()
	{
        mobile.SetActive(true);
        JamJoystick = true;
		playerAnim.SetTrigger( "playerVictory" );
	}

	public void ReLivePlayerAnim()
	{
		JamJoystick = false;
	}

    int lastAnim = 9;
	/// <summary>
	/// Picks 1..3 and bumps a repeat of the last pick (1→2, 2→3, 3→1), so consecutive calls differ;
	/// the initial lastAnim of 9 lets the first pick through. Reset returns idleAnim to 0 after 0.4
	/// s.
	/// </summary>
	public void ChangeIdelAnim()
	{
		int rand = Random.Range (1, 4);
        if (lastAnim != rand)
        {
            lastAnim = rand;
        }
        else
        {
            
            if (rand == 1)
            {
                rand += 1;
            }
            else if (rand == 2)
            {
                rand += 1;
            }
            else
            {
                rand = 1;
            }
            lastAnim = rand;
           
        }
        playerAnim.SetInteger("idleAnim", rand);
        Invoke("Reset", 0.4f);

    }

	public void Reset()
	{
        playerAnim.SetInteger("idleAnim", 0);
    }

    public void ChangeAnimDelay()
    {
        Invoke("ChangeIdelAnim", 0.6f);
    }
}
