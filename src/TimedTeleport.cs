using UnityEngine;

[CreateAssetMenu(menuName = "Timed Action/Teleport")]
public class TimedTeleport : TimedAction
{
    [SerializeField] private float placementDistance;

    public override bool Action(Transform source, Transform target, Vector3 position)
    {
        // Need both a user (source) and a target unit
        if (!source.GetComponent<UnitBehaviour>())
            return false;
        if (!target.GetComponent<UnitBehaviour>())
            return false;

        // If both units share a position the direction is zero and the target lands on the source.
        // With placementDistance 2, the target ends up 2 units from the source along the line
        // between them.
        Vector3 dir = (target.position - source.position).normalized;

        // Place the target slightly in front of the user so they don't collide with them.
        target.position = source.position + (placementDistance * dir);

        return true;
    }
}
