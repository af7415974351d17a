/*
 * Freezes the target's casting module for the set duration. It fails on the source itself unless
 * canHitSelf is set, and on targets without a UnitBehaviour.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Timed Action/Freeze")]
public class TimedFreeze : TimedAction
{
    [SerializeField] private float duration;

    public override bool Action(Transform source, Transform target, Vector3 position)
    {
        if (target == source && !canHitSelf)
            return false;

        UnitBehaviour ub = target.GetComponent<UnitBehaviour>();

        if (!ub)
            return false;

        ub.GetComponent<CastingModule>().Freeze(duration);

        return true;
    }
}
