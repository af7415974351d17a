/*
 * Buff action that adds its StatMod for its duration to a casting module: the source's when
 * onlyAffectsSelf is set, and otherwise the target's, if the target has a UnitBehaviour and the
 * same tag as the source.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Timed Action/Buff")]
public class TimedBuff : TimedAction
{
    [SerializeField] private float duration;

    [SerializeField] private StatMod _mod;

    public StatMod mod
    {
        get { return _mod; }
    }

    [SerializeField] private bool onlyAffectsSelf;

    public override bool Action(Transform source, Transform target, Vector3 position)
    {
        UnitBehaviour ub = source.GetComponent<UnitBehaviour>();

        if (ub == null)
            return false;

        if (onlyAffectsSelf) {
            ub.GetComponent<CastingModule>().AddBuff(mod, duration);

            return true;
        }

        UnitBehaviour utarget = target.GetComponent<UnitBehaviour>();

        if (utarget == null)
            return false;

        // The tag check keeps buffs on the caster's side; a target from the other side fails.
        if (source.gameObject.tag != target.gameObject.tag)
            return false;

        utarget.GetComponent<CastingModule>().AddBuff(mod, duration);

        return true;
    }
}
