using UnityEngine;
using UnityEngine.UI;

public class GearWidget : MonoBehaviour
{
    [SerializeField] Image iconImage;
    [SerializeField] Button unequipButton;

    InventoryModule inventory;
    int slot;

    public void Bind(InventoryModule inventory, int slot)
    {
        this.inventory = inventory;
        this.slot = slot;
        unequipButton.onClick.RemoveAllListeners();
        unequipButton.onClick.AddListener(delegate { inventory.Unequip((EquipmentSlot)slot); });
        Refresh();
    }

    public void Refresh()
    {
        int index = inventory.gearIndices[slot];
        iconImage.sprite = index >= 0 ? inventory.bag[index].icon : CowTools.nullSprite;
    }

    void Update() { Refresh(); }
}
