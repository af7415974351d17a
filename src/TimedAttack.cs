/*
 * Attack action: SetValues computes damage from the source's stats, and Action applies it to a
 * target, then may lock the target's aggro and freeze it. SetValues has to run before Action,
 * because damage is only set there.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Timed Action/Attack")]
public class TimedAttack : TimedAction
{
    protected float damage;
    [SerializeField] protected StatName damageType;
    [SerializeField] protected float damageModifier;
    [SerializeField] protected float aggroLockDuration;
    [SerializeField] protected float freezeDuration;

    public override bool SetValues(Transform source) {
        UnitBehaviour ub = source.GetComponent<UnitBehaviour>();
        
        if (!ub)
            return false;

        // Damage is the source's max attack or magic attack times the modifier; attack 20 with
        // modifier 1.5 gives 30.
        if (damageType == StatName.ATTACK)
            damage = ub.stats.attack.max * damageModifier;
        else
            damage = ub.stats.magicAtk.max * damageModifier;

        return true;
    }

    public override bool Action(Transform source, Transform target, Vector3 position)
    {
        if (target == source && !canHitSelf)
            return false;

        UnitBehaviour ub = target.GetComponent<UnitBehaviour>();

        if (!ub)
            return false;

        // A positive modifier is reduced by the target's defense, with at least 1 always dealt: 30
        // against defense 35 deals 1. A zero or negative modifier skips defense, and negative
        // damage raises health, so it heals.
        if (damageModifier > 0) {
            if(damageType== StatName.ATTACK)
            {
                float d = damage - ub.stats.defense.max;
                if (d <= 0)
                {
                    d = 1;
                }
                ub.stats.health.state -= d;
            }
            else
            {
                float d = damage - ub.stats.magicDfns.max;
                if (d <= 0)
                {
                    d = 1;
                }
                ub.stats.health.state -= d;
            }
            
        }
        else {
            ub.stats.health.state -= damage;
        }
        // Forces the target to target the source, only when the duration is above zero.
        if (!Mathf.Approximately(0, aggroLockDuration) && aggroLockDuration > 0) {
            ub.casting.SetLockedTarget(source, aggroLockDuration);
        }
        if (!Mathf.Approximately(0, freezeDuration) && freezeDuration > 0) {
            ub.casting.Freeze(freezeDuration);
        }
        if (ub.gameObject.GetComponent<UnitSoundManager>())
        {
            // Zero damage counts as damage for the sound.
            if (damage >= 0)
            {
                ub.gameObject.GetComponent<UnitSoundManager>().DamageSound();
            }
            else
            {
                ub.gameObject.GetComponent<UnitSoundManager>().HealSound();
            }
        }
        return true;
    }
}
