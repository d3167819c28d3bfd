/*
 * Carries one attack's damage amount and type, plus optional knockback data, as an event handed to
 * receivers through the BaseEvent type.
 */
using UnityEngine;

public class AttackEvent : BaseEvent
{
    public int damage;
    public EDamageType damageType;
    public bool canKnockBack;
    public float knockbackForce;

    /// <summary>
    /// Shorthand for an attack without knockback: the flag starts false and the force starts at
    /// zero.
    /// </summary>
    public AttackEvent(int damage, EDamageType damageType)
    {
        this.damage = damage;
        this.damageType = damageType;        
        this.canKnockBack = false;
        this.knockbackForce = 0;
    }

    public AttackEvent(int damage, EDamageType damageType, bool canKnockBack, float knockbackForce)
    {
        this.damage = damage;
        this.damageType = damageType;
        this.canKnockBack = canKnockBack;
        this.knockbackForce = knockbackForce;
    }
}
