/*
 * Shared enums for input codes, control layers, stat names, stat operations and equipment slots,
 * plus one float comparison helper.
 */
using UnityEngine;

public enum InputCode
{
    CONFIRM,
    CANCEL,
    ACTION,
    NEXT,
    LAST,
    FORWARD,
    BACK,
    BAG
}

public enum ControlLayer
{
    CHARACTER,
    INTERFACE
}

public static class StaticMethods
{
    /// <summary>
    /// True when the floats differ by under 1e-05; for example, 1.000004 and 1.000009 count as
    /// equal.
    /// </summary>
    public static bool ApproxDistValues(float a, float b) { return Mathf.Abs(b - a) < 1e-05; }
}

public enum StatName
{
    HEALTH,
    SPEED,
    ENDURANCE,
    ATTACK,
    DEFENSE,
    MAGICATK,
    MAGICDFNS
}
public enum StatOp
{
    ADD,
    MULT
}
public enum EquipmentSlot
{
    HEAD,
    TORSO,
    HANDS,
    FEET
}
