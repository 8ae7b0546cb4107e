/*
 * Drives a non-player character's navigation, animation and combat. Awake picks a starting mode
 * from the inspector flags: it patrols when it has two or more waypoints and otherwise plays a
 * pose. Awake also starts a self-restarting attack coroutine. Each gameplay frame, Update chooses
 * between chasing another prisoner that entered its trigger, tracking the player (once within
 * rangeDistance or after a watched cell door opens) and patrolling. Track sets isReached, which
 * the attack coroutine reads before swinging. The swing sets isHitting, and the player takes
 * damage only through OnCollisionEnter while isHitting is true. GotHit lowers health and updates
 * the HUD; on death it stops navigation, counts the kill and may drop a weapon pickup.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI : MonoBehaviour {
	public bool isAlwaysTracking;
	public bool isAlwaysFollowAfterTracking;
    public bool isFatMan;
    public bool hasWeapon;
    public bool isTalking;
    public bool isDanceing;
    public bool isSitting;
    public bool isPointingBack;
    public bool isPointingForward;
    public bool isWeaponReleased;
    /// <summary>
    /// Picture index passed to the HUD, along with this enemy's health and power, whenever it is
    /// hit.
    /// </summary>
    public int cureentPictureID;

    /// <summary>
    /// These values double as child indexes under mWeapons and as indexes into releaseWeapons, so
    /// the order of both must match these numbers.
    /// </summary>
    public enum ReleaseWeapons
    {
        Police_Batton = 0,
        Rench = 1,
        Axe = 2,
        Knife = 3,
        BaseBallBat = 4

    };
    public ReleaseWeapons releaseWeapon;

    public float patrolSpeed = 2f;                          // The nav mesh agent's speed when patrolling.
    public float atTargetWaitTime = 3f;                     // How long enemy should wait at target spot while patrolling.
    public float rangeDistance = 3f;                        // The distance where enemy Chase is enable 1f here chase only when player enter in enemy Space
    public Transform[] patrolWayPoints;                     // All the waypoints where the enemy patrols.
    public GameObject player;
    public float hitDelayTime = 2.0f;                       // delay time of hitting to player
    public int currentHealth = 100;
    public int currentHittingPower = 10;

    private NavMeshAgent nav;                               // Reference to the nav mesh agent.
    private Animation ani;                                  // Reference to the animation of the enemy.
    private float chaseTimer;                               // A timer for the chaseWaitTime.
    private float waitAtTargetTimer;                        // A timer for the atTargetWaitTime.
    private int wayPointIndex;                              // A counter for the way point array.
    public bool isPatrolling = false;
    public bool isStartTracking = false;
    public bool isDied = false;
    public bool isGotHit = false;
    public bool isReached = false;
    public bool isHitting = false;                          // Hitting player when enemy reach at players position or player hit's enemy
    public Transform cellDoor;
    public GameObject bloodParticle;
    public GameObject mWeapons;
    public GameObject[] releaseWeapons;
    public GameObject mapArrow;

    /// <summary>
    /// Built once in Awake with a randomized length and reused by both attack coroutines for every
    /// wait.
    /// </summary>
    private WaitForSeconds attackingDelayTime;              // Hitting delay time to player
    private PlayerController mPlayerController;
    private OpenDoor openDoor;
    /// <summary>
    /// Set by OnTriggerEnter when a prisoner enters; while true, Update chases mOtherPrisoner
    /// instead of the player or the patrol route.
    /// </summary>
    private bool isOtherPrisonerInRange = false;
    private GameObject mOtherPrisoner;
    /// <summary>
    /// Starting health, captured in Awake so the HUD can show current health against full health.
    /// </summary>
    private int totalHealth;
    private HUD mHUD;
    private SoundManager mSoundManager;
    
    // Use this for initialization
    void Awake () {

        //Get all Required Components
        nav = GetComponent<NavMeshAgent>();
        ani = GetComponent<Animation>();
        mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        totalHealth = currentHealth;
        // diable navigation.
        nav.enabled = false;

        // If there are any patrol waypoints...
        if (patrolWayPoints.Length > 1)
        {
            // Only a route of two or more waypoints starts patrolling; with fewer, the agent stays
            // disabled and a pose animation plays instead.
            nav.enabled = true;
            nav.stoppingDistance = 0f;
            isPatrolling = true;
            InitAgent();
        }
        else if (isTalking)
        {
            ani.CrossFade("Talking");
        }
        else if (isDanceing)
        {
            ani.CrossFade("hip_hop_dancing");
        }
        else if (isSitting)
        {
            ani.CrossFade("sitting");
        }
        else if (isPointingBack)
        {
            ani.CrossFade("pointing_back");
        }
        else if (isPointingForward)
        {
            ani.CrossFade("pointing_forward");
        }
        else
        {
            ani.CrossFade("Idle");
        }

        // Random.Range on floats gives a delay from hitDelayTime up to 1.5 times it, e.g. 2 gives
        // between 2 and 3 seconds, fixed for this enemy's lifetime.
        attackingDelayTime = new WaitForSeconds(Random.Range(hitDelayTime, hitDelayTime*1.5f));
        

        // The weapon child matching releaseWeapon is shown. Armed enemies hit for 20 and stop 1.2
        // units from the target, unarmed ones hit for 10 at 1 unit, and each starts the matching
        // attack loop.
        if (hasWeapon)
        {
            mWeapons.transform.GetChild((int)releaseWeapon).gameObject.SetActive(true);
            currentHittingPower = 20;
            nav.stoppingDistance = 1.2f;
            StartCoroutine(HittingToPlayerWithWeapon());
        }
        else
        {
            nav.stoppingDistance = 1f;
            currentHittingPower = 10;
            StartCoroutine(HittingToPlayerWithoutWeapon());
        }

        // If the player is not found here, Update keeps retrying the lookup each frame.
        if (player == null)
        {
            player = GameObject.Find("Player");
            if (player != null) {
                mPlayerController = player.transform.GetComponent<PlayerController>();
            }
        }

        // A rangeDistance of zero or less marks an enemy that starts chasing only once cellDoor
        // opens; Update polls that door, so cellDoor must be assigned in this case.
        if (rangeDistance <= 0f)
        {
            openDoor = cellDoor.GetComponent<OpenDoor>();
        }

        mHUD = GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>();

        // Enables the agent for enemies without a patrol route so Track can steer them from the
        // first frame.
        if (isAlwaysTracking)
        {
            nav.enabled = true;
        }
    }

    // Update is called once per frame
    void Update () {

        // Update does nothing outside gameplay; the attack coroutines check the same state before
        // swinging.
        if (GameConstants.currentGameState != GameConstants.GameState.GamePlay)
        {
            return;
        }

        // Until a PlayerController is found, each frame only retries the lookup, because the
        // tracking code below reads player.
        if (mPlayerController == null)
        {
            player = GameObject.Find("Player");
            if (player != null)
            {
                mPlayerController = player.transform.GetComponent<PlayerController>();
            }
            return;
        }

        if (isDied)
        {
            return;
        }

        // Chasing another prisoner takes priority over both the player and the patrol for as long
        // as that object exists.
        if (isOtherPrisonerInRange)
        {
            // A destroyed Unity object compares equal to null, so once the prisoner is gone the
            // enemy drops back to patrolling.
            if (mOtherPrisoner != null)
            {
                nav.destination = mOtherPrisoner.transform.position;
                transform.LookAt(mOtherPrisoner.transform);

                if (nav.remainingDistance > nav.stoppingDistance)
                {
                    // Switches to running only from Idle, so the run animation and voice line are
                    // not restarted every frame.
                    if (ani.IsPlaying("Idle"))
                    {
                        WalkOrRun(true);
                        mSoundManager.PlayVoiceOverSound(1);
                    }
                }
                return;
            }
            else
            {
                isOtherPrisonerInRange = false;
                isPatrolling = true;
            }
        }


        //if cell door is opened then enter level one of conntinue the track of player otherwise still patrolling
        if ((openDoor != null) && openDoor.isDoorOpened)
        {
            // Once the watched door opens, the enemy tracks the player permanently; clearing
            // openDoor makes this block run only once.
            isAlwaysTracking = true;
			isPatrolling = false;
            WalkOrRun(true);
            openDoor = null;
            if (hasWeapon)
            {
                nav.stoppingDistance = 1.2f;
            }
            else
            {
                nav.stoppingDistance = 1f;
            }
        } 

        // 1) When enemy is not dead 
		if (!isDied && !isAlwaysTracking && !isStartTracking && Vector3.Distance(player.transform.position, transform.position) < rangeDistance)
		{
			// Entering range starts a chase that Track may later end; with
			// isAlwaysFollowAfterTracking set, the chase becomes permanent instead.
			isPatrolling = false;
			isStartTracking = true;
            isReached = false;
            if (isAlwaysFollowAfterTracking)
            {
                isAlwaysTracking = true;
            }
            if (hasWeapon)
            {
                nav.stoppingDistance = 1.2f;
            }
            else
            {
                nav.stoppingDistance = 1f;
            }
            WalkOrRun(true);
            mSoundManager.PlayVoiceOverSound(1);
		}
		if (!isDied)
		{
            if (isStartTracking || isAlwaysTracking)    // Keep Tracking to player continuously untill player not died
            {
                Track();
            }

		}

		// 2) Follow the patrolling waypoints if i am alive
        if (!isDied && isPatrolling)
        {
            Patrol();
        }
	}

    /// <summary>
    /// Steers toward the player each frame. Unless tracking is permanent, moving beyond 1.5 times
    /// rangeDistance ends the chase and resumes patrol. For example, a range of 3 starts a chase
    /// under 3 units and gives up only beyond 4.5, so between those distances an ongoing chase
    /// continues.
    /// </summary>
    void Track()
    {
        nav.destination = player.transform.position;
        transform.LookAt(player.transform);

        if (!isAlwaysTracking && Vector3.Distance(player.transform.position, transform.position) > (rangeDistance * 1.5f))
        {
            isStartTracking = false;
            isReached = false;
            isPatrolling = true;
            nav.stoppingDistance = 0f;
            InitAgent();
            return;
        }

        // isReached becomes true within stoppingDistance; the attack coroutine swings only while
        // it is true.
        if (nav.remainingDistance > nav.stoppingDistance)
        {
            if (ani.IsPlaying("Idle"))
            {
                WalkOrRun(true);
                mSoundManager.PlayVoiceOverSound(1);
            }
            isReached = false;
        }
        else
        {
            isReached = true;
            if (!ani.IsPlaying("Idle"))
            {
                ani.CrossFade("Idle");
            }
        }
    }
    /// <summary>
    /// Walks to the current waypoint. On arrival it idles until the accumulated wait exceeds
    /// atTargetWaitTime, then advances the index cyclically and sets the next destination.
    /// </summary>
    void Patrol()
    {
        if (nav.remainingDistance > nav.stoppingDistance)
        {
            if (ani.IsPlaying("Idle"))
            {
                WalkOrRun(false);
            }
        }
        else
        {
            if (!ani.IsPlaying("Idle"))
            {
                ani.CrossFade("Idle");
            }

            waitAtTargetTimer += Time.deltaTime;
            // An enemy without waypoints stays where it stopped.
            if (waitAtTargetTimer <= atTargetWaitTime || patrolWayPoints.Length == 0)
            {
                return;
            }

            waitAtTargetTimer = 0f;
            // Wraps to the first waypoint after the last, e.g. with three waypoints, index 2
            // becomes 3 % 3 = 0.
            wayPointIndex = ++wayPointIndex % patrolWayPoints.Length;
            SetNextTarget();
        }
    }

    /// <summary>
    /// Called when patrolling starts in Awake and when Track gives up a chase; it resumes the
    /// waypoint at the current index, and WalkOrRun(false) then sets the walking speed.
    /// </summary>
    void InitAgent ()
    {
        nav.speed = patrolSpeed;

        SetNextTarget();
        WalkOrRun(false);
    }
    /// <summary>
    /// Reads wayPointIndex without changing it, so a resumed patrol heads back to the waypoint it
    /// was on.
    /// </summary>
    void SetNextTarget()
    {
        if (patrolWayPoints.Length > 0)
        {
            nav.destination = patrolWayPoints[wayPointIndex].position;
        }
    }

    /// <summary>
    /// Also enables the agent, so starting any movement turns navigation on. Running speed is 2, or
    /// 1.25 with a jogging clip for isFatMan; walking speed is 1.25, or 0.75. patrolSpeed is
    /// overwritten with the chosen value.
    /// </summary>
    void WalkOrRun(bool isRun)
    {
        nav.enabled = true;
        if (isRun)
        {
            if (isFatMan)
            {
                patrolSpeed = 1.25f;
                ani.CrossFade("Jogging");
            }
            else
            {
                patrolSpeed = 2f;
                ani.CrossFade("running");
            }
        }
        else
        {
            if (isFatMan)
            {
                patrolSpeed = 0.75f;
            }
            else
            {
                patrolSpeed = 1.25f;
            }
            ani.CrossFade("Walk");
        }
        nav.speed = patrolSpeed;
    }

    /// <summary>
    /// Damages the player only during the window in which an attack coroutine has set isHitting, so
    /// merely touching the player does no harm.
    /// </summary>
    void OnCollisionEnter(Collision collision)  //if any collider has other then CharacterController 
    {
        if (collision.transform.tag == "Door")
        {
            OpenDoor dr = collision.transform.GetComponent<OpenDoor>();
            // A closed door is opened by the enemy and flagged as opened by someone other than the
            // player; bumping an already open door plays the locked-door sound.
            if (!dr.isDoorOpened)
            {
                dr.isOtherThenPlayer = true;
                dr.OpenDoorAnimation(mSoundManager);
            }
            else
            {
                mSoundManager.PlaySound((int)SOUND_TYPE.LOCKED_DOOR);
            }
        }
        else if (collision.transform.tag == "Weapon")
        {
            // Contact with a weapon object hands this enemy's transform to that weapon's attack.
            collision.transform.GetComponent<PlayerWeapon>().WeaponAttack(transform);
        }
        else if (collision.transform.tag == "Player")
        {
            if (!isDied)
            {
                if (isHitting)
                {
                    collision.transform.GetComponent<PlayerController>().GotHit(currentHittingPower);
                }
            }
        }
    }

	/// <summary>
	/// Only the first prisoner to enter is followed; others are ignored until that one is gone or
	/// GotHit clears the flag.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
        if (!isOtherPrisonerInRange && other.tag == "Prisoner")
        {
            isOtherPrisonerInRange = true;
            mOtherPrisoner = other.gameObject;
            WalkOrRun(true);
        }
    }

	public void GotHit (int healthReduce,bool pIsLegHit)
	{
		if (isDied)
		{
			return;
		}

        mSoundManager.PlayVoiceOverSound(0);
		ani.CrossFade("Player_GotHit");
        Instantiate(bloodParticle, new Vector3(transform.localPosition.x, transform.localPosition.y + 1.25f, transform.localPosition.z), Quaternion.identity);

        // Health may go negative; any value at or below zero counts as death.
        currentHealth = currentHealth - healthReduce;

        // Being hit breaks off a prisoner chase, so Update returns to tracking or patrol.
        isOtherPrisonerInRange = false;

        mHUD.showEnemyProfileStatus(currentHealth, totalHealth, currentHittingPower, cureentPictureID);
        
        if (currentHealth <= 0)
		{
			isDied = true;
            // Counts a kill only while the level's required kill total is still above the combined
            // count. For example, with 5 required and 3 police plus 2 prisoners already killed,
            // nothing more is added. The object's name decides which counter rises.
            if (GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] - (GameConstants.EnemyPoliceDiedCounter + GameConstants.EnemyPrisonerDiedCounter) > 0)
            {
                if (transform.name.Contains("Police"))
                {
                    GameConstants.EnemyPoliceDiedCounter += 1;
                }
                else
                {
                    GameConstants.EnemyPrisonerDiedCounter += 1;
                }
            }
            // The collider is disabled at once; DisableNavigation finishes the shutdown after the
            // death animation has started.
            nav.Stop();
            GetComponent<BoxCollider>().enabled = false;
            showDeathAnimation(pIsLegHit);
            // Hides the held weapon and spawns the matching pickup 1.25 units above the body.
            if (isWeaponReleased)
            {
                int weaponIndex = (int)releaseWeapon;
                mWeapons.transform.GetChild(weaponIndex).gameObject.SetActive(false);
                Object weapon = Instantiate(releaseWeapons[weaponIndex], new Vector3(transform.localPosition.x, transform.localPosition.y + 1.25f, transform.localPosition.z), Quaternion.identity);
                ResetReleasedWeaponName(weapon);
            }
            
            mHUD.enemyProfile.SetActive(false);
		}
	}

    /// <summary>
    /// Renames the spawned object to the first digit from 0 to 9 found in its name, checked in
    /// ascending order, e.g. a name containing 4 and 7 becomes "4". A name with no digit is left
    /// unchanged.
    /// </summary>
    void ResetReleasedWeaponName(Object pWeapon)
    {
        for (int ctr = 0; ctr < 10; ++ctr)
        {
            if (pWeapon.name.Contains(ctr + string.Empty))
            {
                pWeapon.name = ctr + string.Empty;
                break;
            }
        }
    }

    void showDeathAnimation(bool pIsLegHit)
    {
        if (pIsLegHit)
        {
            ani.CrossFade("Death_2");
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so 0 to 999 modulo 4 picks one of the
            // four clips with equal chance.
            switch (Random.Range(0, 1000) % 4)
            {
                case 0:
                    ani.CrossFade("Death_3");
                    break;
                case 1:
                    ani.CrossFade("Death_4");
                    break;
                case 2:
                    ani.CrossFade("Death_5");
                    break;
                case 3:
                    ani.CrossFade("Indy_Death");
                    break;
            }
        }

        mSoundManager.PlaySound((int)SOUND_TYPE.DEAD);
        StartCoroutine(DisableNavigation());
    }

    /// <summary>
    /// Waits 1.2 seconds, then makes the body kinematic without gravity, turns off its collider and
    /// agent, and hides its map arrow.
    /// </summary>
    IEnumerator DisableNavigation()
    {
        yield return new WaitForSeconds(1.2f);

        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<BoxCollider>().enabled = false;

        nav.enabled = false;

        mapArrow.SetActive(false);
    }

    /// <summary>
    /// Each cycle waits the fixed delay and closes the previous hit window. If the enemy has
    /// reached the player, it opens a new window with a random attack clip, then restarts itself.
    /// Once the player is dead, the enemy returns to patrol and this loop is not restarted.
    /// </summary>
    IEnumerator HittingToPlayerWithWeapon()
    {
        yield return attackingDelayTime;
        isHitting = false;

        if (mPlayerController != null && mPlayerController.isDied)
        {
            isStartTracking = false;
            isReached = false;
            isPatrolling = true;
            isHitting = false;
        }
        else
        {
            if (isReached && !isDied && !isGotHit && GameConstants.currentGameState == GameConstants.GameState.GamePlay)
            {
                isHitting = true;
                // 0 to 9999 modulo 3 picks one of three attacks: two weapon swings, with a baton
                // sound or a generic weapon sound, or a kick.
                switch (Random.Range(0, 10000) % 3)
                {
                    case 0:
                        ani.CrossFade("Armed_Attack_A");
                        if (releaseWeapon == ReleaseWeapons.Police_Batton)
                        {
                            mSoundManager.PlaySound((int)SOUND_TYPE.ENEMY_BATON_HITTING);
                        }
                        else
                        {
                            mSoundManager.PlaySound((int)SOUND_TYPE.ENEMY_WEAPON_HITTING);
                        }
                        break;
                    case 1:
                        ani.CrossFade("Armed_Attack_B");
                        if (releaseWeapon == ReleaseWeapons.Police_Batton)
                        {
                            mSoundManager.PlaySound((int)SOUND_TYPE.ENEMY_BATON_HITTING);
                        }
                        else
                        {
                            mSoundManager.PlaySound((int)SOUND_TYPE.ENEMY_WEAPON_HITTING);
                        }
                        break;
                    case 2:
                        ani.CrossFade("Armed_Attack_C");
                        mSoundManager.PlaySound((int)SOUND_TYPE.ENEMY_KICK);
                        break;
                }
            }
           StartCoroutine(HittingToPlayerWithWeapon());
        }
    }

    /// <summary>
    /// Same loop as the armed version, choosing between two punches and a kick.
    /// </summary>
    IEnumerator HittingToPlayerWithoutWeapon()
    {
        yield return attackingDelayTime;
        isHitting = false;

        if (mPlayerController != null && mPlayerController.isDied)
        {
            isStartTracking = false;
            isReached = false;
            isPatrolling = true;
            isHitting = false;
        }
        else
        {
            if (isReached && !isDied && !isGotHit && GameConstants.currentGameState == GameConstants.GameState.GamePlay)
            {
                isHitting = true;
                switch (Random.Range(0, 10000) % 3)
                {
                    case 0:
                        ani.CrossFade("Unarmed_Attack_A");
                        mSoundManager.PlaySound((int)SOUND_TYPE.ENEMY_PUNCHING);
                        break;
                    case 1:
                        ani.CrossFade("Unarmed_Attack_B");
                        mSoundManager.PlaySound((int)SOUND_TYPE.ENEMY_KICK);
                        break;
                    case 2:
                        ani.CrossFade("Unarmed_Attack_C");
                        mSoundManager.PlaySound((int)SOUND_TYPE.ENEMY_PUNCHING);
                        break;
                }
            }
            StartCoroutine(HittingToPlayerWithoutWeapon());
        }
    }
    /// <summary>
    /// Logs whether each movement and attack clip is currently playing.
    /// </summary>
    void showCurrentAnimationName()
    {
        Debug.Log("Walk:" + ani.IsPlaying("Walk"));
        Debug.Log("Running:" + ani.IsPlaying("running"));
        Debug.Log("Idle:" + ani.IsPlaying("Idle"));
        Debug.Log("Armed_Attack_A:" + ani.IsPlaying("Armed_Attack_A"));
        Debug.Log("Armed_Attack_B:" + ani.IsPlaying("Armed_Attack_B"));
        Debug.Log("Armed_Attack_C:" + ani.IsPlaying("Armed_Attack_C"));
        Debug.Log("Unarmed_Attack_A:" + ani.IsPlaying("Unarmed_Attack_A"));
        Debug.Log("Unarmed_Attack_B:" + ani.IsPlaying("Unarmed_Attack_B"));
        Debug.Log("Unarmed_Attack_C:" + ani.IsPlaying("Unarmed_Attack_C"));
    }
}
