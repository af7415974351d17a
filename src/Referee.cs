using UnityEngine;

/// <summary>
/// Starts the battle once the overworld player enters the BattleTrigger below it, and ends it when
/// either side has no living unit left.
/// </summary>
public class Referee : MonoBehaviour
{
    [SerializeField] GameObject overworldPlayer;
    [SerializeField] PartyController party;
    // All enemies sit under this one object, so all are active before their Awake looks for allies.
    [SerializeField] GameObject enemies;
    [SerializeField] GameObject lootdrop;

    public bool inBattleTrigger;
    bool started;
    bool ended;
    UnitBehaviour[] enemyUnits;

    void Update()
    {
        if (!started)
        {
            if (inBattleTrigger) StartBattle();
            return;
        }
        if (ended) return;

        if (!AnyAlive(enemyUnits))
        {
            ended = true;
            party.endgameDisable();
            lootdrop.SetActive(true);
        }
        else if (!AnyAlive(party.units))
        {
            ended = true;
            party.endgameDisable();
        }
    }

    void StartBattle()
    {
        started = true;
        overworldPlayer.SetActive(false);
        party.gameObject.SetActive(true);
        enemies.SetActive(true);
        enemyUnits = enemies.GetComponentsInChildren<UnitBehaviour>();
    }

    static bool AnyAlive(UnitBehaviour[] units)
    {
        foreach (UnitBehaviour unit in units)
            if (unit.alive) return true;
        return false;
    }
}
