/*
 * Party overview redrawn every frame: a row of unit icons with the current unit highlighted and
 * dead units greyed out, and, for a living current unit, its action icons with the selected action
 * highlighted.
 */
using UnityEngine;
using TMPro;

public class PartyScreen : Screen
{
    [SerializeField] GameObject unitsPanel;
    [SerializeField] GameObject actionsPanel;
    IconWidget[] unitWidgets;
    IconWidget[] actionWidgets;

    PartyController partyController;

    public void Refresh()
    {
        // Each widget is blanked and unhighlighted first, so widgets past the end of the party or
        // the action list show nothing from an earlier frame.
        for (int i = 0; i < unitWidgets.Length; i++)
        {
            unitWidgets[i].Bind(CowTools.nullSprite);
            unitWidgets[i].Unhighlight();

            if (i < partyController.units.Length)
            {
                unitWidgets[i].Bind(partyController.units[i].icon);
                if (!partyController.units[i].alive)
                    unitWidgets[i].Greyout();
            }
        }

        unitWidgets[partyController.index].Highlight();

        // When the current unit is dead, the whole actions panel is hidden instead.
        if (partyController.unit.alive)
        {
            actionsPanel.SetActive(true);

            for (int i = 0; i < actionWidgets.Length; i++)
            {
                actionWidgets[i].Bind(CowTools.nullSprite);
                actionWidgets[i].Unhighlight();

                if (i < partyController.unit.casting.actions.Count)
                    actionWidgets[i].Bind(partyController.unit.casting.actions[i].icon);
            }

            actionWidgets[partyController.unit.casting.index].Highlight();
        }
        else
            actionsPanel.SetActive(false);
    }

    public void Bind(PartyController partyController) { this.partyController = partyController; }

    void Awake()
    {
        unitWidgets = unitsPanel.GetComponentsInChildren<IconWidget>();
        actionWidgets = actionsPanel.GetComponentsInChildren<IconWidget>();
    }

    void Update() { Refresh(); }
}
