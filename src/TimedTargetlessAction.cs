/*
 * Targetless action: SetValues computes damage like TimedAttack, from the source's max attack or
 * magic attack times the modifier. Action subtracts that damage from the source's own health.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Timed Action/Targetless")]
public class TimedTargetlessAction : TimedAction
{
    protected float damage;
    [SerializeField] protected StatName damageType;
    [SerializeField] protected float damageModifier;

    public override bool SetValues(Transform source)
    {
        UnitBehaviour ub = source.GetComponent<UnitBehaviour>();

        if (!ub)
            return false;

        if (damageType == StatName.ATTACK)
            damage = ub.stats.attack.max * damageModifier;
        else
            damage = ub.stats.magicAtk.max * damageModifier;

        return true;
    }

    public override bool Action(Transform source, Transform target, Vector3 position)
    {
        // No defense is applied, and the target is ignored; a negative modifier heals the source.
        source.GetComponent<UnitBehaviour>().stats.health.state -= damage;

        return true;
    }
}
