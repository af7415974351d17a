/*
 * Status display for one unit, refreshed every frame: health and cast-charge bars while the unit
 * lives, plus a selection marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitWidget : MonoBehaviour
{
    [SerializeField] Image healthImage;
    [SerializeField] Image timerImage;
    [SerializeField] Image marker;

    [SerializeField] UnitBehaviour unit;
    Color timerColor;

    public void Refresh()
    {
        if (unit.alive)
        {
            healthImage.enabled = true;
            timerImage.enabled = true;

            healthImage.fillAmount = unit.stats.health.progress;
            timerImage.fillAmount = unit.casting.timerProgress;
            // Grey while the unit is frozen; otherwise the bar's own colour, saved in Awake.
            timerImage.color = unit.casting.frozen ? Color.grey : timerColor;
        } 
        else
        {
            healthImage.enabled = false;
            timerImage.enabled = false;
        }

        marker.enabled = unit.selected;
        // The marker shows only for the selected unit, red when it is alive and grey when it is
        // dead.
        marker.color = unit.alive? Color.red : Color.grey;
    }

    void Awake() { timerColor = timerImage.color; }

    void Update() { Refresh(); }
}
