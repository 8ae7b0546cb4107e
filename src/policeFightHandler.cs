using UnityEngine;

/// <summary>
/// Animation events find these methods by name, so renaming them breaks the events. The bool names
/// must match the Animator's parameters exactly.
/// </summary>
public class policeFightHandler : MonoBehaviour {

    /* *************** Declaration Section ***************/
    public Animator animator;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }

    // ANIMATION EVENT: Called in the "punch" animation for the criminal.
    public void CriminalhitPunch()
    {
        // HitPunch stays true until CriminalpunchAnimationComplete clears it at the end of the
        // punch clip.
        animator.SetBool("HitPunch", true);
    }

    // ANIMATION EVENT: Called in the "kick" animation for the criminal.
    public void CriminalhitKick()
    {
        // HitKick stays true until CriminalKickAnimationComplete clears it.
        animator.SetBool("HitKick", true);
    }

    // ANIMATION EVENT: Called at the end of the "damage" animation for the criminal.
    public void CriminalDamageAnimationComplete()
    {
        // Only clears CDamage. Setting it to true happens outside this class.
        animator.SetBool("CDamage", false);
    }

    // ANIMATION EVENT: Called at the end of the "punch" animation for the criminal.
    public void CriminalpunchAnimationComplete()
    {
        animator.SetBool("HitPunch", false);
    }

    // ANIMATION EVENT: Called at the end of the "kick" animation for the criminal.
    public void CriminalKickAnimationComplete()
    {
        animator.SetBool("HitKick", false);
    }

    // ANIMATION EVENT: Called at the end of the "damage" animation for the police officer.
    public void policeDamageAnimationComplete()
    {
        animator.SetBool("PDamage", false);
    }
}
