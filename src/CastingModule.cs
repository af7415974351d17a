/*
 * Runs a unit's actions: it keeps the list of timed actions the unit can use, charges a single
 * cast timer, and aims and fires the selected action through two child discs. The action disc
 * shows reach and arc, and the cursor disc marks the aim. Awake clones the disc prefabs and seeds
 * the list from basicActions, and Start swaps each action for a clone and sets the charge rate
 * from the unit's speed. Callers pick an action with Transition or ActionSeek, aim with
 * MoveCursor, then call Cast, which fires only when ready and uses Sweep to choose targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CastingModule : MonoBehaviour
{
    [Header("Prefabs")]
    [SerializeField] GameObject actionDisc;
    [SerializeField] public GameObject cursorDisc;

    [Header("Settings")]
    [SerializeField] string targetTag;

    /// <summary>
    /// Loaded before any other action, and RemoveAction refuses to drop them, so the unit keeps
    /// them when its gear changes.
    /// </summary>
    [SerializeField] TimedAction[] basicActions;

    List<TimedAction> _actions;

    public List<TimedAction> actions { get { return _actions; } }
    /// <summary>
    /// Public, but within this class it is moved only by Transition, ActionSeek and RemoveAction;
    /// action reads _actions[_index] with no bounds check.
    /// </summary>
    public int _index;
    public int index { get { return _index; } }

    public TimedAction action
    {
        get
        {
            // An empty list gives null, which Update and Sweep treat as nothing to charge or hit.
            if (_actions.Count <= 0) return null;
            else return _actions[_index];
        }
    }

    float timer;
    /// <summary>
    /// The timer runs from 0 up to this fixed 10 and timerProgress divides by it, so progress is a
    /// 0 to 1 fraction; e.g. timer 2.5 gives 0.25.
    /// </summary>
    float timerMaxValue = 10f;
    public float timerProgress { get { return timer / timerMaxValue; } }

    /// <summary>
    /// Charge per second, set to half the unit's maximum speed; e.g. a speed max of 4 gives 2 per
    /// second, so the 10-point timer fills in 5 seconds.
    /// </summary>
    float timerSpeed;

    Material actionDiscMaterial;

    Transform lockedTarget;
    float targetLockTimer;
    /// <summary>
    /// Counts down in Update while positive; Cast sets it to -1 to end invisibility early.
    /// </summary>
    float invisibilityTime;

    /// <summary>
    /// Parallel lists: activeBuffTimers[i] holds the seconds left for activeBuffs[i], so both must
    /// be added to and removed from at the same index.
    /// </summary>
    List<StatMod> activeBuffs = new List<StatMod>();
    List<float> activeBuffTimers = new List<float>();

    public bool AddAction(TimedAction action)
    {
        if (!action) return false;

        // Duplicates are rejected, so each action appears once.
        if (!_actions.Contains(action))
        {
            _actions.Add(action);
            return true;
        }

        return false;
    }

    public bool RemoveAction(TimedAction action)
    {
        if (!action) return false;

        // Basic actions are never removed, which is why ClearActions leaves them in place.
        if (CowTools.Locate<TimedAction>(action, basicActions) >= 0)
            return false;

        int index = CowTools.Locate<TimedAction>(action, _actions);
        if (index >= 0)
        {
            _actions.Remove(action);

            // If the selected action or one before it was removed, the selection steps back one
            // and wraps, so it stays inside the shorter list.
            if (_index >= index) Transition(-1);

            return true;
        }

        return false;
    }

    public void ClearActions()
    {
        // A removal shifts the rest down, so i steps back to check the item that moved into slot
        // i; basic actions fail to remove and are stepped over.
        for (int i = 0; i < _actions.Count; i++)
        {
            if (RemoveAction(_actions[i])) i--;
        }
    }

    public void FillActions(List<TimedAction> actions)
    {
        // Rebuild order: clear, re-add the basics, then the given actions, with AddAction dropping
        // duplicates.
        ClearActions();

        foreach (TimedAction action in basicActions)
            AddAction(action);

        foreach (TimedAction action in actions)
            AddAction(action);

        // this.actions is needed because the parameter shadows the property; each entry becomes
        // its own instance before SetValues binds it to this unit, so per-unit values are set on a
        // copy rather than on the object passed in.
        for (int i = 0; i < this.actions.Count; i++)
        {
            this.actions[i] = Instantiate(this.actions[i]);
            this.actions[i].SetValues(transform);
        }
    }

    public void Show() { actionDisc.SetActive(true); cursorDisc.SetActive(true); }
    public void Hide() { actionDisc.SetActive(false); cursorDisc.SetActive(false); }
    /// <summary>
    /// Only empties the charge; the unit must recharge fully before ready is true again.
    /// </summary>
    public void Reset() { timer = 0f; }

    bool freeze_co = false;
    // Counts the freezes begun, so only the latest timed one ends a freeze.
    int freezeCount;
    public bool frozen { get { return freeze_co; } }
    /// <summary>
    /// An untimed Freeze also bumps freezeCount, so a timed freeze still waiting cannot lift it.
    /// </summary>
    IEnumerator Freeze_CO(float duration)
    {
        int count = ++freezeCount;
        freeze_co = true;
        yield return new WaitForSeconds(duration);
        if (count == freezeCount) freeze_co = false;
    }
    /// <summary>
    /// A duration of zero or less freezes until Unfreeze; a timed freeze is ignored while already
    /// frozen, so it neither shortens nor extends a running freeze.
    /// </summary>
    public void Freeze(float duration = 0f)
    {
        if (duration <= 0f)
        {
            freezeCount++;
            freeze_co = true;
        }
        else if (!freeze_co)
            StartCoroutine(Freeze_CO(duration));
    }

    /// <summary>
    /// Lifts any freeze at once, timed or not.
    /// </summary>
    public void Unfreeze() { freeze_co = false; }

    public void AddBuff(StatMod mod, float duration)
    {
        // An equal mod already active (same stat, same op, roughly the same magnitude) only has
        // its timer reset to the new duration, so the same buff does not stack.
        for (int i=0; i<activeBuffs.Count; i++)
        {
            if (activeBuffs[i].Equals(mod))
            {
                activeBuffTimers[i] = duration;
                return;
            }
        }

        StatsModule stats = gameObject.GetComponent<StatsModule>();

        activeBuffs.Add(mod);
        activeBuffTimers.Add(duration);
        stats.AddMod(mod);

        // Speed mods change the charge rate, so timerSpeed is recomputed after the mod is applied.
        if (mod.name == StatName.SPEED)
            timerSpeed = gameObject.GetComponent<UnitBehaviour>().stats.speed.max * 0.5f;

        // Every action re-reads the unit's stats; when the selected action's name contains Walk,
        // the disc is resized to its radius.
        for (int j = 0; j < actions.Count; j++)
        {
            actions[j].SetValues(transform);

            if (this.action.name.Contains("Walk"))
            {
                Vector3 cursorScale = new Vector3(2 * action.radius, 2 * action.radius, 1f);
                actionDisc.transform.localScale = cursorScale;
            }
        }
    }

    public void RemoveBuff(StatMod mod)
    {
        // Only undoes the stat mod; the entry must also be dropped from activeBuffs and
        // activeBuffTimers, as Update does.
        StatsModule stats = gameObject.GetComponent<StatsModule>();

        stats.RemoveMod(mod);

        if (mod.name == StatName.SPEED)
            timerSpeed = gameObject.GetComponent<UnitBehaviour>().stats.speed.max * 0.5f;

        for (int i = 0; i < actions.Count; i++)
        {
            actions[i].SetValues(transform);

            if (this.action.name.Contains("Walk"))
            {
                Vector3 cursorScale = new Vector3(2 * action.radius, 2 * action.radius, 1f);
                actionDisc.transform.localScale = cursorScale;
            }
        }
    }

    public void SetLockedTarget(Transform aggroedTarget, float aggroDuration)
    {
        // Update clears lockedTarget when aggroDuration runs out; a duration of zero or less never
        // counts down, so that lock stays until set again.
        lockedTarget = aggroedTarget;
        targetLockTimer = aggroDuration;
    }

    public Transform GetLockedTarget()
    {
        return lockedTarget;
    }

    public float GetInvisibilityTime()
    {
        return invisibilityTime;
    }

    public void SetInvisibilityTime(float invisDuration)
    {
        invisibilityTime = invisDuration;
    }

    public void Transition(int indexStep)
    {
        // With an empty list there is nothing to select, and the modulo below would divide by
        // zero.
        if (_actions.Count <= 0) return;
       
        _index += indexStep;
        // Wraps both ways; e.g. with 4 actions, index 3 plus 1 gives 4 % 4 = 0, and index 0 minus
        // 1 gives 4 + -1 = 3.
        _index = _index >= 0 ? _index % _actions.Count : _actions.Count + _index;
       
        // A null slot hides the disc by scaling it to zero.
        if (!action)
        {
            actionDisc.transform.localScale = Vector3.zero;
            return;
        }

        // The disc diameter is twice the action radius; _Arc tells the shader how wide a sector to
        // draw.
        Vector3 cursorScale = new Vector3(2 * action.radius, 2 * action.radius, 1f);
        actionDisc.transform.localScale = cursorScale;
        actionDiscMaterial.SetFloat("_Arc", action.arc);
    }

    public void ActionSeek(string actionName)
    {
        if (actions.Count <= 0) return;

        for (int i = 0; i < actions.Count; i++)
        {
            // Strips the "(Clone)" suffix that Unity adds on Instantiate, renaming the action in
            // place, so names match the plain names callers pass in.
            actions[i].name = actions[i].name.Replace("(Clone)", "").Trim();
            if (actions[i].name == actionName)
            {
                _index = i;
                break;
            }
        }

        // If no name matched, _index is unchanged and the disc is refreshed for the current
        // action.
        if (!action)
        {
            actionDisc.transform.localScale = Vector3.zero;
            return;
        }

        Vector3 cursorScale = new Vector3(2 * action.radius, 2 * action.radius, 1f);
        actionDisc.transform.localScale = cursorScale;
        actionDiscMaterial.SetFloat("_Arc", action.arc);
    }

    /// <summary>
    /// Uses the same name match as ActionSeek, but returns the action without selecting it; null
    /// when nothing matches.
    /// </summary>
    public TimedAction ReturnAction(string actionName)
    {
        if (actions.Count <= 0) return null;

        for (int i = 0; i < actions.Count; i++)
        {
            actions[i].name = actions[i].name.Replace("(Clone)", "").Trim();
            if (actions[i].name == actionName)
            {
                return actions[i];
            }
        }

        return null;
    }

    public void MoveCursor(Vector3 position)
    {
        cursorDisc.transform.position = transform.localToWorldMatrix * position;

        // The disc goes back onto the unit on each call, so with a zero casting radius it stays
        // centred there.
        actionDisc.transform.position = gameObject.transform.position;
        Vector2 actionDiscPos = actionDisc.transform.position;

        position = position - (Vector3)actionDiscPos;
        // Angle of the aim around the disc, in radians from the x axis, passed to the shader to
        // turn the arc.
        float phaseRadians = Mathf.Atan2(position.y, position.x);
        actionDiscMaterial.SetFloat("_Phase", phaseRadians);

        // Actions with a casting radius move the disc from the unit toward the aim. The flat
        // offset is kept when shorter than castingRadius and otherwise cut to that length; e.g.
        // castingRadius 3 and an offset of length 5 put the disc 3 units out along it.
        if (!Mathf.Approximately(0, action.castingRadius))
        {
            Vector3 actionDiscPosition = actionDiscPos;
            Vector3 actorToActionPosVector = position - (gameObject.transform.position - actionDiscPosition);
            actorToActionPosVector.z = 0f;
            if (actorToActionPosVector.magnitude < action.castingRadius)
                actionDisc.transform.position = gameObject.transform.position + actorToActionPosVector;
            else
            {
                var actorToActionPosUnitVector = actorToActionPosVector.normalized;
                actionDisc.transform.position = gameObject.transform.position + action.castingRadius * actorToActionPosUnitVector;
            }
               
        }
    }

    public List<Transform> Sweep()
    {
        if (!action) return new List<Transform>();

        Vector2 actionDiscPosition = actionDisc.transform.position;

        // A cast with zero direction acts as an overlap test, returning every collider that
        // touches the circle of action.radius around the disc.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(actionDiscPosition, action.radius, Vector2.zero);
        List<Transform> enemiesHit = new List<Transform>();

        foreach (RaycastHit2D hit in hits)
        {
            Transform entityHit = hit.transform;

            if (entityHit == transform && !action.canHitSelf) continue;

            // Calculate two limiting angles (clockwise and counter-clockwise)
            // against which we'll test the angle of the hit object (entity).
            Vector2 objectPosition = entityHit.position;
            Vector2 vectorFromActionObj = objectPosition - actionDiscPosition;

            var cursorPosition = cursorDisc.transform.position;
            Vector2 vectorFromActionCursor = (Vector2)cursorPosition - actionDiscPosition;

            float actionObjAngle = Mathf.Atan2(vectorFromActionObj.y, vectorFromActionObj.x);
            float actionCursorAngle = Mathf.Atan2(vectorFromActionCursor.y, vectorFromActionCursor.x);
            float angleDifference = Mathf.Abs(actionObjAngle - actionCursorAngle);
            // Atan2 wraps at a half turn, so the difference is taken the short way round.
            if (angleDifference > Mathf.PI) angleDifference = 2f * Mathf.PI - angleDifference;
            // arc is the half-width as a fraction of a half turn; e.g. arc 0.25 gives π/4, which
            // accepts hits within 45° either side of the aim (90° in all), and arc 1 covers the
            // whole circle.
            float maxAngle = action.arc * Mathf.PI;

            Ray CCWray = new Ray(actionDiscPosition, new Vector2(Mathf.Cos(actionCursorAngle + maxAngle), Mathf.Sin(actionCursorAngle + maxAngle)));
            Ray CWray = new Ray(actionDiscPosition, new Vector2(Mathf.Cos(actionCursorAngle - maxAngle), Mathf.Sin(actionCursorAngle - maxAngle)));
            
            // A hit outside the arc still counts if its collider bounds cross either edge ray, so
            // bodies straddling the edge of the sector are included.
            if (angleDifference > maxAngle && 
                !entityHit.GetComponent<Collider2D>().bounds.IntersectRay(CCWray) && 
                !entityHit.GetComponent<Collider2D>().bounds.IntersectRay(CWray))
                continue;

            enemiesHit.Add(entityHit);

            // Stops once maxTargetCount targets are collected; because the check follows an add, a
            // maxTargetCount of 0 never matches and sets no cap.
            if (enemiesHit.Count == action.maxTargetCount) break;
        }

        return enemiesHit;
    }

    public void Cast()
    {
        if (!ready) return;

        List<Transform> targetsHit = Sweep();
        int validHits = 0;

        // With too few targets nothing fires, and the timer keeps its charge.
        if (targetsHit.Count < action.minTargetCount) return;

        // Actions needing no targets are aimed at a point: they fire with a null target only when
        // the cursor lies within action.radius of the disc, or about on its edge.
        if (action.minTargetCount == 0)
        {
            var magnitude = (cursorDisc.transform.position - actionDisc.transform.position).magnitude;
            var radiusCondition = magnitude < action.radius || StaticMethods.ApproxDistValues(magnitude, action.radius);
            
            if (radiusCondition && action.Action(transform, null, cursorDisc.transform.position))
            {
                SendMessage("CastingSound", action, SendMessageOptions.DontRequireReceiver);
                validHits++;
            }
        }
        else
        {
            // Each target gets its own Action call, and the sound plays once, on the first
            // success.
            foreach (Transform t in targetsHit)
            {
                if (action.Action(transform, t, cursorDisc.transform.position))
                {
                    if (validHits == 0)
                        SendMessage("CastingSound", action, SendMessageOptions.DontRequireReceiver);

                    validHits++;
                }
            }
        }

        // Any success spends the charge; units tagged Enemy spend it even when every Action call
        // failed.
        if (validHits > 0 || CompareTag("Enemy"))
        {
            timer = 0f;

            // Casting anything but a Walk or Invisibility action ends a running invisibility by
            // setting it to -1.
            if (!action.name.Contains("Walk") && !action.name.Contains("Invisibility") && invisibilityTime > 0f)
                invisibilityTime = -1;
        }
    }

    /// <summary>
    /// Update clamps timer to exactly timerMaxValue, so progress reaches 1 and the approximate
    /// check holds once the timer is fully charged.
    /// </summary>
    public bool ready { get { return !freeze_co && Mathf.Approximately(timerProgress, 1f); } }

    void Awake()
    {
        // Replaces the prefab references with child instances, so each unit has its own discs,
        // which move with it.
        actionDisc = Instantiate(actionDisc, transform.position, Quaternion.identity);
        actionDisc.transform.SetParent(transform);
        cursorDisc = Instantiate(cursorDisc, transform.position, Quaternion.identity);
        cursorDisc.transform.SetParent(transform);

        // Renderer.material gives this disc its own material copy, so _Arc and _Phase set here
        // affect only this unit's disc.
        actionDiscMaterial = actionDisc.GetComponent<SpriteRenderer>().material;

        // Starts with the basic actions only; Start then replaces each one with a clone.
        _actions = new List<TimedAction>();
        for (int i = 0; i < basicActions.Length; i++)
            _actions.Add(basicActions[i]);
    }

    void Start()
    {
        // Enemies still aim with the cursor disc, but it is not drawn.
        if (gameObject.CompareTag("Enemy"))
        {
            cursorDisc.GetComponent<SpriteRenderer>().enabled = false;
        }

        for (int i = 0; i < actions.Count; i++)
        {
            actions[i] = Instantiate(actions[i]);
            actions[i].SetValues(transform);
        }

        timerSpeed = this.gameObject.GetComponent<UnitBehaviour>().stats.speed.max * 0.5f;
        // Sizes the disc and sets its arc for the first action.
        Transition(0);
    }

    void Update()
    {
        // Update timer
        if (!freeze_co && action && timer < timerMaxValue)
        {
            // Charging pauses while frozen or when no action is selected; overshoot on the last
            // frame is clamped, so the timer ends exactly at the maximum.
            timer += Time.deltaTime * timerSpeed;
            if (timer > timerMaxValue) timer = timerMaxValue;
        }

        // Update active buff timers
        for (int i = 0; i < activeBuffs.Count; i++)
        {
            // Expired buffs are undone and dropped from both lists at the same index, and i steps
            // back to visit the entry that shifted into slot i.
            activeBuffTimers[i] -= Time.deltaTime;

            if (activeBuffTimers[i] <= 0f)
            {
                RemoveBuff(activeBuffs[i]);
                activeBuffs.RemoveAt(i);
                activeBuffTimers.RemoveAt(i);
                i--;
            }
        }

        // Target lock timer
        if (targetLockTimer > 0f)
        {
            targetLockTimer -= Time.deltaTime;

            if (targetLockTimer <= 0f)
            {
                lockedTarget = null;
                targetLockTimer = 0f;
            }
        }

        // Counts down while positive and may stop a little below zero.
        if (invisibilityTime > 0f) invisibilityTime -= Time.deltaTime;
    }
}
