/*
 * Drives a player character in a Unity scene. Each frame it turns virtual joystick input into
 * camera-relative movement on the XZ plane plus gravity. Public action methods such as attacks,
 * defend and hits switch the legacy Animation clip and play sounds through the shared
 * SoundManager. Every action method except DefendReleased goes through setCurrentAnimationState,
 * which resets the state flags, toggles the weapon colliders, records currentState and maps the
 * enum to a clip name in animationNames. Super attacks chain two more clips through a timed
 * coroutine, and a second coroutine handles weapon pickups and switches by cycling over collected
 * weapons. CharacterController collisions open doors, collect weapons, trigger ring checks and
 * briefly enable the NavMeshAgent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour {


    /// <summary>
    /// Values double as indexes into animationNames: Idle is 0 and SuperAttck02 is 11. The
    /// super-attack combo also reads the slots two and three past its own value.
    /// </summary>
    public enum mAnimationStates
    {
        Idle,
        Walk,
        Run,
        Jump,
        GotHit,
        Defend,
        Death,
        WeaponSwitch,
        Attack,
        AttackWithArmed,
        SuperAttck01,
        SuperAttck02
    }

    Animation mAnimation;
    public int currentHealth = 100;      //All Health Of character
    public float MovementSpeed = 1.0f;  //Movement Speed

    private Transform _mainCameraTransform;
    private Transform _transform;
    private CharacterController _characterController;

    public bool isWeaponExist;
    public BoxCollider[] weaponsColliders;

    public GameObject extraWeapons;
    public GameObject extraWeaponsHanger;
    /// <summary>
    /// Index of the in-hand child of extraWeapons, or -1 when unarmed.
    /// </summary>
    private int currentWeapon = -1;
    /// <summary>
    /// One flag per child of extraWeapons, sized in Awake. A flag is set when that weapon is picked
    /// up and is never cleared here, so it marks the weapons the player has collected.
    /// </summary>
    public bool[] weaponUsed;

    /// <summary>
    /// Clip names indexed by mAnimationStates. It must hold at least 15 entries, because
    /// SuperAttck02 (11) reads slots 13 and 14 in the combo.
    /// </summary>
    public string[] animationNames;
    public NavMeshAgent _nav;

    public bool isIdle		    = false;
	public bool isWalking 	    = false;
	public bool isRunning       = false;
	public bool isAttacking     = false;
	public bool isJumping       = false;
	public bool isSuperAttack   = false;
	public bool isDefend        = false;	
	public bool isGotHiting     = false;		
	public bool isDied          = false;
    public bool isWeaponSwith = false;

    public mAnimationStates currentState;
    public GameObject bloodParticle;
    public GameObject mapArrow;

    /// <summary>
    /// Indexes into animationNames for the second and third combo clips, set when a super attack
    /// state is entered.
    /// </summary>
    private int comboState2, comboState3;

    private SoundManager mSoundManager;
    private AudioSource mAudioSource;

    /// <summary>
    /// True while a weapon switch coroutine runs, so a second pickup is ignored until it finishes.
    /// </summary>
    bool isWeaponLoaded;
    /// <summary>
    /// Set on touching a Ring and cleared on touching Ground, so the ring check fires once per
    /// contact rather than on every hit callback.
    /// </summary>
    bool isCollideWithRing;

    void Awake()
    {
        // Sized from the child count before any pickup can index it, so weapon pickup names must
        // be indexes below this count.
        weaponUsed = new bool[extraWeapons.transform.childCount];
        mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        mAudioSource = GetComponent<AudioSource>();
        // Resets the shared level counters each time a player wakes in a scene.
        GameConstants.PrisonerDiedCounter = 0;
        GameConstants.EnemyPrisonerDiedCounter = 0;
        GameConstants.EnemyPoliceDiedCounter = 0;
        GameConstants.PrisonerSuccessfullyEscaped = 0;
    }

    void OnEnable ()
    {
        // Re-caches the main camera and this object's components every time it is enabled, because
        // Update depends on these references.
        _mainCameraTransform = Camera.main.GetComponent<Transform>();
        _characterController = GetComponent<CharacterController>();
        _transform = GetComponent<Transform>();
    }


    // Use this for initialization
    void Start () {

        mAnimation = GetComponent<Animation>();
        _nav = GetComponent<NavMeshAgent>();
        // The agent stays off except during the short window opened in OnControllerColliderHit.
        _nav.enabled = false;
        GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>().setPlayerController(transform);
    }
	

	public void Update () {

        // Movement and the idle fallback only run during GamePlay, so any other game state freezes
        // the player here.
        if (GameConstants.currentGameState != GameConstants.GameState.GamePlay)
        {
            return;
        }

        // After death no input is read and nothing moves, not even through gravity.
        if (isDied)
        {
            return;
        }


        // The vertical axis goes into Y, so after TransformDirection it follows the camera's up
        // vector. For a camera pitched down, that vector's horizontal part points away from the
        // camera once Y is zeroed.
        Vector3 moveDirection = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));
        Vector3 movement = Vector3.zero;
        //calculate the camera's forward vector excluding the Y component
        //the player is controlled on the XZ plane
        //and then calculate the forward movement direction by multiplying the forwardz vector with the player input
        if (moveDirection.sqrMagnitude > 0.001f)
        {
            movement = _mainCameraTransform.TransformDirection(moveDirection);
            movement.y = 0;
            // Normalising makes the speed independent of how far the stick is pushed.
            movement.Normalize();
            _transform.forward = movement;
        }
        //add gravity to the movement vector
        movement += Physics.gravity;

        //use move method to move our CharacterContoller
        //it automatically checks for collisions
        _characterController.Move(movement * Time.deltaTime * MovementSpeed);

        //play the Idle animation if there is no animation currently playing
        if (!mAnimation.isPlaying && !isDied && !isDefend && !isSuperAttack	)
        {
            // Idle is the fallback whenever a clip finishes. Gravity above is also scaled by
            // MovementSpeed, so at Running's speed of 3 the downward push is three times that at
            // speed 1.
            Idle();
        }
    }


	public void Idle(){
        // Repeat calls while already in the state do nothing, so the sound and cross-fade start
        // only once. The other action methods guard the same way on their own states.
        if (isDied || currentState == mAnimationStates.Idle)
        {
            return;
        }
        mSoundManager.PlaySoundWithAudioSource(mAudioSource, (int)SoundManager.MSoundsType.IDLE);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Idle));
        // Idle and Walking reset the speed to 1, and only Running raises it to 3.
        MovementSpeed = 1;
	}


	public void Walking(){

        if (isDied || currentState == mAnimationStates.Walk)
        {
            return;
        }
        mSoundManager.PlaySoundWithAudioSource(mAudioSource, (int)SoundManager.MSoundsType.WALK);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Walk));
        MovementSpeed = 1;
    }
	
	public void Running(){

        if (isDied || currentState == mAnimationStates.Run)
        {
            return;
        }
        mSoundManager.PlaySoundWithAudioSource(mAudioSource, (int)SoundManager.MSoundsType.RUN);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Run));
        MovementSpeed = 3;
    }
	
	public void Jumping(){

        // Refused while the Walk or running clip plays, checked by literal clip name, so those
        // names must match entries in animationNames. Defend, GotHit, all four attacks and
        // WeaponSwitch use the same guard.
        if (isDied || currentState == mAnimationStates.Jump || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
        {
            return;
        }
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Jump));
        mSoundManager.PlaySound((int)SoundManager.MSoundsType.JUMP);

    }

	public void Defend(){

        if (isDied || currentState == mAnimationStates.Defend || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
        {
            return;
        }
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Defend));
        mSoundManager.PlaySound((int)SoundManager.MSoundsType.DEFEND);
    }
	
	public void DefendReleased(){
		// Only this and entering Idle, Walk or Run clear isDefend. setCurrentAnimationState does
		// not reset it with the other flags, so GotHit stays blocked until one of these happens.
		isDefend = false;
	}

    public void GotHit(int hittingAmount){

        // Hits are ignored entirely while defending or while still in the GotHit state, so a
        // second hit during the hit reaction deals no damage.
        if (isDied || currentState == mAnimationStates.GotHit || isDefend || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
        {
            return;
        }
        mSoundManager.PlaySound((int)SoundManager.MSoundsType.GOT_HIT);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.GotHit));

        // Blood spawns 1.25 units above the local position, which equals world space only when the
        // player has no parent.
        Instantiate(bloodParticle,new Vector3(transform.localPosition.x, transform.localPosition.y+1.25f, transform.localPosition.z), Quaternion.identity);

        // Example: at 100 health, four hits of 30 leave -20, and the fourth hit triggers death.
        currentHealth -= hittingAmount;
        if (currentHealth <= 0)
        {
            // isDied is set before Died, so setCurrentAnimationState takes its early branch and
            // records Death without resetting any flags.
            isDied = true;
            GameConstants.currentGameState = GameConstants.GameState.LevelFailed;
            Died();
            mapArrow.SetActive(false);
        }
    }


    /// <summary>
    /// Guards only on currentState, not on isDied, because GotHit sets isDied just before calling
    /// this.
    /// </summary>
    public void Died()
    {

        if (currentState == mAnimationStates.Death)
        {
            return;
        }
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Death));
        mSoundManager.PlaySound((int)SoundManager.MSoundsType.DIED);
    }



    public void Attack(){

        if (isDied || currentState == mAnimationStates.Attack || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
        {
            return;
        }
        mSoundManager.PlaySound((int)SoundManager.MSoundsType.SLASH);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Attack));
    }

    public void AttackWithArmed()
    {

        if (isDied || currentState == mAnimationStates.AttackWithArmed || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
        {
            return;
        }

        // Weapon 0 plays the knife sound. Any other value, including -1 when unarmed, plays the
        // digger sound.
        if (currentWeapon == 0)
        {
            mSoundManager.PlaySound((int)SoundManager.MSoundsType.KNIFE);
        }
        else
        {
            mSoundManager.PlaySound((int)SoundManager.MSoundsType.DIGGER);
        }
        
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.AttackWithArmed));
    }


    public void SuperAttack01()
    {
     
        if (isDied || currentState == mAnimationStates.SuperAttck01 || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
        {
            return;
        }

        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.SuperAttck01));
        mSoundManager.PlaySound((int)SoundManager.MSoundsType.SLASH);
        // Started by name after setCurrentAnimationState has stopped any earlier run, so only one
        // combo sequence is ever pending.
        StartCoroutine("showComboAttack");
    }


    public void SuperAttack02()
    {
   
        if (isDied || currentState == mAnimationStates.SuperAttck02 || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
        {
            return;
        }
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.SuperAttck02));
        if (currentWeapon == 0)
        {
            mSoundManager.PlaySound((int)SoundManager.MSoundsType.KNIFE);
        }
        else
        {
            mSoundManager.PlaySound((int)SoundManager.MSoundsType.DIGGER);
        }

        StartCoroutine("showComboAttack");
    }

    public void WeaponSwitch()
    {
        if (isDied || currentState == mAnimationStates.WeaponSwitch || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
        {
            return;
        }
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.WeaponSwitch));
        mSoundManager.PlaySound((int)SoundManager.MSoundsType.WEAPON_SWITCH);
    }





    /// <summary>
    /// animation parameters
    /// </summary>
    /// <param name="pState"></param>
    /// <returns></returns>
    string setCurrentAnimationState(mAnimationStates pState)
    {
        // Every state change cancels a pending combo, so a move, hit or other attack interrupts
        // the chained clips.
        StopCoroutine("showComboAttack");
        // Once dead, currentState is forced to Death but the returned clip is still the one for
        // pState. For Died, both are Death.
        if (isDied)
        {
            currentState = mAnimationStates.Death;
            return animationNames[(int)pState];
        }
        //if animation is playing so torned off these all animation to false.
        //befor playing these animations states
        isIdle = false;
        isWalking = false;
        isRunning = false;
        isAttacking = false;
        isJumping = false;
        isSuperAttack = false;
        isGotHiting = false;
        isDied = false;

        //disable wepons 
        for (int i =0; i< weaponsColliders.Length; i++)
        {
            // Colliders are switched off on every state change and back on only in the four attack
            // states, so weapons can register hits only while attacking. Null slots are skipped.
            if (weaponsColliders[i] != null)
            {
                weaponsColliders[i].enabled = false;
            }
        }

        switch (pState)
        {
            case mAnimationStates.Idle:
                isIdle = true;
                // Only the three locomotion states drop defend. Jump, the attacks, GotHit and
                // WeaponSwitch leave it as it was.
                isDefend = false;
                break;
            case mAnimationStates.Walk:
                isWalking = true;
                isDefend = false;
                break;
            case mAnimationStates.Run:
                isRunning = true;
                isDefend = false;
                break;
            case mAnimationStates.Jump:
                isJumping = true;
                break;
            case mAnimationStates.Attack:
                isAttacking = true;
                for (int i = 0; i < weaponsColliders.Length; i++)
                {
                    if (weaponsColliders[i] != null)
                    {
                        weaponsColliders[i].enabled = true;
                    }
                }
                break;
            case mAnimationStates.AttackWithArmed:
                isAttacking = true;
                for (int i = 0; i < weaponsColliders.Length; i++)
                {
                    if (weaponsColliders[i] != null)
                    {
                        weaponsColliders[i].enabled = true;
                    }
                }
                break;
            case mAnimationStates.SuperAttck01:
                isSuperAttack = true;
                for (int i = 0; i < weaponsColliders.Length; i++)
                {
                    if (weaponsColliders[i] != null)
                    {
                        weaponsColliders[i].enabled = true;
                    }
                }
                // Example: SuperAttck01 is 10, giving combo clips at indexes 12 and 13.
                // SuperAttck02 gives 13 and 14.
                comboState2 = ((int)pState) + 2;
                comboState3 = ((int)pState) + 3;

                break;
            case mAnimationStates.SuperAttck02:
                isSuperAttack = true;
                for (int i = 0; i < weaponsColliders.Length; i++)
                {
                    if (weaponsColliders[i] != null)
                    {
                        weaponsColliders[i].enabled = true;
                    }
                }
                comboState2 = ((int)pState) + 2;
                comboState3 = ((int)pState) + 3;
                

                break;
            case mAnimationStates.GotHit:
                isGotHiting = true;
                break;
            case mAnimationStates.Defend:
                isDefend = true;
                break;
            case mAnimationStates.Death:
                isDied = true;
                break;
            case mAnimationStates.WeaponSwitch:
                isWeaponSwith = true;
                break;
            // None of the declared values reach this branch, but an integer cast outside the enum
            // falls back to Idle.
            default:
                isIdle = true;
                pState = mAnimationStates.Idle;
                break;
        }
        //current animation states setting after ended animation fun
        currentState = pState;
        return animationNames[(int)pState];
    }

    /// <summary>
    /// played super attack combo after super atttack 01
    /// </summary>
    /// <returns></returns>
    IEnumerator showComboAttack()
    {
        // Armed combos wait 0.792 seconds between clips and unarmed ones 0.583. An armed combo
        // therefore plays its last clip about 1.58 seconds after starting.
        if (isWeaponExist)
        {
            yield return new WaitForSeconds(0.792f);
            mAnimation.CrossFade(animationNames[comboState2]);
            mSoundManager.PlaySound((int)SoundManager.MSoundsType.COMBO_ATTACK);
            yield return new WaitForSeconds(0.792f);
            mAnimation.CrossFade(animationNames[comboState3]);
            if (currentWeapon == 0)
            {
                mSoundManager.PlaySound((int)SoundManager.MSoundsType.KNIFE);
            }
            else
            {
                mSoundManager.PlaySound((int)SoundManager.MSoundsType.DIGGER);
            }
            // Clearing isSuperAttack lets Update fall back to Idle once the last clip stops.
            isSuperAttack = false;
            
        }
        else
        {
            yield return new WaitForSeconds(0.583f);
            mAnimation.CrossFade(animationNames[comboState2]);
            mSoundManager.PlaySound((int)SoundManager.MSoundsType.SLASH);
            yield return new WaitForSeconds(0.583f);
            mAnimation.CrossFade(animationNames[comboState3]);
            mSoundManager.PlaySound((int)SoundManager.MSoundsType.COMBO_ATTACK);
            isSuperAttack = false;
        }
    }

    /// <summary>
    /// play next extra wepon animation
    /// is boolean true next weapon is loaded
    /// </summary>
    /// <param name="isNextWeapon"></param>
    public void ShowNextWeapon(bool isNextWeapon)
    {
        // Blocks weapon pickups in OnControllerColliderHit until the coroutine clears the flag.
        isWeaponLoaded = true;
        StartCoroutine(ShowNextWeaponLoadAnimation(isNextWeapon));
    }


    /// <summary>
    /// weapon switch animation playing and next weapon set
    /// </summary>
    /// <param name="isNextWeapon"></param>
    /// <returns></returns>
    IEnumerator ShowNextWeaponLoadAnimation(bool isNextWeapon)
    {
        // If WeaponSwitch is refused, for example while walking or running, the swap below still
        // happens after the delay.
        WeaponSwitch();
        yield return new WaitForSeconds(0.5f);
        // Hides every in-hand weapon and shows the hanger copy of each collected one, so
        // extraWeaponsHanger needs at least as many children as extraWeapons.
        for (int i = 0; i < extraWeapons.transform.childCount; i++)
        {
            if (weaponUsed[i])
            {
                extraWeaponsHanger.transform.GetChild(i).gameObject.SetActive(true);
            }
            extraWeapons.transform.GetChild(i).gameObject.SetActive(false);
        }
        if (currentWeapon >= 0)
        {
            // Cycle example with weaponUsed [true,false,true]. From 0, the search skips 1 and
            // lands on 2. From 2, the last index, the player becomes unarmed (-1). From -1, the
            // else branch picks the first collected weapon, 0.
            if (isNextWeapon && currentWeapon >= weaponUsed.Length - 1)
            {
                currentWeapon = -1;
            }
            else if (isNextWeapon)
            {
                // -1 is written for each uncollected slot and overwritten by the first collected
                // one, so a search that finds nothing leaves the player unarmed.
                for (int i = currentWeapon + 1; i < weaponUsed.Length; i++)
                {
                    if (weaponUsed[i])
                    {
                        currentWeapon = i;
                        break;
                    }
                    else
                    {
                        currentWeapon = -1;
                    }
                }
            }
            // For a pickup (not cycling), this finds the weapon just set by
            // OnControllerColliderHit, because its flag was set before the call.
            if (currentWeapon >= 0)
            {
                bool isAnyWeaponUnlocked = false;
                for (int i = currentWeapon; i < weaponUsed.Length; i++)
                {
                    if (weaponUsed[i])
                    {
                        currentWeapon = i;
                        isAnyWeaponUnlocked = true;
                        break;
                    }
                }
                if (isAnyWeaponUnlocked)
                {
                    isWeaponExist = true;
                    extraWeaponsHanger.transform.GetChild(currentWeapon).gameObject.SetActive(false);
                    extraWeapons.transform.GetChild(currentWeapon).gameObject.SetActive(true);
                }
            }
            else
            {
                isWeaponExist = false;
            }
        }
        else
        {
            // When starting unarmed, this picks the lowest collected index, or stays unarmed if
            // nothing has been collected.
            bool isAnyWeaponUnlocked = false;
            for (int i = 0; i < weaponUsed.Length; i++)
            {
                if (weaponUsed[i])
                {
                    currentWeapon = i;
                    isAnyWeaponUnlocked = true;
                    break;
                }
            }
            if (isAnyWeaponUnlocked)
            {
                isWeaponExist = true;
                extraWeaponsHanger.transform.GetChild(currentWeapon).gameObject.SetActive(false);
                extraWeapons.transform.GetChild(currentWeapon).gameObject.SetActive(true);
            }
            else
            {
                isWeaponExist = false;
            }
        }
        // Cleared only after the swap, so pickups during the half-second delay are ignored.
        isWeaponLoaded = false;
    }


    /// <summary>
    /// nevmesh agent
    /// </summary>
    /// <returns></returns>
    IEnumerator DisableNavAgent()
    {
        // The agent runs for two seconds after a prisoner or enemy contact and then turns off
        // again.
        yield return new WaitForSeconds(2f);
        _nav.enabled = false;
    }



    void OnControllerColliderHit(ControllerColliderHit collision)
    {
        if (collision.transform.tag == "Door")
        {
            OpenDoor mOpenDoor = collision.transform.GetComponent<OpenDoor>();
            // Doors flagged to open on contact run their opening animation; others only play a
            // sound.
            if (mOpenDoor.isOpenOnPrisonerCollide)
            {
                mOpenDoor.OpenDoorAnimation(mSoundManager);
            }else
            {
                mSoundManager.PlaySound((int)SoundManager.MSoundsType.CLIP_OPENING);
            }

        }
        else
        {
            if (collision.transform.tag == "Prisoner" || collision.transform.tag == "Enemy")
            {
                // Acts only when the agent is off. The early return skips the remaining tag checks
                // for this contact.
                if (!_nav.isActiveAndEnabled)
                {
                    _nav.enabled = true;
                    StartCoroutine(DisableNavAgent());
                    return;
                }            
            }
            if (collision.transform.tag == "ExtraWeapon" && !isWeaponLoaded)
            {
                mSoundManager.PlaySound((int)SoundManager.MSoundsType.CLIP);
                isWeaponLoaded = true;
                // The pickup object's name must be a decimal index into weaponUsed; int.Parse
                // throws FormatException on any other name.
                currentWeapon = int.Parse(collision.gameObject.name);
                weaponUsed[currentWeapon] = true;
                // The pickup is deactivated rather than destroyed, and the HUD is then told to
                // show its switch button.
                collision.gameObject.SetActive(false);
                ShowNextWeapon(false);
                GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>().showWeaponSwitchButton();
            }
            else if (collision.transform.tag == "Ring" && !isCollideWithRing)
            {
                isCollideWithRing = true;
                collision.gameObject.GetComponent<RingController>().CheckLevelStatus();
            }
            else if (collision.transform.tag == "Ground"){
                isCollideWithRing = false;
            }
        }

    }
}
