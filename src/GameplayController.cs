using UnityEngine;

/// <summary>
/// Holds the health bar that enemy touches shrink, and fails the level when it is empty.
/// </summary>
public class GameplayController : MonoBehaviour
{
    public GameObject healthBar; // its x scale is the bar, 1 when full

    // HUD.Update opens the failed menu once it sees the state, as for a player who dies.
    public void ShowLevelFailedScreen()
    {
        GameConstants.currentGameState = GameConstants.GameState.LevelFailed;
    }
}
