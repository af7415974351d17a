using UnityEngine;

public class HealZombieController : EnemyController
{
    protected float maxShootDist;
    protected float minShootDist;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        maxShootDist = unit.casting.ReturnAction("ZombieHealRay").radius;
        // The zombie heals only inside a band from three quarters of the ray radius up to the full
        // radius. A radius of 8 gives a band of 6 to 8.
        minShootDist = (unit.casting.ReturnAction("ZombieHealRay").radius * 3) / 4;
    }

    // Update is called once per frame
    protected override void Update()
    {
        //If we haven't lost yet (Are we still alive?)
        if (unit.alive)
        {
            //Is it time to act?
            if (unit.casting.ready)
            {
                // With no other living ally this is zero. Its magnitude falls below minShootDist
                // when the radius is positive, so the unit takes a walk with zero direction and
                // the cursor stays on itself.
                Vector3 distanceToAlly = FindClosestAlly();
                Vector3 cursorPosition;

                // if within the radius of the ally it heals
                if (((maxShootDist > distanceToAlly.magnitude) || StaticMethods.ApproxDistValues(distanceToAlly.magnitude, maxShootDist))
                    && ((distanceToAlly.magnitude > minShootDist)
                    || StaticMethods.ApproxDistValues(distanceToAlly.magnitude, minShootDist)))
                {
                    cursorPosition = transform.position + distanceToAlly;
                    battleText.DisplayAttackMessage("Heal Zombie used Healing Ray", unit);
                    unit.casting.ActionSeek("ZombieHealRay");
                }
                else
                {
                    // if outside the radius of his ally it moves closer if poseable
                    if (distanceToAlly.magnitude > maxShootDist)
                    {

                        // With radius 8 and endurance 5, an ally 10 away needs a walk of 2 to
                        // reach the band edge. An ally 20 away gets a full 5-unit walk.
                        if (unit.stats.endurance.max + maxShootDist > distanceToAlly.magnitude)
                        { // if he moves far enough to use his shoot range
                            cursorPosition = transform.position + (distanceToAlly.normalized * (distanceToAlly.magnitude - maxShootDist));
                        }
                        else
                        {// if he can't use his shoot range
                            cursorPosition = transform.position + (distanceToAlly.normalized * unit.stats.endurance.max);
                        }
                        unit.casting.ActionSeek("Walk");
                    }
                    else
                    {// if he is too close to his ally so he moves back.  He will always try to move back to the max of his endurance
                        if (unit.stats.endurance.max > maxShootDist - distanceToAlly.magnitude) {
                            // The offset is negative here, so the unit steps away until it is
                            // maxShootDist from the ally. With the ally 2 away and radius 8, it
                            // steps back 6.
                            cursorPosition = transform.position + (distanceToAlly.normalized * (distanceToAlly.magnitude - maxShootDist));
                        }
                        else {
                            cursorPosition = transform.position + (distanceToAlly.normalized * - unit.stats.endurance.max);
                        }
                        unit.casting.ActionSeek("Walk");
                    }
                }

                unit.casting.MoveCursor(cursorPosition);
                unit.casting.Cast();
            }
        }
        else unit.casting.Hide();
    }
}
