/*
 * Checks the rules the jobs rest on. These are the damage floor, the sweep's arc and target count,
 * and how invisibility, freezes and buffs end or overlap. They also cover what the inventory
 * refuses, and what a foreign collider, a party wipe or cancelling the loot leave behind. Each
 * fact builds its state with the same Play helpers and asserts exact numbers derived from the base
 * stats.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void DamageFloorMagicFreezeAndAggro()
    {
        Battle();
        Place("Boss Zombie", -3f, 0f);
        Cast("Mage", "Attack", -3f, 0f);
        // Damage is floored at 1, so the Boss goes from 80 to 79.
        Assert.Equal(80f - 1f, Health("Boss Zombie"));
        Place("Boss Zombie", 20f, 20f);
        Place("Robot", -1f, 0f);
        Cast("Mage", "Frost Bolt", -1f, 0f);
        // Frost Bolt deals 14 − 2 = 12, leaving 28, and also freezes the Robot.
        Assert.Equal(40f - (14f - 2f), Health("Robot"));
        Assert.True(Unit("Robot").casting.frozen);
        Place("Robot", -3f, 2f);
        Cast("Knight", "Taunt", -3f, 2f);
        // Locked on the Knight, the Robot hits it and not the closer Mage.
        Place("Robot", -3.5f, 0.9f);
        Do("wait 2");
        Release("Robot");
        Turn("Robot");
        Assert.Equal(60f - (10f - 6f), Health("Knight"));
    }

    [Fact]
    public void SweepKeepsTheArcTheTargetCountAndNotSelf()
    {
        Battle();
        Place("Robot", -3f, 2f);
        Place("Boss Zombie", -3.2f, 1.2f);
        Place("Heal Zombie", -3f, 2.9f);
        Place("Mage", -5f, 2f);
        Cast("Knight", "Taunt", -2f, 2f);
        // The Taunt sweep takes 3 from the Robot and the floor of 1 from the Boss. The Heal Zombie
        // stays at 35, and the Mage and the Knight itself are untouched.
        Assert.Equal(40f - 3f, Health("Robot"));
        Assert.Equal(80f - 1f, Health("Boss Zombie"));
        Assert.Equal(35f, Health("Heal Zombie"));
        Assert.Equal(40f, Health("Mage"));
        Assert.Equal(60f, Health("Knight"));
        // Aimed straight left, a target a hair below the line is inside the arc.
        Place("Boss Zombie", 20f, 20f);
        Place("Heal Zombie", 20f, 22f);
        Place("Mage", 20f, 24f);
        Place("Robot", -5.4f, 1.9f);
        Cast("Knight", "Attack", -6f, 2f);
        // A hit of 12 − 3 = 9 leaves 28.
        Assert.Equal(37f - 9f, Health("Robot"));
        // A target 60 degrees below the aim, outside the arc's 45, is hit where its collider crosses the edge.
        Place("Robot", -3.35f, 0.874f);
        Cast("Knight", "Attack", -2f, 2f);
        // Another 9 brings it to 19.
        Assert.Equal(28f - 9f, Health("Robot"));
    }

    [Fact]
    public void InvisibilityEndsWithANonWalkActionAndAnEnemyResetsOnAMiss()
    {
        Battle();
        Cast("Rogue", "Invisibility", -4f, -2f);
        Cast("Rogue", "Walk", -3f, -2f);
        Do("wait 0.5");
        // A walk keeps invisibility running; the attack that follows ends it.
        Assert.True(Unit("Rogue").casting.GetInvisibilityTime() > 0f);
        Place("Robot", -2f, -2f);
        Cast("Rogue", "Attack", -2f, -2f);
        Assert.True(Unit("Robot").stats.health.state < 40f);
        Assert.True(Unit("Rogue").casting.GetInvisibilityTime() <= 0f);
        // An enemy's walk beyond its radius lands nothing, yet resets its timer.
        CastingModule robot = Unit("Robot").casting;
        robot.MoveCursor(new Vector3(10f, -2f, 0f));
        while (!robot.ready) Do("wait 0.02");
        robot.Cast();
        // A player's walk out of range earlier kept ready; here the enemy's timer is back at 0.
        Assert.Equal(0f, robot.timerProgress);
    }

    [Fact]
    public void FreezesNeitherExtendNorLiftEachOther()
    {
        Battle();
        CastingModule robot = Unit("Robot").casting;
        // Freeze(2) and then Freeze(5) a second later leave the Robot free at 2.1 seconds, so the
        // second freeze did not extend the first.
        robot.Freeze(2f);
        Do("wait 1");
        robot.Freeze(5f);
        Do("wait 1.1");
        Assert.False(robot.frozen);
        // The end of an older timed freeze lifts neither a freeze until Unfreeze nor a newer one.
        robot.Freeze(2f);
        Do("wait 1");
        // The untimed Freeze holds past the earlier 2-second end and lasts until Unfreeze.
        robot.Freeze();
        Do("wait 1.1");
        Assert.True(robot.frozen);
        robot.Unfreeze();
        robot.Freeze(2f);
        Do("wait 1");
        robot.Unfreeze();
        // The Freeze(2) from one second earlier would end at 2 seconds, yet the Robot is still
        // frozen at 2.1 under this newer one.
        robot.Freeze(2f);
        Do("wait 1.1");
        Assert.True(robot.frozen);
    }

    [Fact]
    public void BuffsPassOnlyWithinATagAndAnEqualOneResetsItsTime()
    {
        Battle();
        Unit("Mage").inventory.Equip(0);
        Place("Robot", -3f, 0f);
        // Haste cast on the Robot leaves its speed at 2.
        Cast("Mage", "Haste", -3f, 0f);
        Assert.Equal(2f, Unit("Robot").stats.speed.max);
        StatMod haste = ((TimedBuff)scene.lootItem.action).mod;
        Unit("Mage").casting.AddBuff(haste, 10f);
        Do("wait 6");
        // The same Haste again at 6 seconds keeps speed at 8, not 10, and restarts its 10 seconds.
        // It is still 8 at 12 seconds and back to the boots' 6 at 16.1.
        Unit("Mage").casting.AddBuff(haste, 10f);
        Assert.Equal(8f, Unit("Mage").stats.speed.max);
        Do("wait 6");
        Assert.Equal(8f, Unit("Mage").stats.speed.max);
        Do("wait 4.1");
        Assert.Equal(6f, Unit("Mage").stats.speed.max);
    }

    [Fact]
    public void InventoryRefusesDuplicatesAndOccupiedSlots()
    {
        Battle();
        InventoryModule inventory = Unit("Mage").inventory;
        inventory.AddItem(scene.lootItem);
        // The item already in the bag is refused, so the pointer stays at 1; the fresh copy goes
        // into slot 1.
        Assert.Equal(1, inventory.bagPointer);
        inventory.AddItem(Object.Instantiate(scene.lootItem));
        inventory.Equip(0);
        // Equip(1) is refused because FEET already holds slot 0.
        inventory.Equip(1);
        Assert.Equal(0, inventory.gearIndices[(int)EquipmentSlot.FEET]);
        // Unequipping the selected last action leaves a valid selection.
        Do("E");
        while (!Unit("Mage").casting.action.name.StartsWith("Haste")) Do("W");
        // With Haste selected, unequipping the boots drops it and leaves four actions.
        Do("B", "click Gear FEET", "wait 0.1");
        Assert.Equal(4, Unit("Mage").casting.actions.Count);
    }

    [Fact]
    public void AnotherColliderClearsTheTrigger()
    {
        // Renamed, the player's collider is a stranger to the trigger and clears it. Walking the
        // real player afterwards starts no battle and leaves the enemies hidden.
        scene.overworldPlayer.name = "Stranger";
        Do("mouse 0 0", "Space", "wait 1.2");
        scene.overworldPlayer.name = "OverworldPlayer";
        Do("mouse 3 0", "Space", "wait 1");
        Assert.False(scene.referee.inBattleTrigger);
        Assert.False(GameObject.Find("Battle Trigger"));
        Assert.False(scene.enemies.activeSelf);
        Assert.True(scene.overworldPlayer.gameObject.activeSelf);
    }

    [Fact]
    public void DefeatStopsTheParty()
    {
        Battle();
        // With every party member dead, units are disabled and neither the party screen nor the
        // pickup screen is shown.
        foreach (UnitBehaviour unit in scene.party.units) unit.stats.health.state = 0f;
        Do("wait 0.1");
        Assert.False(Unit("Rogue").enabled);
        Assert.False(scene.Shown<PartyScreen>() || scene.Shown<PickupScreen>());
    }

    [Fact]
    public void CancelLeavesTheLoot()
    {
        Battle();
        KillEnemies();
        // Escape closes the pickup screen without handing out the loot, so the Knight's bag
        // pointer stays at 0.
        Do("wait 0.1", "Escape");
        Assert.False(scene.Shown<PickupScreen>());
        Assert.True(scene.overworldPlayer.gameObject.activeSelf);
        Assert.Equal(0, Unit("Knight").inventory.bagPointer);
    }
}
