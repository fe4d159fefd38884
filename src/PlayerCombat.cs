/*
 * Plain data holder for a weapon's damage, range, cooldown and magazine size, read by PlayerLogic.
 */
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
    public float AttackDamage;
    public float AttackRange;
    public float AttackCoolDown;
    public float Ammo;
}
