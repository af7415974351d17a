using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipmentWidget : MonoBehaviour
{
    [SerializeField] Image iconImage;
    [SerializeField] TextMeshProUGUI nameText;
    [SerializeField] TextMeshProUGUI descriptionText;

    public void Bind(Equipment item)
    {
        iconImage.sprite = item.icon;
        nameText.text = item.name;
        descriptionText.text = item.description;
    }
}
