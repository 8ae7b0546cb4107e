/*
 * Runs the game in-process for the xunit tests and checks it. The constructor resets the static
 * game state, points PlayerPrefs at a new temp file and captures console output. Each test then
 * drives the program with text commands through Play and StartLevel. Dispose restores the console
 * and fails the test when anything printed contains "Exception". Parallel runs are turned off for
 * the assembly because every test shares these statics and the console.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host with fresh statics and saved progress, reads what it prints,
/// and fails the test when a script throws.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Collects everything the program prints during one test; tests search it for played sounds
    /// and opened links.
    /// </summary>
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        GameConstants.isGamePlayVisited = false;
        GameConstants.isLevelSelection = false;
        GameConstants.currentLevel = 0;
        GameConstants.currentexpisode = 0;
        GameConstants.unlockedLevel = 0;
        GameConstants.currentScene = GameConstants.MAIN_SCREEN;
        GameConstants.currentGameState = GameConstants.GameState.LevelPaused;
        Time.timeScale = 1;
        Engine.quit = false;
        // A new empty file per test, so progress saved by one test is not seen by the next.
        PlayerPrefs.path = Path.GetTempFileName();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        // The real console comes back before the assertion, so later output is not lost if it
        // throws.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.DoesNotContain("Exception", output.ToString());
    }

    protected static void Play(string commands)
    {
        foreach (string line in commands.Split('\n')) Program.Execute(line.Trim());
    }

    /// <summary>Starts the program on the level, as the menu would, and takes up play.</summary>
    protected static void StartLevel(int episode, int level, bool hideObjective = true)
    {
        GameConstants.currentexpisode = episode;
        GameConstants.currentLevel = level;
        // Setting the gameplay screen first makes Program.Start open the level directly, not the
        // splash that a plain start shows.
        GameConstants.currentScene = GameConstants.GAMEPLAY_SCREEN;
        Program.Start();
        Play("wait 0.1");
        if (hideObjective) Play("send HUD HideLevelObjective");
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// These throw when no object has that name, because GameObject.Find then returns null.
    /// </summary>
    protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    protected static Vector3 At(string name) => GameObject.Find(name).transform.position;
    protected static void Place(string name, float x, float z) => GameObject.Find(name).transform.position = new Vector3(x, 0, z);
}
