using UnityEngine;
using UnityEngine.UI;

public class IconWidget : MonoBehaviour
{
    [SerializeField] Image iconImage;
    [SerializeField] Image highlight;

    public void Bind(Sprite sprite)
    {
        iconImage.sprite = sprite;
        iconImage.color = Color.white;
    }

    public void Greyout() { iconImage.color = Color.grey; }
    public void Highlight() { highlight.enabled = true; }
    public void Unhighlight() { highlight.enabled = false; }
}
