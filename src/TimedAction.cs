using UnityEngine;

/// <summary>
/// Object that describes the AOE of an action the PC can perform on the field.
/// Contains sprite to display on cursor, casting AOE, targeting AOE, and target data.
/// </summary>
public abstract class TimedAction : ScriptableObject
{
    /// <summary>
    /// icon to display when casting this action
    /// </summary>
    [SerializeField]
    private Sprite _icon;
    public Sprite icon {
        get { return _icon; }
    }

    /// <summary>
    /// Radius of the action, either cirlce or arc radius
    /// </summary>
    [SerializeField]
    protected float _radius;
    public float radius {
        get { return _radius; }
    }

    [SerializeField]
    protected float _castingRadius;
    public float castingRadius {
        get { return _castingRadius; }
    }

    /// <summary>
    /// angular range of the action, 0 being a line and 1 being a full circle
    /// </summary>
    [SerializeField, Range(0, 1)]
    protected float _arc;
    public float arc {
        get { return _arc; }
    }

    /// <summary>
    /// The targetting area will continue to double in area until it contains 'minTargetCount' enemies
    /// </summary>
    [SerializeField]
    protected int _minTargetCount;
    public int minTargetCount {
        get { return _minTargetCount; }
    }

    /// <summary>
    /// The targeting area will continue to double in area until it contains 'maxTargetCount' enemies
    /// </summary>
    [SerializeField]
    protected int _maxTargetCount;
    public int maxTargetCount {
        get { return _maxTargetCount; }
    }

    /// <summary>
    /// can this attack hit ourself
    /// </summary>
    [SerializeField]
    protected bool _canHitSelf;
    public bool canHitSelf {
        get { return _canHitSelf; }
    }

    [SerializeField]
    protected AudioClip _soundEffect;
    public AudioClip soundEffect
    {
        get { return _soundEffect; }
    }

    /// <summary>
    /// Two actions count as equal when radius and arc match within float tolerance and both target
    /// counts match exactly. Icon, casting radius, self-hit and sound are not compared.
    /// </summary>
    public bool Equals(Object o)
    {
        if (o is TimedAction)
        {
            TimedAction a = o as TimedAction;
            return 
                Mathf.Approximately(a.radius, _radius) &&
                Mathf.Approximately(a.arc, _arc) &&
                a.minTargetCount == _minTargetCount &&
                a.maxTargetCount == _maxTargetCount;
        }
        else return false;
    }

    /// <summary>
    /// Sets action meta data based on source unit.
    /// </summary>
    /// <param name="source">the unit performing the action</param>
    public virtual bool SetValues(Transform source)
    {
        // The base version reads nothing from the source and always reports success.
        return true;
    }

    /// <summary>
    /// Performs action on the target unit.
    /// </summary>
    /// <param name="source">the unit that performed the action</param>
    /// <param name="target">unit being affected by the action</param>
    public virtual bool Action(Transform source, Transform target, Vector3 position) {
        // The base version affects nothing. A true result means the action was applied.
        return true;
    }
}
