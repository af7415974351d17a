/*
 * Holds one unit's items in a fixed bag of 22 slots and records which bag slot is worn in each
 * equipment slot. Items are appended in order at _bagPointer, and gear is stored as one bag index
 * per EquipmentSlot, with -1 meaning empty. Equip and Unequip raise onEquip and onUnequip, and
 * GetActions and GetMods collect what the worn items grant, in slot order. Awake builds the arrays
 * and events, so nothing may use them before it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InventoryModule : MonoBehaviour
{
    Equipment[] _bag;
    /// <summary>
    /// Count of filled bag slots, which is also the next free one; slots below it are filled in
    /// order.
    /// </summary>
    int _bagPointer;

    int[] _gearIndices;

    UnityEvent _onEquip;
    UnityEvent _onUnequip;

    public Equipment[] bag { get { return _bag; } }
    public int bagPointer { get { return _bagPointer; } }
    public int[] gearIndices { get { return _gearIndices; } }
    public UnityEvent onEquip { get { return _onEquip; } }
    public UnityEvent onUnequip { get { return _onUnequip; } }

    public void AddItem(Equipment item)
    {
        for (int i = 0; i < _bagPointer; i++)
        {
            // Duplicates are found by reference and ignored.
            if (_bag[i] == item) return;
        }
        _bag[_bagPointer++] = item;
    }

    public void Equip(int index)
    {
        int slotIndex = (int)_bag[index].slot;
        // An occupied slot is left as it is and no event fires, so the slot must be emptied with
        // Unequip first.
        if (_gearIndices[slotIndex] < 0)
        {
            _gearIndices[slotIndex] = index;
            _onEquip.Invoke();
        }
    }

    public int Unequip(EquipmentSlot slot)
    {
        // Returns the bag index that was worn, or -1 if the slot was empty; onUnequip fires either
        // way.
        int bagIndex = _gearIndices[(int)slot];
        _gearIndices[(int)slot] = -1;
        _onUnequip.Invoke();

        return bagIndex;
    }

    public int FindInBag(Equipment item)
    {
        for (int i = 0; i < bagPointer; i++)
        {
            if (_bag[i] == item) return i;
        }
        return -1;
    }

    /// <summary>
    /// Maps a bag index back to the equipment slot wearing it, or -1 if it is not worn.
    /// </summary>
    public int FindInGear(int index)
    {
        for (int i = 0; i < _gearIndices.Length; i++)
        {
            if (_gearIndices[i] == index) return i;
        }
        return -1;
    }

    public List<TimedAction> GetActions()
    {
        List<TimedAction> actions = new List<TimedAction>();

        for (int i = 0; i < _gearIndices.Length; i++)
        {
            int index = _gearIndices[i];
            if (index >= 0)
            {
                Equipment item = bag[index];
                actions.Add(item.action);
            }
        }

        return actions;
    }

    public List<StatMod> GetMods()
    {
        List<StatMod> mods = new List<StatMod>();

        for (int i = 0; i < _gearIndices.Length; i++)
        {
            int index = _gearIndices[i];
            if (index >= 0)
            {
                Equipment item = bag[index];
                mods.Add(item.mod);
            }
        }

        return mods;
    }

    void Awake()
    {
        _onEquip = new UnityEvent();
        _onUnequip = new UnityEvent();

        _bag = new Equipment[22];

        _gearIndices = new int[CowTools.GetEnumLength<EquipmentSlot>()];
        for (int i = 0; i < _gearIndices.Length; i++)
            _gearIndices[i] = -1;
    }
}
