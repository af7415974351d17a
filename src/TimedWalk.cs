/*
 * Walk action: SetValues sets its radius to the source's max endurance, which limits how far the
 * cursor can go, and Action starts the source walking to the cursor position.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Timed Action/Walk")]
public class TimedWalk : TimedAction
{
    public override bool SetValues(Transform source)
    {
        UnitBehaviour ub = source.GetComponent<UnitBehaviour>();

        if (!ub)
            return false;

        _radius = ub.stats.endurance.max;

        return true;
    }

    public override bool Action(Transform source, Transform target, Vector3 position)
    {
        UnitBehaviour ub = source.GetComponent<UnitBehaviour>();

        if (!ub)
            return false;

        // While a walk is in progress, a new walk is refused and the action returns false.
        if (!ub.walking)
        {
            ub.Walk(position);
            return true;
        }
        return false;
    }
}
