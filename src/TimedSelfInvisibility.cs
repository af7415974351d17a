/*
 * Sets the source's invisibility time to duration, and EnemyController skips targets while it is
 * above zero. The target and position are ignored.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Timed Action/SelfInvisibility")]
public class TimedSelfInvisibility : TimedAction
{
    [SerializeField] private float duration;
    public override bool Action(Transform source, Transform target, Vector3 position)
    {
        UnitBehaviour ub = source.GetComponent<UnitBehaviour>();
        if (!ub)
            return false;

        ub.casting.SetInvisibilityTime(duration);

        return true;
    }
}
