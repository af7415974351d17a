using System.Collections;
using UnityEngine;

/// <summary>
/// This is the base enemy AI. On each ready turn it attacks the closest living, visible
/// Player-tagged unit if that unit is in reach, and otherwise walks toward it.
/// </summary>
public class EnemyController : MonoBehaviour
{
    
    protected UnitBehaviour unit;
    // The current enemy that is trying to be targeted
    protected GameObject target;
    // Pool of potential targets
    protected GameObject[] targets;
    protected GameObject[] allies;
    protected float attackDistance;
    protected float timer;
    // battle text that is generic to the enemy
    protected BattleText battleText;
    // if the sound has been played
    protected bool genericSoundPlayed;
    protected virtual void Awake()
    { 
        //Get the units that this controller is controling
        unit = GetComponent<UnitBehaviour>();

        // Targets and allies are captured once here, so units tagged later are never considered.
        // At least one Player-tagged object must exist at Awake, or the index throws.
        targets = GameObject.FindGameObjectsWithTag("Player");
        target = targets[0];
        allies = GameObject.FindGameObjectsWithTag("Enemy");
        // An object named Canvas carrying BattleText is required.
        battleText = GameObject.Find("Canvas").GetComponent<BattleText>();
    }

    protected virtual void Start()
    {
        // Subclasses may replace this reach in their own Start after calling base.
        attackDistance = unit.casting.ReturnAction("Attack").radius;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        //If we haven't lost yet (Are we still alive?)
        if (unit.alive)
        {
            //Is it time to act?
            if (unit.casting.ready)
            {
                //find target and what we are going to do about it
                Vector3 cursorPosition;
                Vector3 enemyDistance = FindClosestEnemy();
                // Distances that ApproxDistValues judges equal to the reach also count as in
                // range.
                if (enemyDistance.magnitude < attackDistance || StaticMethods.ApproxDistValues(enemyDistance.magnitude, attackDistance))
                {
                    //if we are close enough to the target attack it
                    cursorPosition = transform.position + enemyDistance;
                    battleText.DisplayAttackMessage("Robot used bash attack", unit);
                    unit.casting.ActionSeek("Attack");
                }
                else if (unit.stats.endurance.max > attackDistance)
                {
                    // if our endurance is enough let us move to the target
                    if (enemyDistance.magnitude <= unit.stats.endurance.max)
                    {
                        // if we need to move less than our max endurance
                        cursorPosition = transform.position + (enemyDistance.normalized * (enemyDistance.magnitude - attackDistance));
                    }
                    else
                    {
                        //if we need to move more than our max endurance
                        cursorPosition = transform.position + (enemyDistance.normalized * unit.stats.endurance.max);
                    }
                    unit.casting.ActionSeek("Walk");
                }
                else
                {
                    // our endurance is not enough so move close
                    if (unit.stats.endurance.max + attackDistance <= enemyDistance.magnitude)
                    {
                        // if we can't get into attackable distance
                        cursorPosition = transform.position + (enemyDistance.normalized * unit.stats.endurance.max);
                    }
                    else
                    {
                        // if we can get in attackable distance
                        cursorPosition = transform.position + (enemyDistance.normalized * (enemyDistance.magnitude - attackDistance));
                    }
                    unit.casting.ActionSeek("Walk");
                }
                //move the cursor to our targeted location
                unit.casting.MoveCursor(cursorPosition);
                unit.casting.Cast();
            }
        }
        else unit.casting.Hide();
    }

    protected virtual Vector3 FindClosestEnemy()
    {
        Vector3 enemyLocation = Vector3.zero;
        // A living locked target wins over distance and over invisibility.
        Transform lockedTarget = unit.casting.GetLockedTarget();

        if(lockedTarget != null && lockedTarget.GetComponent<UnitBehaviour>().alive)
        {
            return lockedTarget.position - transform.position;
        }

        ArrayList livingTargets = new ArrayList();
        
        foreach (var targ in targets)
        {
            // Dead units are skipped, and so are units with invisibility time above 0.
            if (targ.GetComponent<UnitBehaviour>().alive && targ.GetComponent<CastingModule>().GetInvisibilityTime() <= 0)
            {
                livingTargets.Add(targ);
            }
        }
        // With no candidate the result is the zero vector. The callers' range check treats it as
        // in reach whenever reach is positive, so the cursor lands on the unit itself.
        if (livingTargets.Count > 0) {
            target = (GameObject)livingTargets[0];
            Vector3 distance = target.transform.position - transform.position;
            foreach (GameObject targ in livingTargets)
            {
                // A strict comparison keeps the earliest unit in the array when distances tie.
                if ((targ.transform.position - transform.position).magnitude < distance.magnitude)
                {
                    // compare vectors since Vector3 has a .magnitude
                    target = targ;
                    distance = target.transform.position - transform.position;
                }
            }
            enemyLocation = distance;
        }
        return enemyLocation;
    }

    protected virtual Vector3 FindClosestAlly()
    {
        Vector3 allyLocation = Vector3.zero;
        ArrayList livingAllies = new ArrayList();

        foreach (var ally in allies)
        {
            // The unit excludes itself. This search writes the same target field as the enemy
            // search, so whichever ran last wins.
            if (ally.GetComponent<UnitBehaviour>().alive && ally != gameObject) {
                livingAllies.Add(ally);
            }
        }
        if (livingAllies.Count > 0) {
            target = (GameObject)livingAllies[0];
            Vector3 distance = target.transform.position - transform.position;
            foreach (GameObject ally in livingAllies)
            {
                if ((ally.transform.position - transform.position).magnitude < distance.magnitude)
                {
                    // compare vectors since Vector3 has a .magnitude
                    target = ally;
                    distance = target.transform.position - transform.position;
                }
            }
            allyLocation = distance;
        }
        return allyLocation;
    }
}
