/*
 * Holds one unit's stats and the stat modifiers applied to them. Awake parses an XML asset whose
 * root's child elements are named after StatName values, building one Stat from each. AddMod
 * stores a modifier and applies it with Modify. RemoveMod calls Undo with the same operation and
 * magnitude, so the list mirrors what has been applied. FillMods swaps the whole set at once.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class StatsModule : MonoBehaviour
{
    #region --- SERIALIZED FIELDS ---
    [SerializeField]
    private TextAsset statFile;
    #endregion

    private Stat[]          stats;
    private List<StatMod>   mods;

    #region --- STATS ---

    /// <summary>
    /// Indexes by the enum's integer value, so a stat absent from the XML reads back as null.
    /// </summary>
    public Stat GetStat(StatName name)
    {
        return stats[(int)name];
    }
    public void SetStat(StatName name, Stat stat)
    {
        stats[(int)name] = stat;
    }

    public Stat health { get { return GetStat(StatName.HEALTH); } }
    public Stat speed { get { return GetStat(StatName.SPEED); } }
    public Stat endurance { get { return GetStat(StatName.ENDURANCE); } }
    public Stat attack { get { return GetStat(StatName.ATTACK); } }
    public Stat defense { get { return GetStat(StatName.DEFENSE); } }
    public Stat magicAtk { get { return GetStat(StatName.MAGICATK); } }
    public Stat magicDfns { get { return GetStat(StatName.MAGICDFNS); } }
    #endregion

    #region --- STATMODS ---
    public bool AddMod(StatMod mod)
    {
        // Modifiers that report no effect are neither stored nor applied.
        if (!mod.IsEffective()) return false;
        mods.Add(mod);
        GetStat(mod.name).Modify(mod.op, mod.magnitude);
        return true;
    }

    public bool RemoveMod(StatMod mod)
    {
        if (!mods.Contains(mod)) return false;
        mods.Remove(mod);
        GetStat(mod.name).Undo(mod.op, mod.magnitude);
        return true;
    }
    
    public void ClearMods()
    {
        // Each successful removal shrinks the list, so i steps back and stays at 0 until the list
        // is empty.
        for(int i = 0; i < mods.Count; i++)
            if (RemoveMod(mods[i])) i--;
    }

    public void FillMods(List<StatMod> mods)
    {
        // The parameter hides the field, so the loop reads the caller's list after every old
        // modifier has been undone.
        ClearMods();
        for (int i = 0; i < mods.Count; i++)
            AddMod(mods[i]);
    }
    #endregion

    private void Awake()
    {
        XElement rootElement = XDocument.Parse(statFile.text).Root;

        stats = new Stat[CowTools.GetEnumLength<StatName>()];

        foreach(XElement stat_elem in rootElement.Elements())
        {
            StatName name = CowTools.StringToEnum<StatName>(stat_elem.Name.LocalName);
            SetStat(name, new Stat(stat_elem));
        }

        mods = new List<StatMod>();
    }
}
