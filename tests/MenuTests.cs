/*
 * Tests the menu flow from a plain Program.Start: the splash movie, the main menu panels, level
 * locks read from saved progress, the rewarded video for the first locked level, and the loading
 * scene. The last three tests start a level without hiding the objective. They check the level
 * prefab, the objective key and the goal counters that come from the chosen episode and level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static void Unlocked(int episode, int level)
    {
        PlayerPrefs.SetInt("unlockedLevel_ep" + episode, level);
        // The value is saved before the path is reassigned, so the reread file already holds it.
        PlayerPrefs.Save();
        PlayerPrefs.path = PlayerPrefs.path; // as after a restart: read from the file
    }

    /// <summary>
    /// Child 1 of a level button is its lock overlay; when it is active, the level is locked.
    /// </summary>
    static bool Locked(int level) => GameObject.Find("LevelButtons").transform.GetChild(level).GetChild(1).gameObject.activeSelf;

    [Fact]
    public void SplashPlaysTheMovieThenOpensTheMainMenu()
    {
        Program.Start();
        Assert.Equal("Splash", Scene);
        Play("wait 0.1");
        Assert.Contains("plays the movie Vital.mp4", output.ToString());
        Assert.Equal("MainMenu", Scene);
        Assert.True(Shown("MainPanel"));
    }

    [Fact]
    public void LoadingLoadsTheChosenSceneWhileTheFireRises()
    {
        Program.Start();
        // Loading takes between 0.04 and 0.08 seconds of waiting, and the fire rises during it.
        Play("wait 0.1\nsend MainMenu Play\nsend MainMenu EpisodeSelected 0\nsend MainMenu LevelSelected 0\nwait 0.04");
        Assert.Equal("Loading", Scene);
        Assert.True(At("Fire").y > 0);
        Play("wait 0.04");
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void MenuStepsThroughPanelsWithSavedLocksAndStepsBack()
    {
        Unlocked(1, 3);
        Program.Start();
        Play("wait 0.1\nsend MainMenu Play");
        Assert.True(Shown("Episodes"));
        Assert.False(Shown("MainPanel"));
        Play("send MainMenu EpisodeSelected 1");
        Assert.True(Shown("Levels"));
        // With 3 saved for episode 1, levels 0 to 3 are open. Only the first locked level, 4,
        // animates its lock; level 5's lock stays still.
        Assert.False(Locked(3));
        Assert.True(Locked(4));
        Assert.True(GameObject.Find("LevelButtons").transform.GetChild(4).GetChild(1).GetComponent<Animator>().enabled);
        Assert.False(GameObject.Find("LevelButtons").transform.GetChild(5).GetChild(1).GetComponent<Animator>().enabled);
        Play("send MainMenu Back");
        Assert.True(Shown("Episodes"));
        // Escape steps back from Episodes to the main panel, as Back does.
        Play("key Escape");
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("Episodes"));
    }

    [Fact]
    public void LevelPanelWithTheLastLevelUnlockedOpensEveryLevel()
    {
        // Index 14 is the last of the 15 levels, so nothing is left to offer unlocking.
        Unlocked(0, 14);
        Program.Start();
        Play("wait 0.1\nsend MainMenu Play\nsend MainMenu EpisodeSelected 0");
        for (int level = 0; level < 15; level++) Assert.False(Locked(level));
        Assert.False(Shown("UnlockAllLevels"));
    }

    [Fact]
    public void OnlyUnlockedLevelsStartAndTheFirstLockedOneOffersTheVideo()
    {
        Program.Start();
        // With no saved progress, level 1 is locked and selecting it keeps the menu open.
        Play("wait 0.1\nsend MainMenu Play\nsend MainMenu EpisodeSelected 0\nsend MainMenu LevelSelected 1\nwait 0.1");
        Assert.Equal("MainMenu", Scene);
        Play("send MainMenu LockedLevel 2");
        Assert.False(Shown("LockedLevelPopup"));
        Play("send MainMenu LockedLevel 1");
        Assert.True(Shown("LockedLevelPopup"));
        Play("send MainMenu NotNow");
        Assert.False(Shown("LockedLevelPopup"));
        // The rewarded video saves level 1 as unlocked and starts it directly.
        Play("send MainMenu LockedLevel 1\nsend MainMenu showRewardedVideo\nwait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevel_ep0", 0));
        Assert.Equal("GamePlay", Scene);
        Assert.True(Shown("Episode1Level2(Clone)"));
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        Program.Start();
        Play("wait 0.1\nsend MainMenu RateUs");
        Assert.Contains("Application opens market://details?id=com.example.game", output.ToString());
    }

    [Fact]
    public void ChosenLevelIsPlacedWithEnemiesAndPrisonersForItsGoals()
    {
        StartLevel(1, 14, false);
        // Episode index 1, level index 14 gives the clone name Episode2Level15.
        Assert.True(Shown("Episode2Level15(Clone)"));
        Assert.True(Shown("Police2"));
        Assert.True(Shown("Inmate29"));
        Assert.False(Shown("Prisoner1"));
    }

    [Fact]
    public void ObjectiveShowsTheLevelsKeyAndCountersUntilPlayStarts()
    {
        StartLevel(0, 3, false);
        // Level index 3 shows the key Ob4. Its counters, 9 kills and 4 releases, show once play
        // starts.
        Assert.Equal("Ob4", Get<Text>("ObjectiveText").text);
        Assert.Equal(GameConstants.GameState.LevelObjective, GameConstants.currentGameState);
        Assert.False(Shown("Controls"));
        Play("send HUD HideLevelObjective\nwait 0.1");
        Assert.Equal(GameConstants.GameState.GamePlay, GameConstants.currentGameState);
        Assert.Equal("9", GameObject.Find("KillCounter").transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("4", GameObject.Find("ReleaseCounter").transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void CounterOfALevelWithoutThatGoalIsHidden()
    {
        StartLevel(0, 12);
        // Level 12 has no kill goal, so only the release counter is shown.
        Assert.False(Shown("KillCounter"));
        Assert.True(Shown("ReleaseCounter"));
    }
}
