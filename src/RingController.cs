using UnityEngine;

/// <summary>
/// The goal ring. The player reaching it ends the level when its kill and release goals are met.
/// </summary>
public class RingController : MonoBehaviour
{
    public void CheckLevelStatus()
    {
        // A required count of zero or less is no goal, as the HUD hides its counter.
        int killRequired = GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel];
        int releaseRequired = GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel];
        bool isKillDone = GameConstants.EnemyPoliceDiedCounter + GameConstants.EnemyPrisonerDiedCounter >= killRequired;
        bool isReleaseDone = GameConstants.PrisonerSuccessfullyEscaped >= releaseRequired;

        // HUD.Update shows the completed menu, or the objective again.
        if (isKillDone && isReleaseDone)
        {
            GameConstants.currentGameState = GameConstants.GameState.LevelCompleted;
        }
        else
        {
            GameConstants.currentGameState = GameConstants.GameState.LevelObjective;
        }
    }
}
