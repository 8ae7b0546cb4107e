/*
 * Drives a started level through HUD messages, touches, stick input and waits, then asserts on the
 * results. It checks the player state, animations and health, and the weapon slots and map button.
 * It also covers the ring goals, saved progress, the end-of-level menus and the printed music and
 * sound lines. Most waits are timed against the game's own delays, such as the 1 second of
 * half-speed time and the panel shown at 1.6 seconds after a level ends. FinishLevel and Held are
 * shared by several tests.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameConstants.GameState;

public class GameplayTests : GameTest
{
    static PlayerController Player => Get<PlayerController>("Player");
    static Animation PlayerAnimation => Get<Animation>("Player");
    /// <summary>
    /// Child 1 of PlayerProfile is the health bar and child 2 the super power bar, as the values
    /// asserted below show: 90 after one hit, and 0.1 after a combo.
    /// </summary>
    static Slider PlayerBar(int child) => GameObject.Find("PlayerProfile").transform.GetChild(child).GetComponent<Slider>();

    /// <summary>
    /// Returns the name of the first active child under ExtraWeapons, or null when none is active,
    /// which means bare hands.
    /// </summary>
    static string Held()
    {
        Transform weapons = GameObject.Find("ExtraWeapons").transform;
        for (int i = 0; i < weapons.childCount; i++)
        {
            if (weapons.GetChild(i).gameObject.activeSelf) return weapons.GetChild(i).name;
        }
        return null;
    }

    // Meets the level's kill and release goals, then the player reaches the ring.
    static void FinishLevel()
    {
        // Sets the counters straight to the level's required counts, taken from the tables indexed
        // by episode and level, so the ring accepts the level at once.
        GameConstants.EnemyPoliceDiedCounter = GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel];
        GameConstants.PrisonerSuccessfullyEscaped = GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel];
        // The 1.6 second wait covers the 1 second of slow motion plus the 0.6 seconds until the
        // completion panel appears.
        Play("touch Player Ground\ntouch Player Ring\nwait 1.6");
    }

    [Fact]
    public void PauseHidesTheControlsAndResumeBringsThemBack()
    {
        StartLevel(0, 0);
        Play("send HUD PauseLevel");
        Assert.Equal(State.LevelPaused, GameConstants.currentGameState);
        Assert.True(Shown("LevelPaused"));
        Assert.False(Shown("Controls"));
        Play("send HUD ResumeLevel");
        Assert.Equal(State.GamePlay, GameConstants.currentGameState);
        Assert.False(Shown("LevelPaused"));
        Assert.True(Shown("Controls"));
    }

    [Fact]
    public void StickMovesThePlayerRelativeToTheCamera()
    {
        StartLevel(0, 0);
        Play("stick 0 1\nwait 1");
        // One second of held forward stick leaves the player at z -4 and x 0. After the camera is
        // turned 90 degrees in yaw, the same stick moves the player along x to 1, while z stays at
        // -4.
        Assert.Equal(-4, At("Player").z, 1);
        Assert.Equal(0, At("Player").x, 1);
        GameObject.Find("MainCamera").transform.rotation = Quaternion.Euler(60, 90, 0);
        Play("wait 1\nstick 0 0\nwait 1");
        Assert.Equal(1, At("Player").x, 1);
        Assert.Equal(-4, At("Player").z, 1);
    }

    [Fact]
    public void PlayerJumpsAttacksCombosDefendsAndReturnsToIdle()
    {
        StartLevel(0, 0);
        Play("send HUD PlayerJump");
        Assert.True(PlayerAnimation.IsPlaying("Jump"));
        Play("wait 1.1");
        Assert.Equal(PlayerController.mAnimationStates.Idle, Player.currentState);
        Play("send HUD PlayerAttack");
        Assert.True(PlayerAnimation.IsPlaying("Attack"));
        Assert.True(Get<BoxCollider>("RightHand").enabled);
        // A combo spends the super power: the bar drops to 0.1 and the button is disabled. The
        // Combo_B clip plays 1.2 seconds later, and 3.9 seconds after that the bar is back at 5
        // and the button works again.
        Play("wait 1.1\nsend HUD PlayerComboAttack");
        Assert.False(Get<Button>("SuperPowerButton").interactable);
        Assert.Equal(0.1f, PlayerBar(2).value, 3);
        Play("wait 1.2");
        Assert.True(PlayerAnimation.IsPlaying("Combo_B"));
        Play("wait 3.9");
        Assert.True(Get<Button>("SuperPowerButton").interactable);
        Assert.Equal(5, PlayerBar(2).value);
        Play("send HUD Defend\nwait 1.5");
        Assert.Equal(PlayerController.mAnimationStates.Defend, Player.currentState);
        Play("send HUD DefendReleased\nwait 0.1");
        Assert.Equal(PlayerController.mAnimationStates.Idle, Player.currentState);
        // A hit that lands 0.3 seconds into a combo still plays GotHit.
        Play("send HUD PlayerComboAttack\nwait 0.3\nsend HUD PlayerGotHit\nwait 0.4");
        Assert.True(PlayerAnimation.IsPlaying("GotHit"));
    }

    [Fact]
    public void DefendingPlayerTakesNoDamage()
    {
        StartLevel(0, 0);
        Play("send HUD Defend\nsend HUD PlayerGotHit");
        Assert.Equal(100, Player.currentHealth);
        Play("send HUD DefendReleased\nsend HUD PlayerGotHit");
        // Each undefended hit costs 10 health, so 100 becomes 90.
        Assert.Equal(90, Player.currentHealth);
    }

    [Fact]
    public void HitsLowerTheHealthBarUntilThePlayerDiesAndTheLevelFails()
    {
        StartLevel(0, 0);
        Play("send HUD PlayerGotHit\nwait 0.1");
        Assert.Equal(90, PlayerBar(1).value);
        // Nine more hits, 1.1 seconds apart, add to the first for 10 hits of 10 each, taking 100
        // health to 0.
        for (int i = 0; i < 9; i++) Play("wait 1.1\nsend HUD PlayerGotHit");
        Assert.True(Player.isDied);
        Assert.True(PlayerAnimation.IsPlaying("Death"));
        // After death, time runs at half speed for a while before the failure panel shows; at 1.6
        // seconds the panel is up and speed is back to 1.
        Play("wait 1");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(Shown("LevelFaided"));
        Play("wait 0.6");
        Assert.True(Shown("LevelFaided"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PickupOfTheLastSlotArmsThePlayerAndSwitchingGoesBackToBareHands()
    {
        StartLevel(0, 0);
        Assert.False(Shown("WeaponSwitchButton"));
        // Touching the pickup object named 2 equips the Axe and removes that object from the
        // scene.
        Play("touch Player 2\nwait 0.6");
        Assert.Equal("Axe", Held());
        Assert.True(Player.isWeaponExist);
        Assert.True(Shown("WeaponSwitchButton"));
        Assert.False(Shown("2"));
        Play("send HUD PlayerAttack");
        Assert.True(PlayerAnimation.IsPlaying("AttackWithArmed"));
        Play("send HUD PlayerSwitchWeapon\nwait 0.6");
        Assert.Null(Held());
        Assert.False(Player.isWeaponExist);
        // Going back to bare hands puts the hanging axe back on display.
        Assert.True(Shown("HangingAxe"));
    }

    [Fact]
    public void SwitchingRunsThroughOwnedSlotsInOrderThenBareHands()
    {
        StartLevel(0, 0);
        Play("touch Player 2\nwait 0.6");
        Player.weaponUsed[0] = true; // the knife picked up too
        // Starting with the Axe held, switching goes to bare hands, then to the lowest owned slot
        // (Knife), then to Axe, then to bare hands again.
        foreach (string expected in new[] { null, "Knife", "Axe", null })
        {
            Play("send HUD PlayerSwitchWeapon\nwait 0.6");
            Assert.Equal(expected, Held());
        }
    }

    [Fact]
    public void RingShowsTheObjectiveAgainUntilTheGoalsAreMetThenCompletesTheLevel()
    {
        StartLevel(0, 0);
        // Reaching the ring before the goals are met brings the objective panel back, not
        // completion.
        Play("touch Player Ring\nwait 0.1");
        Assert.Equal(State.LevelObjective, GameConstants.currentGameState);
        Assert.True(Shown("LevelObjective"));
        Play("send HUD HideLevelObjective");
        // With the kill count raised to 2, the ring completes this level; the Ground touch comes
        // before the Ring touch, as in FinishLevel.
        GameConstants.EnemyPoliceDiedCounter = 2;
        Play("touch Player Ground\ntouch Player Ring\nwait 1");
        Assert.Equal(State.LevelCompleted, GameConstants.currentGameState);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(Shown("LevelCompleted"));
        Play("wait 0.6");
        Assert.True(Shown("LevelCompleted"));
        // Completing level index 0 saves 1 as the unlocked level of episode 0.
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevel_ep0", 0));
    }

    [Fact]
    public void RingNeedsEveryGoalOfTheLevelAndNoneWhereTheCountIsNotSet()
    {
        // Three of the four releases are not enough, so the ring shows the objective again.
        StartLevel(0, 3); // 9 kills and 4 releases
        GameConstants.EnemyPrisonerDiedCounter = 9;
        GameConstants.PrisonerSuccessfullyEscaped = 3;
        Play("touch Player Ring");
        Assert.Equal(State.LevelObjective, GameConstants.currentGameState);
        // Level 12 has no kill goal, so its five releases alone complete it.
        StartLevel(0, 12); // no kill goal, 5 releases
        GameConstants.PrisonerSuccessfullyEscaped = 5;
        Play("touch Player Ring");
        Assert.Equal(State.LevelCompleted, GameConstants.currentGameState);
    }

    [Fact]
    public void CompletingAnEarlierLevelKeepsTheSavedProgress()
    {
        PlayerPrefs.SetInt("unlockedLevel_ep0", 6);
        StartLevel(0, 2);
        FinishLevel();
        // Finishing level index 2 would unlock 3, but the saved 6 is higher and stays.
        Assert.Equal(6, PlayerPrefs.GetInt("unlockedLevel_ep0", 0));
    }

    [Fact]
    public void RateUsComesUpOnceOnCompletingTheThirdLevel()
    {
        StartLevel(0, 2);
        FinishLevel();
        Assert.True(Shown("RateUs"));
        Play("send HUD RateUs\nsend HUD HideRateUs");
        Assert.Contains("Application opens market://details?id=com.example.game", output.ToString());
        Assert.False(Shown("RateUs"));
        // Restarting and finishing the same level again shows the completion panel without a
        // second rate prompt.
        Play("send HUD RestartLevel\nwait 0.2\nsend HUD HideLevelObjective");
        FinishLevel();
        Assert.True(Shown("LevelCompleted"));
        Assert.False(Shown("RateUs"));
    }

    [Fact]
    public void EndMenusLeadOnToTheNextLevelTheSameOneTheLevelsHomeOrTheStart()
    {
        StartLevel(0, 0);
        Play("send HUD NextLevel\nwait 0.2");
        // The clone names count from 1, so episode index 0, level index 1 is Episode1Level2.
        Assert.True(Shown("Episode1Level2(Clone)"));
        Play("send HUD RestartLevel\nwait 0.2");
        Assert.True(Shown("Episode1Level2(Clone)"));
        Play("send HUD LevelSelection\nwait 0.2");
        Assert.True(Shown("Levels"));
        Play("send MainMenu LevelSelected 0\nwait 0.2\nsend HUD Home\nwait 0.2");
        Assert.True(Shown("MainPanel"));
        Assert.Contains("Music plays MenuMusic", output.ToString());
        // The HUD's Restart goes back to the Splash scene within 0.02 seconds.
        Play("send MainMenu Play\nsend MainMenu EpisodeSelected 0\nsend MainMenu LevelSelected 0\nwait 0.2\nsend HUD Restart\nwait 0.02");
        Assert.Equal("Splash", Scene);
    }

    [Fact]
    public void MapButtonHidesAndShowsTheMap()
    {
        StartLevel(0, 0);
        // The map starts shown, so the first press hides it and the second shows it again.
        Play("send HUD changeMapCameraStatus");
        Assert.False(Shown("MapCamera"));
        Assert.Equal("MapHidden", Get<Image>("MapButton").sprite.name);
        Play("send HUD changeMapCameraStatus");
        Assert.True(Shown("MapCamera"));
        Assert.Equal("MapShown", Get<Image>("MapButton").sprite.name);
    }

    [Fact]
    public void EscapeInGameplayQuits()
    {
        StartLevel(0, 0);
        // Program.Run reads commands from the reader. Once Escape has quit the game, the following
        // screen command prints no GamePlay scene.
        Program.Run(new StringReader("key Escape\nscreen"));
        Assert.True(Engine.quit);
        Assert.DoesNotContain("scene GamePlay", output.ToString());
    }

    [Fact]
    public void EnemyTouchesShrinkTheHealthBarAndAnEmptyBarFailsTheLevel()
    {
        StartLevel(0, 0);
        Play("touch PoliceGuard HealthTrigger");
        // Each enemy touch shrinks the bar's x scale by 0.05, so the 20th touch takes 1 to 0 and
        // fails the level.
        Assert.Equal(0.95f, GameObject.Find("HealthBar").transform.localScale.x, 3);
        for (int i = 1; i < 20; i++) Play("touch PoliceGuard HealthTrigger");
        Assert.Equal(State.LevelFailed, GameConstants.currentGameState);
        Play("wait 1.6");
        Assert.True(Shown("LevelFaided"));
    }

    [Fact]
    public void EventsPlayTheirMusicSoundsAndVoices()
    {
        StartLevel(0, 0);
        Play("send HUD PlayerJump\nwait 1.1\ntouch Player CellDoor\ntouch Player LockedDoor");
        Place("Player", -6, 4);
        Play("wait 0.1\nsend HUD PlayerGotHit\nwait 1.1\nsend HUD PauseLevel");
        // Only checks that each line was printed somewhere in the output; the order is not
        // checked.
        string printed = output.ToString();
        foreach (string played in new[] { "Music plays PauseMusic", "Sounds plays Click", "Music plays GameplayMusic", "Sounds plays JUMP",
            "Player plays IDLE", "Sounds plays SlidingDoor", "Sounds plays CLIP_OPENING", "VoiceOver plays Alert", "Sounds plays GOT_HIT" })
        {
            Assert.Contains(played, printed);
        }
    }
}
