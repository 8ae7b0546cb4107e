using UnityEngine;

/// <summary>
/// A collider of the player's, a hand, a foot or a held weapon, that hurts the enemy it touches.
/// PlayerController enables it only while attacking.
/// </summary>
public class PlayerWeapon : MonoBehaviour
{
    public int hittingPower = 10;
    public bool isLegHit; // enemies killed by a kick play the leg-hit death

    public void WeaponAttack(Transform enemy)
    {
        enemy.GetComponent<EnemyAI>().GotHit(hittingPower, isLegHit);
    }
}
