/*
 * Inventory menu that connects its bag and gear widgets to one unit's InventoryModule, and closes
 * with the menu sound when the bag input is pressed.
 */
using UnityEngine;
using TMPro;

public class InventoryScreen : Screen
{
    AudioSource menuSounds;

    [SerializeField] GameObject gearPanel;
    [SerializeField] GameObject bagPanel;
    ScreenRegistry screenRegistry;

    BagWidget[] bagWidgets;
    GearWidget[] gearWidgets;
    InventoryModule inventory;
    public void Bind(InventoryModule inventory)
    {
        this.inventory = inventory;
        
        // Each widget receives its position as its index, so widget order in the panels decides
        // which bag slot or equipment slot it shows; Awake must have gathered the widgets first.
        for (int i = 0; i < bagWidgets.Length; i++)
            bagWidgets[i].Bind(inventory, i);
        
        for (int i = 0; i < gearWidgets.Length; i++)
            gearWidgets[i].Bind(inventory, i);
    }

    void Awake()
    {
        menuSounds = GameObject.Find("Party Controller").GetComponent<AudioSource>();
        screenRegistry = FindObjectOfType<ScreenRegistry>();

        bagWidgets = bagPanel.GetComponentsInChildren<BagWidget>();
        gearWidgets = gearPanel.GetComponentsInChildren<GearWidget>();
    }

    void Update()
    {
        if (Pressed(InputCode.BAG))
        {
            menuSounds.Play();
            screenRegistry.Hide<InventoryScreen>();
        }
    }
}
