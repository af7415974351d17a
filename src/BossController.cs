/*
 * Drives a boss enemy through a repeating six-turn cycle, acting once each time its casting module
 * reports ready. On the first three turns it claws a close enough target or walks toward it, as
 * the base enemy does. On the fourth turn it walks away, on the fifth it charges in place, and on
 * the sixth it randomly heals or fires a long shot before the cycle restarts. retreatCounter
 * carries the turn number between frames. Every ready turn picks an action and a cursor position,
 * then ends in Cast; a dead boss only hides its casting display.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class BossController : EnemyController
{
    protected float regMoveDist;
    /// <summary>
    /// Turn number within the cycle: 0 to 2 approach or attack, 3 retreats, 4 charges, and 5 heals
    /// or shoots, then resets to 0.
    /// </summary>
    protected int retreatCounter;

    protected override void Awake()
    {
        base.Awake();
        retreatCounter = 0;
    }

    protected override void Start()
    {
        base.Start();
        regMoveDist = (unit.stats.endurance.max*3)/5;
        // Replaces the base attackDistance, which comes from the Attack action, with the
        // BossAttack reach, so the approach logic measures against the claw spin.
        attackDistance = unit.casting.ReturnAction("BossAttack").radius;
    }

    protected override void Update()
    {
        if (unit.alive)
        {
            if (unit.casting.ready)
            {
                Vector3 cursorPosition;
                // Offset from the boss to the locked or nearest visible living player; it is
                // Vector3.zero when there is none, which counts as being in attack range.
                Vector3 enemyDistance = FindClosestEnemy();
                if (retreatCounter < 3 )
                {// if he hasnt attacked the given number of turns 
                    if(enemyDistance.magnitude < attackDistance || StaticMethods.ApproxDistValues(enemyDistance.magnitude, attackDistance))
                    {// if he can use his close range attack 
                        cursorPosition = transform.position + enemyDistance;
                        unit.casting.ActionSeek("BossAttack");
                        battleText.DisplayAttackMessage("Boss Zombie used Claw Spin", unit);
                    }
                    else if(unit.stats.endurance.max > attackDistance)
                    {
                        if(enemyDistance.magnitude <= unit.stats.endurance.max)
                        {// if He can get into range to use his attack
                            // Stops at the edge of attack range: with the target 8 away and
                            // attackDistance 3, the cursor lands 5 along the direction to the
                            // target.
                            cursorPosition = transform.position + (enemyDistance.normalized * (enemyDistance.magnitude - attackDistance));
                        }
                        else
                        {
                            cursorPosition = transform.position + (enemyDistance.normalized * unit.stats.endurance.max);
                        }
                        unit.casting.ActionSeek("Walk");
                    }
                    else
                    {
                        // Here endurance does not exceed attackDistance; with endurance 2,
                        // attackDistance 3 and the target 4 away, 5 > 4, so the boss walks 1.
                        if (unit.stats.endurance.max + attackDistance > enemyDistance.magnitude)
                        {
                            cursorPosition = transform.position + (enemyDistance.normalized * (enemyDistance.magnitude - attackDistance));
                        }
                        else
                        {
                            cursorPosition = transform.position + (enemyDistance.normalized * unit.stats.endurance.max);
                        }
                        unit.casting.ActionSeek("Walk");
                    }
                    unit.casting.MoveCursor(cursorPosition);
                    // Counts approach and attack turns alike, so the retreat comes after three
                    // turns no matter what was done on them.
                    retreatCounter++;
                }
                else if(retreatCounter == 3 )
                {//if the counter hits the max amount the boss will try and get away
                    // The retreat walk is chosen only when the target is within one full endurance
                    // move.
                    if (enemyDistance.magnitude < unit.stats.endurance.max || StaticMethods.ApproxDistValues(enemyDistance.magnitude, unit.stats.endurance.max))
                    {// if he has the movement needed to get away
                        // Negating the endurance length sends the cursor straight away from the
                        // target by the boss's full move.
                        cursorPosition = transform.position + (enemyDistance.normalized * -unit.stats.endurance.max);
                        unit.casting.MoveCursor(cursorPosition);
                        unit.casting.ActionSeek("Walk");
                    }
                    retreatCounter++;
                }
                else if(retreatCounter == 4)
                {//then the boss charges up a powerful attack for the next turn
                    // Charging targets the boss's own position.
                    cursorPosition = transform.position;
                    unit.casting.MoveCursor(cursorPosition);
                    unit.casting.ActionSeek("Charge");
                    battleText.DisplayAttackMessage("Boss Zombie is Charging...", unit);
                    retreatCounter++;
                }
                else// counter reset
                {
                    // Random.value lies in 0 to 1, so heal and shot are picked about equally
                    // often.
                    if (Random.value > 0.5)
                    {//when the boss has made it to the conter reset he randomly chooses between healing or attacking
                        cursorPosition = transform.position;
                        unit.casting.MoveCursor(cursorPosition);
                        unit.casting.ActionSeek("BossHeal");
                        battleText.DisplayAttackMessage("Boss Zombie used Heal", unit);
                    }
                    else
                    {
                        // Aims the shot at its full radius along the direction to the target,
                        // however far away the target is.
                        cursorPosition = transform.position + (enemyDistance.normalized * unit.casting.ReturnAction("BossShoot").radius);
                        unit.casting.MoveCursor(cursorPosition);
                        unit.casting.ActionSeek("BossShoot");
                        battleText.DisplayAttackMessage("Boss Zombie used Long Laser", unit);
                    }
                    retreatCounter = 0;
                }
                // Runs on every ready turn, after whichever branch set the action.
                unit.casting.Cast();
            }
        }
        else unit.casting.Hide();
    }
}
