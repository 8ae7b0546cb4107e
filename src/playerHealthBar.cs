using UnityEngine;

public class playerHealthBar : MonoBehaviour
{

    /* *************** Declaration Section ***************/
    GameplayController gpc;

    /* *************** Main Functions ***************/

    // Use this for initialization
    void Start()
    {
        gpc = FindObjectOfType<GameplayController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider obj)
    {

        /* Manages what happens when the player takes damage. The healthbar shrinks and if the health bar reaches 0 then the level is lost. */
        if (obj.gameObject.CompareTag("Enemy"))
        {
            // Each Enemy trigger takes 0.05 off the bar's x scale, so a bar starting at scale 1
            // empties after 20 hits. Y and z are pinned to 1.
            gpc.healthBar.transform.localScale = new Vector3(gpc.healthBar.transform.localScale.x - 0.05f, 1, 1);

            // Uses <= because repeated float subtraction may not land exactly on 0.
            if (gpc.healthBar.transform.localScale.x <= 0)
            {
                gpc.ShowLevelFailedScreen();
            }
        }
    }
}
