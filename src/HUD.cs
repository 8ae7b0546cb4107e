using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Gameplay overlay. Child 0 holds the in-play controls and counters. Child 1 holds the popup
/// menus, which are picked by GP_Menus value.
/// </summary>
public class HUD : MonoBehaviour
{
    /// <summary>
    /// Each value is cast to int and used as a child index under child 1, so this order must match
    /// the sibling order of those menus.
    /// </summary>
    public enum GP_Menus //Gameplay Menus
    {
        LevelCompleted, LevelFaided, LevelPaused, LevelObjective, RateUs, GamePlayHUD
    }

    public GameObject mapCam; //assing the map camera to this component from the unity inspector

    public SimpleJoystick joystick; //assing the joystick to this component from the unity inspector

    // Activable ui buttons for the player 
    public Button superPowerBtn;
    public Button nextLevelBtn;
    public Button showCamBtn;
    public Button weaponSwitchBtn;

    public Text objectiveTxt; // to display the specific objective
    public Text killCounter; // to display the kill counter on the HUD
    public Text releaseCounter; // to display release counter on the HUD

    public GameObject enemyProfile; // to display the enemy status, 1. Pic, 2. health, 3. Hit Power
    public GameObject playerProfile; // to display the player status, 1. Pic, 2. health, 3. Hit Power
    public Sprite[] playerProfilePics; // to display the player custom pic 
    public Sprite[] enemyProfileProfilePics; // to display the enemy custom pic
    public GameObject externalArea; // to hide the external checkiopoints from the map, we will have two same maps

    private Slider playerHealthBar, playerPowerStatusBar; // to display player health
    /// <summary>
    /// Starts at 10, already past the 5-second limit, so the enemy profile stays hidden until
    /// showEnemyProfileStatus resets it to 0.
    /// </summary>
    private float enemyProfileVisiblityCounter = 10; // to hide the enemy status after five sec

    private bool isMapCamVisible = true;

    private PlayerController mPlayerController; //to trigger the specific data from the user
    private EnemyAI mEnemyController;
    public GP_Menus currentMeue = GP_Menus.GamePlayHUD; // Active HUD, pause, failed, completed

    private SoundManager mSoundManager;

    private bool isLevelFailed;
    private bool isLevelCompleted;

    public Sprite[] killingCounters; // kill counter background for each episode
    public Sprite[] mapCamBtnSprites; // map camera button states, 0. visible, 1. hidden

    void Start()
    {
        // Time.timeScale is global and survives scene loads, so it is set back to normal speed
        // here.
        Time.timeScale = 1;
        //HUD in the gameplay
        currentMeue = GP_Menus.LevelObjective;

        mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();

        enemyProfileVisiblityCounter = 10;
        externalArea.SetActive(true);
        enemyProfile.SetActive(false);

        // Counts are indexed [episode, level]. A required count of zero or less hides that
        // counter's panel for the level.
        if (GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] <= 0)
        {
            killCounter.transform.parent.gameObject.SetActive(false); // when there is no kill counter used in the current game play
        }
        if (GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] <= 0)
        {
            releaseCounter.transform.parent.gameObject.SetActive(false);// when there is no release counter used in the current game play
        }
        // Needs a sprite for every episode index.
        killCounter.transform.parent.GetComponent<Image>().sprite = killingCounters[GameConstants.currentexpisode];

        LevelObjective();
        isLevelFailed = false;
        isLevelCompleted = false;
        weaponSwitchBtn.gameObject.SetActive(false);
    }

    // update function to do update HUD status
    private void Update()
    {
        // GetKey is true on every frame the key is held, and it quits the application straight
        // from gameplay.
        if (Input.GetKey(KeyCode.Escape))
        {
            Debug.Log("Exit Game");
            Application.Quit();
        }
        // The player is looked up by the name "Player" each frame until found. The bars are set up
        // only in setPlayerStatus, so the refresh below must not run before that. Remaining kills
        // are the required count minus both death counters, e.g. 10 required with 3 police and 4
        // prisoners dead shows 3.
        if (mPlayerController == null)// let the player loaded
        {
            GameObject lPlayer = GameObject.Find("Player");
            if (lPlayer != null)
            {
                mPlayerController = lPlayer.GetComponent<PlayerController>();
                setPlayerStatus();
            }
        }
        else
        {
            // update player health status
            playerHealthBar.value = mPlayerController.currentHealth;
            // show prisoner release counter if there 
                releaseCounter.text = (GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] - GameConstants.PrisonerSuccessfullyEscaped) + string.Empty;
            // show kill counter if there 
            killCounter.text = (GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] - (GameConstants.EnemyPoliceDiedCounter + GameConstants.EnemyPrisonerDiedCounter)) + string.Empty;

            // Hidden once 5 seconds of scaled time have passed since the last
            // showEnemyProfileStatus call.
            if (enemyProfileVisiblityCounter >= GameConstants.EnemyUIVisiblityCounterRange)//HideEnemyStatus
                enemyProfile.SetActive(false);

            // Time.deltaTime is scaled, so at the 0.5 level-end speed the profile takes twice as
            // long to hide.
            enemyProfileVisiblityCounter = enemyProfileVisiblityCounter + Time.deltaTime;

            // there is two types of entertainment HUD menus 1. Animation part, 2. Static part
            //Static part of the menus

            //show level faided menu, when player dies
            if (GameConstants.currentGameState == GameConstants.GameState.LevelFailed && !transform.GetChild(1).GetChild((int)GP_Menus.LevelFaided).gameObject.activeSelf && !isLevelFailed)
            {
                // Set before the call so later frames skip this branch during the delay before the
                // failed menu (menu child 1) becomes active.
                isLevelFailed = true;
                LevelFailed();
            } // check the player if he completed the level
            else if (GameConstants.currentGameState == GameConstants.GameState.LevelCompleted && !transform.GetChild(1).GetChild((int)GP_Menus.LevelCompleted).gameObject.activeSelf && !isLevelCompleted)
            {
                // Same guard for the completed menu (menu child 0), which also appears only after
                // that delay.
                isLevelCompleted = true;
                LevelComplete();
            }
            else if (GameConstants.currentGameState == GameConstants.GameState.LevelObjective && !transform.GetChild(1).GetChild((int)GP_Menus.LevelObjective).gameObject.activeSelf)
            {
                // Reopens the objective popup whenever the state says objective but menu child 3
                // is inactive. LevelObjective activates it, so this fires once per entry.
                LevelObjective();
            }
        }



    }

    // this function will set the player status in the HUD
    private void setPlayerStatus()
    {
        // Profile children: 0 picture, 1 health slider, 2 power slider.
        playerProfile.transform.GetChild(0).GetComponent<Image>().sprite = playerProfilePics[0];
        playerHealthBar = playerProfile.transform.GetChild(1).GetComponent<Slider>(); //player health
        playerPowerStatusBar = playerProfile.transform.GetChild(2).GetComponent<Slider>();
        // The full bar equals the player's health at the moment they are found, and later values
        // are shown against that maximum.
        playerHealthBar.maxValue = mPlayerController.currentHealth;
        playerHealthBar.value = mPlayerController.currentHealth;
        // The 0–5 range matches the roughly five-second refill in ResetSuperPowerOption.
        playerPowerStatusBar.maxValue = GameConstants.SuperPowerRefileTime;
        playerPowerStatusBar.value = GameConstants.SuperPowerRefileTime;
    }

    //this function to enable/disable the weapon switch button.
    public void showWeaponSwitchButton()
    {
        weaponSwitchBtn.gameObject.SetActive(true);
    }

    // this is a old approch that we were using in some game plays to assing the player controller
    public void setPlayerController(Transform pPlayer)
    {
        // Setting the controller here also stops Update searching, since it searches only while
        // the field is null.
        mPlayerController = pPlayer.GetComponent<PlayerController>();
        setPlayerStatus();
    }

    // jump
    public void PlayerJump()
    {
        // This and the player actions below need the player to have been found first. The
        // controller field is null until then.
        mPlayerController.Jumping();
    }

    // dying
    public void PlayerDying()
    {
        mPlayerController.Died();
    }

    //attack
    public void PlayerAttack()
    {
        if (mPlayerController.isWeaponExist)
        {
            mPlayerController.AttackWithArmed();
        }
        else
        {
            mPlayerController.Attack();
        }
    }

    //combo attack
    public void PlayerComboAttack()
    {
        // Disabled before the attack so it cannot be retriggered until ResetSuperPowerOption
        // refills the bar and re-enables it.
        superPowerBtn.interactable = false;

        if (mPlayerController.isWeaponExist)
        {
            mPlayerController.SuperAttack02();
        }
        else
        {
            mPlayerController.SuperAttack01();
        }
        StartCoroutine(ResetSuperPowerOption());
    }

    //swich weapon
    public void PlayerSwitchWeapon()
    {
        mPlayerController.ShowNextWeapon(true);
    }

    //Taking hit
    public void PlayerGotHit()
    {
        // Fixed 10 damage per call.
        mPlayerController.GotHit(10);
    }

    //Defend
    public void Defend()
    {
        mPlayerController.Defend();
    }

    //DefendReleased
    public void DefendReleased()
    {
        mPlayerController.DefendReleased();
    }

    //resarting the game or mission if required
    public void Restart()
    {
        // Loads the scene at build index 0, not the current level.
        SceneManager.LoadScene(0);
    }

    //hiding and showing the map camera which is used in the assasin and main escape game play to track the other enemies and internal registry checkpoints.
    public void changeMapCameraStatus()
    {
        mSoundManager.PlaySound(0); //play click sound
        isMapCamVisible = !isMapCamVisible;
        if (isMapCamVisible)
        {
            // Sprite 0 means the map is visible, sprite 1 means it is hidden.
            showCamBtn.transform.GetComponent<Image>().sprite = mapCamBtnSprites[0];
        }
        else
        {
            showCamBtn.transform.GetComponent<Image>().sprite = mapCamBtnSprites[1];
        }
        mapCam.SetActive(isMapCamVisible);
    }

    //this approch is used in the assasin game to put into register to trigger the hide map cam from HUD.
    private IEnumerator HideMapCamFromHUD()
    {
        // WaitForSeconds uses scaled time.
        yield return new WaitForSeconds(4);
        mapCam.SetActive(false);
        // after the finishing of the map camera time, we will activate the Show camera button to see the map again if required
        showCamBtn.gameObject.SetActive(true);
    }

    private IEnumerator ResetSuperPowerOption()
    {
        playerPowerStatusBar.value = 0;
        // Adds 0.1 every 0.1 seconds, about 50 steps or five seconds at normal speed. Float steps
        // can drift, so the value is set to exactly 5 afterwards.
        for (float i = 0.1f; i < GameConstants.SuperPowerRefileTime; i = i + 0.1f)
        {
            playerPowerStatusBar.value = i;
            yield return new WaitForSeconds(0.1f);
        }
        playerPowerStatusBar.value = GameConstants.SuperPowerRefileTime;
        superPowerBtn.interactable = true;
    }

    //to show the enemy current status like health, hitting power, in the top left of the HUD screen.
    public void showEnemyProfileStatus(int pCurrentHealth, int pTotalHealth, int pHittingPower, int pPictureID)
    {
        // Update hides the profile again 5 seconds after this.
        enemyProfileVisiblityCounter = 0; //start the visiblity counter until 5 sec
        //update the enemy status in the registry
        enemyProfile.transform.GetChild(0).GetComponent<Image>().sprite = enemyProfileProfilePics[pPictureID];
        enemyProfile.transform.GetChild(1).GetComponent<Slider>().maxValue = pTotalHealth;
        enemyProfile.transform.GetChild(1).GetComponent<Slider>().value = pCurrentHealth;
        // Hitting power is shown on a fixed 0–50 scale. The slider clamps larger values.
        enemyProfile.transform.GetChild(2).GetComponent<Slider>().maxValue = GameConstants.MaximumEnemyHittingPower;
        enemyProfile.transform.GetChild(2).GetComponent<Slider>().value = pHittingPower;
        enemyProfile.SetActive(true);
    }

    //in the Level Completed and Failed HUD these function will be used to active after the animation of HUD end here
    // this function reset the current levels, if required
    public void RestartLevel()
    {
        // The Loading scene loads GameConstants.currentScene, which is left unchanged, so the same
        // scene loads again.
        SceneManager.LoadSceneAsync(GameConstants.LOADING_SCREEN);
    }

    //in the Level Completed and Failed HUD these function will be used to active after the animation of HUD end here
    // this function move user to the next level, if required
    public void NextLevel()
    {
        GameConstants.isLevelSelection = true; // bool to show that we have passed the level successfully so we can unluck the level button for use
        // There is no upper check here. LevelComplete disables the next button after the last
        // level.
        GameConstants.currentLevel++;
        SceneManager.LoadSceneAsync(GameConstants.LOADING_SCREEN); // load the loading scene
    }

    //in the Level Completed and Failed HUD these function will be used to active after the animation of HUD end here
    // this function move player to the Level Selection
    public void LevelSelection()
    {
        // Read by MainMenu.Start to open the level panel directly instead of the main panel.
        GameConstants.isLevelSelection = true; // move the player to the level selection scene
        GameConstants.currentScene = GameConstants.MAIN_SCREEN; // load the main menu scene
        SceneManager.LoadSceneAsync(GameConstants.LOADING_SCREEN); // load the loading scene
    }

    //in the Level Completed and Failed HUD these function will be used to active after the animation of HUD end here
    public void Home()
    {
        GameConstants.currentScene = GameConstants.MAIN_SCREEN; // load the main menu scene
        SceneManager.LoadSceneAsync(GameConstants.LOADING_SCREEN); // load the loading scene
    }

    // active the HUD after the user press the pause button on the gameplay HUD
    public void ResumeLevel()
    {
        mSoundManager.PlaySound(0); //play click sound
        mSoundManager.PlayMusic(1); //play in game music
        transform.GetChild(1).gameObject.SetActive(false); // deactivate the current active menu which is Level Paused
        // Uses currentMeue before it is changed below, so this must stay ahead of that assignment.
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(false); // deactivate the current active menu which is Level Completed
        GameConstants.currentGameState = GameConstants.GameState.GamePlay; // update the current game status, this can be usefull in many different ways
        currentMeue = GP_Menus.GamePlayHUD; // set the current visible menu which is Gameplay HUD
        transform.GetChild(0).gameObject.SetActive(true);// the counters and other buttuns comes up to make player entertained while he is playing      
        mapCam.gameObject.SetActive(true);

    }

    // This button is on the gameplay Hud which can be used in case of to pause the game play anytime
    public void PauseLevel()
    {
        mSoundManager.PlaySound(0); //play click sound
        mSoundManager.PlayMusic(4); //play in game pause music
        transform.GetChild(0).gameObject.SetActive(false); // deactivate the current active menu which is Gameplay HUD
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelPaused; // update the current game status, this can be usefull in many different ways
        currentMeue = GP_Menus.LevelPaused; // set the new active menu which is Level Paused
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
    }

    // this function called to show the level completed popup applying a long animation on it
    public void LevelComplete()
    {
        // Half speed gives a slow-motion finish until showLevelEndDelay restores it.
        Time.timeScale = 0.5f;
        // Levels run 0 to 14 per episode, so finishing level 14 leaves no next level.
        if (GameConstants.currentLevel + 1 >= GameConstants.Total_Levels_In_Game)//when levels ended
        {
            nextLevelBtn.interactable = false;
        }
        else // if more levels are not played
        {
            // Max keeps saved progress from going backwards when replaying an earlier level. Saved
            // 6 and finishing level 2 keeps 6; finishing level 6 saves 7.
            GameConstants.unlockedLevel = Mathf.Max(PlayerPrefs.GetInt("unlockedLevel_ep" + GameConstants.currentexpisode, 0), GameConstants.currentLevel + 1);//unlock next level in registry
            PlayerPrefs.SetInt("unlockedLevel_ep" + GameConstants.currentexpisode, GameConstants.unlockedLevel);//unlock next level in the device memory
            // Writes now so the unlock survives a forced close.
            PlayerPrefs.Save();
        }
        transform.GetChild(0).gameObject.SetActive(false); // deactivate the current active menu which is Gameplay HUD
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelCompleted; // update the current game status, this can be usefull in many different ways
        currentMeue = GP_Menus.LevelCompleted; // set the new active menu which is Level Completed
        // setting level compltete page after small delay
        StartCoroutine(showLevelEndDelay());
    }

    // this function called to show the level faided popup applying a long animation on
    public void LevelFailed()
    {
        Time.timeScale = 0.5f;
        transform.GetChild(0).gameObject.SetActive(false); // deactivate the current active menu which is Gameplay HUD
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelFailed; // update the current game status, this can be usefull in many different ways
        currentMeue = GP_Menus.LevelFaided; // set the new active menu which is Level Failed
        // setting level compltete page after small delay
        StartCoroutine(showLevelEndDelay());
    }

    // this function called to show the level objective popup, and the game will be upaused untill the user click game start or play
    public void LevelObjective()
    {
        mSoundManager.PlayMusic(4); //play in game music
        // Releases the joystick so movement input does not stay held while the popup covers it.
        joystick.OnPointerUp(null);
        transform.GetChild(0).gameObject.SetActive(false); // deactivate the current active menu which is Gameplay HUD
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelObjective; // update the current game status, this can be usefull in many different ways
        currentMeue = GP_Menus.LevelObjective; // set the new active menu which is Level Objective
        // set each level': game play objective
        objectiveTxt.text = GameConstants.objectiveTexts[GameConstants.currentexpisode,GameConstants.currentLevel];
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
    }

    // this function used to hide the level objective object 
    public void HideLevelObjective()
    {
        // ResumeLevel sets the state to GamePlay, which stops Update reopening the objective.
        ResumeLevel();
    }

    //this function show the rate us popup
    private void ShowRateUs()
    {
        // Shown on top of the end menu. The menus container is already active by then.
        transform.GetChild(1).GetChild((int)GP_Menus.RateUs).gameObject.SetActive(true);
    }

    //this function used to hide the rate us, after the user click on the No thanks button.
    public void HideRateUs()
    {
        mSoundManager.PlaySound(0); //paly click sound
        transform.GetChild(1).GetChild((int)GP_Menus.RateUs).gameObject.SetActive(false);

    }

    // this function take player to the app rate us list on the google play store
    public void RateUs()
    {
        mSoundManager.PlaySound(0); //paly click sound
		// The market: scheme opens the listing in the Play Store app on Android.
		Application.OpenURL("market://details?id=com.example.game");
    }

    // random delay by codeing to put on the HUD when user is already on the gameplay but want to see the rest of gameplay after that go to the next level
    IEnumerator showLevelEndDelay()
    {
        // Scaled time: at the 0.5 speed set by LevelComplete or LevelFailed, this waits 1.5 real
        // seconds.
        yield return new WaitForSeconds(0.75f);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
        joystick.OnPointerUp(null);
        // Back to normal speed once the menu is up.
        Time.timeScale = 1;
        if (currentMeue == GP_Menus.LevelFaided)
        {
            mSoundManager.PlayMusic(2);
        }
        else if (currentMeue == GP_Menus.LevelCompleted)
        {
            mSoundManager.PlayMusic(3);
        }
        // Shown once per install, on completing level index 2 (the third level, as levels count
        // from 0) in any episode. The RateUS key records that it was shown.
        if (GameConstants.currentLevel == 2 && PlayerPrefs.GetInt("RateUS", 0) == 0 && currentMeue == GP_Menus.LevelCompleted) //in level number two we show the rateUs popup
        {
            PlayerPrefs.SetInt("RateUS", 1); //to avoid showing the rate us popup again
            PlayerPrefs.Save();
            ShowRateUs(); // show the rate us popup on top of the level faided or passed
        }
    }
}
