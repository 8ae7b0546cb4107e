/*
 * Holds game-wide values as constants and static fields shared across scenes: scene names, tuning
 * numbers, progress counters, the current game state and per-level requirement tables. Static
 * fields keep their values while the app runs, so any script that changes one, such as the current
 * level or scene, changes what every later reader sees.
 */
using UnityEngine;

public class GameConstants
{
	
		  public const int SuperPowerRefileTime = 5;
		  public const int MaximumEnemyHittingPower = 50;
		public const int EnemyUIVisiblityCounterRange = 5;
	
		public const string MAIN_SCREEN = "MainMenu";
		public const string GAMEPLAY_SCREEN = "GamePlay";
		public const string LOADING_SCREEN = "Loading";
	
	public static bool isGamePlayVisited = false;
		public static bool isPlayerHitting = false;
	
		//Tracking current playable episode and level of the game.
		public const int Total_Levels_In_Game = 15;
		public static int currentLevel = 0;
		public static int currentexpisode = 0;
		public static int unlockedLevel = 0;
		public static int PrisonerDiedCounter = 0;
		public static int EnemyPrisonerDiedCounter = 0; //Guard killed the prisoner.
		public static int EnemyPoliceDiedCounter = 0;  //Prisoner killed the police.
		public static int PrisonerSuccessfullyEscaped = 0;

		/// <summary>
		/// Starts at the main menu name, so a scene loader that reads it before anything else sets
		/// it opens the main menu.
		/// </summary>
		public static string currentScene = MAIN_SCREEN;	
 
/// <summary>
/// Starts paused rather than in play, before any level has begun.
/// </summary>
public static GameState currentGameState = GameState.LevelPaused;
		
	public static bool isLevelSelection = false;

	public enum GameState 
		{	GamePlay, 
			LevelCompleted,
			LevelFailed,
			LevelPaused, 
			LevelObjective
		};
	
	
	#region InApp Constants.
	
	public const string Game_Package_Name		 = "com.vg.prisoner.escape.survival.hero";
	public const string InApp_RemoveAds 		 = ".removeads";
	public const string InApp_UnlockAllLevels_Episode01		 = ".unlockepisode01";
	public const string InApp_UnlockAllLevels_Episode02		 = ".unlockepisode02";
	
	
	#endregion
	
	/// <summary>
	/// Each of these tables has 2 rows of 15 entries, matching Total_Levels_In_Game, and a value is
	/// read by row and level index.
	/// </summary>
	public static int[,] NoOfKillRequiredPerLevel = new int[,] {
		{2,5,8,9,10,10,8,12,12,11,14,16,-1,12,14},
		{2,5,5,6,4,8,10,4,12,10,10,12,12,6,30}
	};
	public static int[,] NoOfReleaseRequiredPerLevel = new int[,] {
		{-1,-1,-1,4,3,5,3,9,-1,4,11,-1,5,9,13},
		{-1,3,3,5,4,2,-1,-1,6,2,-1,5,1,-1,-1}
	};
	public static int[,] MaxPrisonerDiedPerLevel = new int[,] {
		{100,100,100,1,1,1,2,2,2,1,2,100,0,0,0},
		{100,1,0,1,2,0,100,100,2,0,100,0,0,100,100}
	};
	public static string[,] objectiveTexts = new string[,]
	{
		{"Ob1","Ob2","Ob3","Ob4","Ob5","Ob6","Ob7","Ob8","Ob9","Ob10","Ob11","Ob12","Ob13","Ob14","Ob15"},
	{"Ob111","Ob211","Ob311","Ob411","Ob511","Ob611","Ob7111","Ob811","Ob911","Ob1011","Ob1111","Ob12111","Ob1311","Ob1411","Ob1511"}
		
		
	}
	;
	
}
