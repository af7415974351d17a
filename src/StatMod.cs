/*
 * One serializable stat change: which stat it affects, whether it adds or multiplies, and by how
 * much.
 */
using UnityEngine;

[System.Serializable]
public class StatMod
{
    [SerializeField] StatName _name;
    [SerializeField] StatOp _op;
    [SerializeField] float _magnitude;

    public StatName name { get { return _name; } }
    public StatOp op { get { return _op; } }
    public float magnitude { get { return _magnitude; } }

    public override bool Equals(object o)
    {
        if (o is StatMod)
        {
            StatMod other = o as StatMod;
            // Magnitude is compared approximately, so CastingModule treats mods that differ only
            // by float noise as the same buff.
            return (other.name.Equals(_name) && other.op == _op && Mathf.Approximately(other.magnitude, _magnitude));
        }

        return false;
    }

    public bool IsEffective()
    {
        // False for mods that change nothing: adding 0 or multiplying by 1.
        return (_op == StatOp.ADD && !Mathf.Approximately(_magnitude, 0)) || (_op == StatOp.MULT && !Mathf.Approximately(_magnitude, 1));
    }
}
