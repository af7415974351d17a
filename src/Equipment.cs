/*
 * Describes one piece of gear as a ScriptableObject asset: the slot it fills, its icon, name and
 * description, the TimedAction it grants and the StatMod it applies.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Equipment")]
public class Equipment : ScriptableObject
{
    [SerializeField] EquipmentSlot _slot;
    [SerializeField] Sprite _icon;
    [SerializeField] string _name;
    [SerializeField, TextArea] string _description;
    [SerializeField] TimedAction _action;
    [SerializeField] StatMod _mod;

    public EquipmentSlot slot { get { return _slot; } }
    public Sprite icon { get { return _icon; } }
    /// <summary>
    /// Hides Object.name with the authored display name; code holding the item as a plain Object
    /// still gets the asset name.
    /// </summary>
    public new string name { get { return _name; } }
    public string description { get { return _description; } }
    public TimedAction action { get { return _action; } }
    public StatMod mod { get { return _mod; } }

    /// <summary>
    /// Overloads Equals rather than overriding it and compares all six fields; the == checks in
    /// InventoryModule compare references and do not use it.
    /// </summary>
    public bool Equals(Object o)
    {
        if (o is Equipment)
        {
            Equipment other = o as Equipment;
            return (other.slot == _slot && other.icon == _icon && other.name.Equals(_name) && other.description.Equals(_description) && other.action == _action && other.mod == _mod);
        }

        return false;
    }
}
