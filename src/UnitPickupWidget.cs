/*
 * One unit's row in the pickup screen: its icon, its name and a confirm button that adds the
 * offered item to that unit's bag and closes the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UnitPickupWidget : MonoBehaviour
{
    [SerializeField] Image iconImage;
    [SerializeField] TextMeshProUGUI nameText;
    [SerializeField] Button confirmButton;
    ScreenRegistry screenRegistry;

    UnitBehaviour unit;
    Equipment item;
    public void Bind(UnitBehaviour unit, Equipment item)
    {
        this.unit = unit;
        this.item = item;
        iconImage.sprite = unit.icon;
        // Old listeners are cleared so that, after a rebind, a click cannot add an earlier item.
        confirmButton.onClick.RemoveAllListeners();

        // A unit that already holds the item gets a disabled button and a note instead of a
        // listener.
        if (unit.inventory.FindInBag(item) < 0)
        {
            nameText.text = unit.name;

            confirmButton.onClick.AddListener(delegate
            {
                unit.inventory.AddItem(item);
                screenRegistry.Hide<PickupScreen>();
            });

            confirmButton.interactable = true;
        }
        else
        {
            nameText.text = unit.name + " (already obtained)";
            confirmButton.interactable = false;
        }
    }

    void Awake()
    {
        screenRegistry = FindObjectOfType<ScreenRegistry>();
    }
}
