using UnityEngine;

/// <summary>
/// Drives this object's NavMeshAgent after the player while enabled. policeCarAi turns it off
/// while the car backs away.
/// </summary>
public class navMeshAgentController : MonoBehaviour
{
    private NavMeshAgent agent;
    private Transform player;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void OnEnable()
    {
        agent.enabled = true;
    }

    void OnDisable()
    {
        agent.enabled = false;
    }

    void Update()
    {
        if (player == null)
        {
            GameObject lPlayer = GameObject.Find("Player");
            if (lPlayer == null)
            {
                return;
            }
            player = lPlayer.transform;
        }
        agent.destination = player.position;
    }
}
