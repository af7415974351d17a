/*
 * A numeric stat with a base range, a current range that modifiers change, and a state clamped
 * into it on set. Modify and Undo shift or scale only the maximum, so applying and then undoing
 * the same op and magnitude restores it. ClearMods resets both bounds to their base values.
 */
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

public class Stat
{
    float baseMin, baseMax;
    float _min, _max;
    float _state;

    public float min { get { return _min; } }
    public float max { get { return _max; } }
    public float state { get { return _state; }
        set { _state = Mathf.Clamp(value, _min, _max); }
    }

    /// <summary>
    /// Position of state within the range; e.g. min 0, max 20 and state 5 give 0.25.
    /// </summary>
    public float progress { get { return (_state - _min) / (_max - _min); } }

    public Stat(float baseMin, float baseMax)
    {
        this.baseMin = baseMin;
        _min = baseMin;

        this.baseMax = baseMax;
        _max = baseMax;

        _state = _max;
    }

    public Stat(XElement element)
    {
        // Reads the min and max child elements with the invariant culture, so a value like 1.5
        // parses the same under any system locale.
        baseMin = float.Parse(element.Element("min").Value, CultureInfo.InvariantCulture);
        _min = baseMin;

        baseMax = float.Parse(element.Element("max").Value, CultureInfo.InvariantCulture);
        _max = baseMax;

        _state = _max;
    }

    /// <summary>
    /// Declared with new rather than override, so it only runs when called through a Stat
    /// reference.
    /// </summary>
    public new string ToString()
    {
        return string.Format("{0}\n[{1}, {2}] -> [{3}, {4}]\n", 
            _state, 
            baseMin, baseMax,
            _min, _max);
    }

    public void Modify(StatOp op, float magnitude)
    {
        switch (op)
        {
            case StatOp.ADD: _max += magnitude; break;
            // E.g. a max of 10 with MULT 1.5 becomes 15, and Undo divides it back to 10.
            case StatOp.MULT: _max *= magnitude; break;
        }
    }

    public void Undo(StatOp op, float magnitude)
    {
        switch (op)
        {
            case StatOp.ADD: _max -= magnitude; break;
            case StatOp.MULT: _max /= magnitude; break;
        }
    }

    public void ClearMods()
    {
        _min = baseMin; _max = baseMax;
        _state = Mathf.Clamp(_state, _min, _max);
    }
}
