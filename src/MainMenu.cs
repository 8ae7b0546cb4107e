using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Panels are children by index: 1 main, 2 episodes, 3 levels, 4 locked-level popup.
/// </summary>
public class MainMenu : MonoBehaviour
{
    private SoundManager mSoundManager;
    
    // unlock all levels buttns references
    public Transform levels;
    
    public Transform unlockAllLevels;
    public Transform removeAds;

    // video log related codes
    public void showRewardedVideo()
    {
        // LockedLevel set currentLevel to the first locked level, so this unlocks exactly that
        // level and overwrites the saved value.
        GameConstants.unlockedLevel = GameConstants.currentLevel; //update unlocked level variable which is adding the level of the video level player wanted
        PlayerPrefs.SetInt("unlockedLevel_ep" + GameConstants.currentexpisode, GameConstants.unlockedLevel); //unlock next level in the device memory
        PlayerPrefs.Save();
        LevelSelected(GameConstants.currentLevel); //open the current selected level
    }

    void Start()
    {
        mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();

        // The flag is static, so menu music starts only after returning from gameplay, not on
        // first launch.
        if (GameConstants.isGamePlayVisited)
            mSoundManager.PlayMusic(0); // play menu sound                

        if (GameConstants.isLevelSelection)
        {
            // Cleared so the next plain visit opens the main panel.
            GameConstants.isLevelSelection = false;
            setLevelsStatus(); // to set the unlocked and locked levels on load
            //now the pak is kept on the main page not on the page of choosing pak. as from the ad businss plan.
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    public void Play()
    {
        mSoundManager.PlaySound(0); // play click sound

        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(true);
    }

    // to select a specific episode from the pak selection after first version, right now episode are hidden
    public void EpisodeSelected(int pEpisode)
    {
        mSoundManager.PlaySound(0); //play click sound

        GameConstants.currentexpisode = pEpisode;
        setLevelsStatus();
        transform.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(true);
    }

    // to start and select an specific level from episode or pak
    public void LevelSelected(int pLevel)
    {
        mSoundManager.PlaySound(0); //play click sound

        // Only levels up to the saved unlocked index can start.
        if (pLevel <= GameConstants.unlockedLevel) //prevent hackers
        {
            GameConstants.isGamePlayVisited = true; //after platying first mission the onther menus get relaxed
            GameConstants.currentLevel = pLevel;
            GameConstants.currentScene = GameConstants.GAMEPLAY_SCREEN; // loading the game play scene
            SceneManager.LoadSceneAsync(GameConstants.LOADING_SCREEN); //load the loading window
        }
    }

    // to show the load level message
    public void LockedLevel(int pLevel)
    {
        mSoundManager.PlaySound(0); //play click sound

        // Only the first locked level opens the unlock popup. Taps on later locked levels do
        // nothing.
        if (pLevel == GameConstants.unlockedLevel + 1) // prevent hackers
        {
            transform.GetChild(4).gameObject.SetActive(true);
            GameConstants.currentLevel = pLevel;
        }
    }

    //hide the locked level message
    public void NotNow()
    {
        mSoundManager.PlaySound(0); //play click sound
        transform.GetChild(4).gameObject.SetActive(false);
    }

    // to return back on the each item's like level selected, episode and level, play button panel etc. from which backward support is required
    public void Back()
    {
        mSoundManager.PlaySound(0); //play click sound

        // Closes the topmost panel first: the popup, then levels back to episodes, then episodes
        // back to main. On the main panel nothing changes.
        if (transform.GetChild(4).gameObject.activeSelf)
        {
            transform.GetChild(4).gameObject.SetActive(false);
        }
        else if (transform.GetChild(3).gameObject.activeSelf)
        {
            setLevelsStatus();
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(3).gameObject.SetActive(false);
        }
        else if (transform.GetChild(2).gameObject.activeSelf)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
        }

        Debug.Log("CE:" + GameConstants.currentexpisode);
    }

    // Check all the levels of the selected episode or pak of the player and based on that lock and unlock the levels, below
    private void setLevelsStatus()
    {
        // Defaults to 0, so level 0 is always open in a new episode.
        GameConstants.unlockedLevel = PlayerPrefs.GetInt("unlockedLevel_ep" + GameConstants.currentexpisode, 0);

        for (int i = 0; i < GameConstants.Total_Levels_In_Game; i++)
        {
            if (i <= GameConstants.unlockedLevel)
            {
                // Child 1 of each level button is its lock overlay.
                levels.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                levels.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            // Every animator is turned off here, and below only the next locked level's animator
            // is turned back on.
            levels.GetChild(i).GetChild(1).GetComponent<Animator>().enabled = false;
        }
        // hide the unlock all levels button if all levels are unlocked
        if (GameConstants.unlockedLevel >= 14)
        {
            unlockAllLevels.gameObject.SetActive(false);
        }

        if (GameConstants.unlockedLevel < 14)
        {
            levels.GetChild(GameConstants.unlockedLevel + 1).GetChild(1).GetComponent<Animator>().enabled = true;
        }
    }

    // this function take player to the app rate us list on the google play store
    public void RateUs()
    {
        mSoundManager.PlaySound(0); //paly click sound
		Application.OpenURL("market://details?id=com.example.game");
	}

    //back button support to get back from every panel properly
    void Update()
    {
        // GetKeyDown fires once per press, so each press steps back one panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }
}
