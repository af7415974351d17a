/*
 * Ties a unit's stats, inventory and casting modules together and moves the unit. Awake fetches
 * the three components. Start subscribes Refresh to the inventory's equip and unequip events, so
 * each change rebuilds stat modifiers and casting actions from the inventory. Walk runs a
 * coroutine that eases the unit toward a destination over about 1/speed seconds while holding the
 * casting cursor on it. The walk_co flag blocks a second walk until the first finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(StatsModule))]
[RequireComponent(typeof(InventoryModule))]
[RequireComponent(typeof(CastingModule))]
public class UnitBehaviour : MonoBehaviour
{
    [SerializeField]
    private Sprite _icon;
    public Sprite icon { get { return _icon; } }

    private StatsModule     _stats;
    public StatsModule      stats { get { return _stats; } }
    private InventoryModule _inventory;
    public InventoryModule  inventory { get { return _inventory; } }
    private CastingModule   _casting;
    public CastingModule    casting { get { return _casting; } }

    /// <summary>
    /// Alive while the health stat's progress is above zero.
    /// </summary>
    public bool alive { get { return _stats.health.progress > 0f; } }

    private bool            _selected;
    public bool             selected { get { return _selected; } set { _selected = value; } }

    private void Refresh()
    {
        _stats.FillMods(_inventory.GetMods());
        _casting.FillActions(_inventory.GetActions());
    }

    private bool            walk_co;
    public bool             walking { get { return walk_co; } }
    public IEnumerator Walk_CO(Vector2 destination)
    {
        walk_co = true;
        Vector2 path = destination - (Vector2)transform.position;
        // Example: a speed state of 2 gives a half-second walk.
        float motionDuration = 1f / stats.speed.state;
        float timer = 0f;
        while (!Mathf.Approximately(path.magnitude, 0f))
        {
            // Clamping keeps the lerp factor at most 1, so once the timer passes the duration the
            // unit lands exactly on the destination and the loop ends.
            if (timer > motionDuration) timer = motionDuration;
            _casting.MoveCursor(destination);
            // Lerping from the current position each frame makes the motion ease out rather than
            // move at a constant rate.
            transform.position = Vector2.Lerp(transform.position, destination, timer / motionDuration);
            path = destination - (Vector2)transform.position; 
            timer += Time.deltaTime;
            yield return null;
        }
        walk_co = false;
    }

    public void Walk(Vector2 destination)
    {
        // A call made during a walk is dropped, not queued.
        if (!walk_co)
            StartCoroutine(Walk_CO(destination));
    }

    private void Awake()
    {
        _stats = GetComponent<StatsModule>();
        _inventory = GetComponent<InventoryModule>();
        _casting = GetComponent<CastingModule>();
    }

    private void Start()
    {
        _inventory.onEquip.AddListener(Refresh);
        _inventory.onUnequip.AddListener(Refresh);
    }
}
