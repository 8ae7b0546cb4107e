using UnityEngine;

public class policeCarAi : MonoBehaviour
{

    /* *************** Main Functions ***************/
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision obj)
    {

        /* Manages what happens when the police car collides with the player - The police car reverses back a certain amount and then becomes enabled again. */
        if (obj.gameObject.CompareTag("Player") && !IsInvoking("PoliceCarReverse") && !IsInvoking("EnableNavMash"))
        {
            // The reverse starts 1.5 seconds after contact. Player collisions are ignored until
            // the car chases again.
            Invoke("PoliceCarReverse", 1.5f);
        }
    }

    void PoliceCarReverse()
    {

        /* Turns off the nav mesh, moves the police car backwards, and enables the nav mesh again after a certain amount of seconds. */
        GetComponent<navMeshAgentController>().enabled = false;
        // Moves 6 units back along the car's own facing over 5 seconds.
        iTween.MoveTo(gameObject, transform.position - transform.forward * 6, 5);
        // This 5-second delay matches the tween time, so navigation resumes when the move ends.
        Invoke("EnableNavMash", 5);
    }
    void EnableNavMash()
    {
        GetComponent<navMeshAgentController>().enabled = true;
    }
}
