using System.Globalization;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh copy of the start program's scene through typed commands.
/// </summary>
public abstract class Play
{
    protected readonly BattleScene scene = BattleScene.Build();

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.True(scene.Command(command), command);
    }

    protected UnitBehaviour Unit(string name) { return scene.units[name]; }

    protected float Health(string name) { return Unit(name).stats.health.state; }

    protected string Sound(string name) { return Unit(name).GetComponent<AudioSource>().played?.name; }

    protected string Message() { return GameObject.Find("BattleText")?.GetComponentInChildren<TextMeshProUGUI>().text; }

    protected void Place(string name, float x, float y) { Unit(name).transform.position = new Vector3(x, y, 0f); }

    /// <summary>Walks the overworld player into the trigger; the enemies' AI waits until released.</summary>
    protected void Battle()
    {
        Do("mouse 0 0", "Space", "wait 1.2");
        foreach (EnemyController ai in scene.enemies.GetComponentsInChildren<EnemyController>()) ai.enabled = false;
    }

    protected void KillEnemies()
    {
        foreach (UnitBehaviour enemy in scene.enemies.GetComponentsInChildren<UnitBehaviour>()) enemy.stats.health.state = 0f;
    }

    protected void Release(string name) { Unit(name).GetComponent<EnemyController>().enabled = true; }

    /// <summary>Selects the unit and its action with the keys, waits until it is ready, aims and casts.</summary>
    protected void Cast(string name, string action, float x, float y)
    {
        while (scene.party.unit != Unit(name)) Do("E");
        while (!Unit(name).casting.action.name.StartsWith(action)) Do("W");
        while (!Unit(name).casting.ready) Do("wait 0.02");
        Do(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", x, y), "Space");
    }

    /// <summary>Runs frames until the unit has taken its next turn.</summary>
    protected void Turn(string name)
    {
        CastingModule casting = Unit(name).casting;
        for (float last = -1f; casting.timerProgress > last;)
        {
            last = casting.timerProgress;
            Do("wait 0.02");
        }
    }
}
