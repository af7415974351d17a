/*
 * Loot pickup prompt: Bind fills one widget per party unit and shows the item, and the cancel
 * input closes it. The overworld player, found by name, is switched back on whenever the screen
 * closes.
 */
using UnityEngine;
using TMPro;

public class PickupScreen : Screen
{
    [SerializeField] UnitPickupWidget[] unitWidgets;
    [SerializeField] EquipmentWidget equipmentWidget;
    ScreenRegistry screenRegistry;

    PartyController party;
    Equipment item;
    GameObject overworldPlayer;
    public void Bind(PartyController party, Equipment item)
    {
        this.party = party;
        this.item = item;

        // Units beyond the number of widgets are left out.
        for (int i = 0; i < party.units.Length; i++)
        {
            if (i < unitWidgets.Length)
                unitWidgets[i].Bind(party.units[i], item);
        }

        equipmentWidget.Bind(item);
    }

    void Awake()
    {
        screenRegistry = FindObjectOfType<ScreenRegistry>();
        overworldPlayer = GameObject.Find("OverworldPlayer");
    }

    void Update()
    {
        if (Pressed(InputCode.CANCEL))
        {
            overworldPlayer.SetActive(true);
            screenRegistry.Hide<PickupScreen>();
        }
    }

    /// <summary>
    /// A unit's choice closes the pickup too, so the overworld player comes back whichever way it
    /// is closed.
    /// </summary>
    void OnDisable() { overworldPlayer.SetActive(true); }
}
