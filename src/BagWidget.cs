using UnityEngine;
using UnityEngine.UI;

public class BagWidget : MonoBehaviour
{
    [SerializeField] Image iconImage;
    [SerializeField] Image equippedMarker;
    [SerializeField] Button equipButton;

    InventoryModule inventory;
    int index;

    public void Bind(InventoryModule inventory, int index)
    {
        this.inventory = inventory;
        this.index = index;
        equipButton.onClick.RemoveAllListeners();
        equipButton.onClick.AddListener(delegate { inventory.Equip(index); });
        Refresh();
    }

    /// <summary>
    /// An empty slot shows the blank sprite and cannot be clicked.
    /// </summary>
    public void Refresh()
    {
        Equipment item = inventory.bag[index];
        iconImage.sprite = item ? item.icon : CowTools.nullSprite;
        equippedMarker.enabled = inventory.FindInGear(index) >= 0;
        equipButton.interactable = item;
    }

    void Update() { Refresh(); }
}
