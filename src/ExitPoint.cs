/*
 * Counts each prisoner that collides with this object as escaped, up to the level's required
 * release count, and destroys the prisoner.
 */
using UnityEngine;

public class ExitPoint : MonoBehaviour {

    void OnCollisionEnter(Collision collision)  //if any collider has other then CharacterController 
    {
        if (collision.transform.tag == "Prisoner")
        {
            if (GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] - GameConstants.PrisonerSuccessfullyEscaped > 0)
            {
                GameConstants.PrisonerSuccessfullyEscaped += 1;
            }
            Object.Destroy(collision.gameObject);
        }
    }
}
