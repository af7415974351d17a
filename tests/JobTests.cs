/*
 * Drives the game through the Play helpers. Each fact feeds scripted input and waits through Do,
 * or sets up a fight with Battle, moves units with Place and runs enemy turns with Release and
 * Turn. It then reads results back through Unit, Health, Sound and Message. Expected values are
 * written as the arithmetic that yields them: health minus attack less defense. The base figures
 * are the Knight's stats asserted in Stats, so a changed stat shows which formula it broke.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job the game offers, in its order.</summary>
public class JobTests : Play
{
    [Fact]
    public void OverworldWalk()
    {
        Animator animator = scene.overworldPlayer.GetComponent<Animator>();
        // The short wait lets one frame run, so the cursor and the animator take up the mouse
        // position before they are read.
        Do("mouse -6 4", "wait 0.02");
        Assert.Equal(new Vector3(-6f, 4f, 0f), BattleScene.Get<Transform>(scene.overworldPlayer, "cursor").position);
        Assert.Equal(4f, animator.GetFloat("Vertical"), 3);
        // Space starts the walk toward the cursor. Half a second in, it is still under way, and by
        // 1.5 seconds it has arrived and Moving is cleared.
        Do("Space", "wait 0.5");
        Assert.True(scene.overworldPlayer.walking);
        Assert.True(animator.GetBool("Moving"));
        Do("wait 1");
        Assert.Equal(new Vector3(-6f, 4f, 0f), scene.overworldPlayer.transform.position);
        Assert.False(animator.GetBool("Moving"));
    }

    [Fact]
    public void WalkingIntoTheTriggerStartsTheBattle()
    {
        // The walk to (0, 0) reaches the battle trigger. Within 1.2 seconds the overworld player
        // is hidden and the party, the enemies and both screens are shown.
        Do("mouse 0 0", "Space", "wait 1.2");
        Assert.False(scene.overworldPlayer.gameObject.activeSelf);
        Assert.All(scene.party.units, u => Assert.True(u.gameObject.activeInHierarchy));
        Assert.True(scene.Shown<PartyScreen>() && scene.Shown<FadeScreen>());
        Assert.True(scene.enemies.activeSelf);
    }

    [Fact]
    public void PartyControl()
    {
        Battle();
        // E and Q step the selection through the party and wrap at the ends. From the Knight, E
        // gives the Mage, then two Qs pass the Knight and land on the Rogue.
        Do("E");
        Assert.Same(Unit("Mage"), scene.party.unit);
        Assert.Equal("Select sound", scene.party.GetComponent<AudioSource>().played.name);
        Do("Q", "Q");
        Assert.Same(Unit("Rogue"), scene.party.unit);
        Do("E", "S");
        Assert.Same(Unit("Knight"), scene.party.unit);
        Assert.Equal(2, Unit("Knight").casting.index);
        Do("W", "mouse 1 3", "wait 0.02");
        Assert.Equal(0, Unit("Knight").casting.index);
        Assert.Equal(new Vector3(1f, 3f, 0f), Unit("Knight").casting.cursorDisc.transform.position);
        // Zero health kills the Knight, and one frame later its cursor disc is hidden.
        Unit("Knight").stats.health.state = 0f;
        Do("wait 0.02");
        Assert.False(Unit("Knight").casting.cursorDisc.activeSelf);
    }

    [Fact]
    public void CastingTimerAndCancel()
    {
        Battle();
        // Both progress values are read before the wait so the one-second change can be checked;
        // the frozen Mage's must not move at all.
        float knight = Unit("Knight").casting.timerProgress;
        Unit("Mage").casting.Freeze();
        float mage = Unit("Mage").casting.timerProgress;
        Do("wait 1");
        // Speed 4 fills 2 of the timer's 10 a second.
        Assert.Equal(knight + 0.2f, Unit("Knight").casting.timerProgress, 2);
        Assert.Equal(mage, Unit("Mage").casting.timerProgress);
        // An attack with no target in reach is cancelled and keeps the timer full.
        Cast("Knight", "Attack", -3f, 2f);
        Assert.True(Unit("Knight").casting.ready);
        // A walk beyond its radius does not land either; one inside it resets the timer.
        Cast("Knight", "Walk", 1f, 2f);
        Assert.True(Unit("Knight").casting.ready);
        Do("mouse -1 2", "Space");
        Assert.Equal(0f, Unit("Knight").casting.timerProgress, 2);
    }

    [Fact]
    public void Walk()
    {
        Battle();
        Cast("Knight", "Walk", -1f, 2f);
        // The Walk radius equals the walker's maximum endurance, 4 for the Knight per the Stats
        // test.
        Assert.Equal(Unit("Knight").stats.endurance.max, Unit("Knight").casting.action.radius);
        Assert.True(Unit("Knight").walking);
        // Calling Action again while the Knight is already walking returns false.
        Assert.False(Unit("Knight").casting.action.Action(Unit("Knight").transform, null, Vector3.zero));
        Do("wait 1");
        Assert.Equal(new Vector3(-1f, 2f, 0f), Unit("Knight").transform.position);
        Assert.False(Unit("Knight").walking);
    }

    [Fact]
    public void Attack()
    {
        Battle();
        Place("Robot", -3f, 2f);
        Cast("Knight", "Attack", -3f, 2f);
        // Expects 31: the Robot's 40 health less the Knight's 12 attack reduced by 3.
        Assert.Equal(40f - (12f - 3f), Health("Robot"));
        Assert.Equal("Attack sound", Sound("Knight"));
        Assert.Equal("Hurt sound", Sound("Robot"));
    }

    [Fact]
    public void Buff()
    {
        Battle();
        // Bag slot 0 holds the Swift Boots the Mage starts with; equipping them adds Haste to its
        // actions.
        Unit("Mage").inventory.Equip(0);
        Cast("Mage", "Haste", -4f, 2f);
        // Haste lifts the Knight's speed from 4 to 6, so the timer fills 0.3 a second. After 10.1
        // seconds in all the buff has run out and speed is back to 4.
        Assert.Equal(4f + 2f, Unit("Knight").stats.speed.max);
        Unit("Knight").casting.Reset();
        Do("wait 1");
        Assert.Equal(0.3f, Unit("Knight").casting.timerProgress, 2);
        Do("wait 9.1");
        Assert.Equal(4f, Unit("Knight").stats.speed.max);
    }

    [Fact]
    public void Freeze()
    {
        Battle();
        Place("Robot", -1f, 0f);
        Cast("Mage", "Freeze", -1f, 0f);
        CastingModule robot = Unit("Robot").casting;
        float progress = robot.timerProgress;
        // The freeze outlasts 5.5 seconds and ends before 6.1. While it holds, the Robot's timer
        // progress does not advance.
        Do("wait 5.5");
        Assert.True(robot.frozen);
        Assert.Equal(progress, robot.timerProgress);
        Do("wait 0.6");
        Assert.False(robot.frozen);
    }

    [Fact]
    public void Teleport()
    {
        Battle();
        Place("Robot", 1f, -2f);
        Cast("Rogue", "Teleport", 1f, -2f);
        // The Robot lands at x = -2.8 on its own row, 1.2 to the right of x = -4.
        Assert.Equal(new Vector3(-4f + 1.2f, -2f, 0f), Unit("Robot").transform.position);
    }

    [Fact]
    public void SelfInvisibility()
    {
        Battle();
        Cast("Rogue", "Invisibility", -4f, -2f);
        // A positive time means the Rogue is hidden. The Robot placed beside it then takes its
        // turn, leaves the Rogue at 45 and ends near the Mage instead.
        Assert.True(Unit("Rogue").casting.GetInvisibilityTime() > 0f);
        Place("Robot", -3f, -2.5f);
        Release("Robot");
        Turn("Robot");
        Do("wait 1");
        Assert.Equal(45f, Health("Rogue"));
        Assert.True((Unit("Robot").transform.position - Unit("Mage").transform.position).magnitude < 1.6f);
    }

    [Fact]
    public void TargetlessAction()
    {
        Battle();
        // Health is lowered to leave room for the heal. The loop waits frame by frame until the
        // timer is full before Cast. Twice the Boss's magic attack of 10 gives +20.
        Unit("Boss Zombie").stats.health.state = 50f;
        CastingModule boss = Unit("Boss Zombie").casting;
        boss.ActionSeek("BossHeal");
        boss.MoveCursor(boss.transform.position);
        while (!boss.ready) Do("wait 0.02");
        boss.Cast();
        Assert.Equal(50f + 2f * 10f, Health("Boss Zombie"));
    }

    [Fact]
    public void RobotAI()
    {
        Battle();
        Place("Robot", -3f, 2f);
        Release("Robot");
        Turn("Robot");
        // Expects 56: the Knight's 60 less the 10 − 6 hit, 6 being the Knight's defense.
        Assert.Equal("Robot used bash attack", Message());
        Assert.Equal(60f - (10f - 6f), Health("Knight"));
        // Placed out of reach at (2, 2), the Robot walks instead and stops at (-1, 2), three units
        // to the left.
        Place("Robot", 2f, 2f);
        Turn("Robot");
        Do("wait 1");
        Assert.Equal(new Vector3(-1f, 2f, 0f), Unit("Robot").transform.position);
    }

    [Fact]
    public void HealZombieAI()
    {
        Battle();
        // The Boss is parked at (20, 20) out of the way, and the Heal Zombie's ray lifts the Robot
        // from 20 to 28.
        Place("Boss Zombie", 20f, 20f);
        Place("Heal Zombie", 4f, -5f);
        Unit("Robot").stats.health.state = 20f;
        Release("Heal Zombie");
        Turn("Heal Zombie");
        Assert.Equal("Heal Zombie used Healing Ray", Message());
        Assert.Equal(20f + 8f, Health("Robot"));
        Assert.Equal("Healed sound", Sound("Robot"));
        // Too close: it walks away, as far as its endurance lets it.
        Place("Heal Zombie", 4f, 0f);
        Turn("Heal Zombie");
        Do("wait 1");
        // It ends three units straight down, at (4, -3).
        Assert.Equal(new Vector3(4f, -3f, 0f), Unit("Heal Zombie").transform.position);
    }

    [Fact]
    public void BossAI()
    {
        Battle();
        // Each Claw Spin deals 12 × 1.2 − 6 = 8.4 to the Knight, so after three turns it holds 60
        // − 25.2 = 34.8; the comparison allows three decimals.
        Place("Knight", 2f, -2f);
        Release("Boss Zombie");
        for (int i = 1; i <= 3; i++)
        {
            Turn("Boss Zombie");
            Assert.Equal("Boss Zombie used Claw Spin", Message());
            Assert.Equal(60f - i * (12f * 1.2f - 6f), Health("Knight"), 3);
        }
        // The fourth turn walks the Boss to (8, -2), and the fifth charges, lifting magic attack
        // from 10 to 15.
        Turn("Boss Zombie");
        Do("wait 1");
        Assert.Equal(new Vector3(8f, -2f, 0f), Unit("Boss Zombie").transform.position);
        Turn("Boss Zombie");
        Assert.Equal("Boss Zombie is Charging...", Message());
        Assert.Equal(10f * 1.5f, Unit("Boss Zombie").stats.magicAtk.max);
        // At 40 health the Boss either heals, 2 × 15 = 30, or fires Long Laser. The last check
        // ties the choice to the Knight: it stays above 33.8 only after a heal, so the laser must
        // cost more than 1 health.
        Unit("Boss Zombie").stats.health.state = 40f;
        Turn("Boss Zombie");
        if (Message() == "Boss Zombie used Heal") Assert.Equal(40f + 2f * 15f, Health("Boss Zombie"));
        else Assert.Equal("Boss Zombie used Long Laser", Message());
        Assert.Equal("Boss Zombie used Heal" == Message(), Health("Knight") > 60f - 3f * 8.4f - 1f);
    }

    [Fact]
    public void BattleText()
    {
        Do("wait 0.02");
        GameObject.Find("Canvas").GetComponent<BattleText>().DisplayAttackMessage("Hello", null);
        // The message is still up at 4.9 seconds and gone by 5.1.
        Do("wait 4.9");
        Assert.Equal("Hello", Message());
        Do("wait 0.2");
        Assert.Null(Message());
    }

    [Fact]
    public void UnitWidget()
    {
        Battle();
        UnitWidget widget = Unit("Knight").GetComponent<UnitWidget>();
        // 30 of the Knight's 60 health fills half the bar, freezing greys the timer bar and the
        // marker shows red. After death both bars are hidden and the marker turns grey.
        Unit("Knight").stats.health.state = 30f;
        Unit("Knight").casting.Freeze();
        Do("wait 0.02");
        Assert.Equal(0.5f, BattleScene.Get<Image>(widget, "healthImage").fillAmount);
        Assert.Equal(Color.grey, BattleScene.Get<Image>(widget, "timerImage").color);
        Assert.True(BattleScene.Get<Image>(widget, "marker").enabled);
        Assert.Equal(new Color(1f, 0f, 0f), BattleScene.Get<Image>(widget, "marker").color);
        Unit("Knight").stats.health.state = 0f;
        Do("wait 0.02");
        Assert.False(BattleScene.Get<Image>(widget, "healthImage").enabled);
        Assert.False(BattleScene.Get<Image>(widget, "timerImage").enabled);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), BattleScene.Get<Image>(widget, "marker").color);
    }

    [Fact]
    public void PartyScreen()
    {
        Battle();
        Do("W");
        // In the view string, brackets mark the selected unit and action. A dead unit is tagged
        // grey and offers no actions.
        Assert.Contains("units [Knight art] Mage art Rogue art | actions Walk art [Attack art] Taunt art Empty Empty", scene.View());
        Unit("Mage").stats.health.state = 0f;
        Do("E");
        Assert.Contains("units Knight art [Mage art (grey)] Rogue art | no actions", scene.View());
    }

    [Fact]
    public void Inventory()
    {
        Battle();
        // B opens the inventory and plays the select sound on a click. E then switches to the
        // Mage, whose bag 0 holds the Swift Boots.
        Do("B", "click Bag 0");
        Assert.Equal("Select sound", scene.party.GetComponent<AudioSource>().played.name);
        Do("E");
        Assert.Contains("Bag 0=Swift Boots art Bag 1=Empty", scene.View());
        // Clicking an unequipped bag item equips it, adding Haste and 1 speed, 5 to 6. Clicking
        // the gear slot unequips it and reverts both.
        Do("click Bag 0");
        Assert.Contains("Gear FEET=Swift Boots art | bag Bag 0=Swift Boots art (equipped)", scene.View());
        Assert.Contains(Unit("Mage").casting.actions, a => a.name.StartsWith("Haste"));
        Assert.Equal(5f + 1f, Unit("Mage").stats.speed.max);
        Do("click Gear FEET");
        Assert.DoesNotContain(Unit("Mage").casting.actions, a => a.name.StartsWith("Haste"));
        Assert.Equal(5f, Unit("Mage").stats.speed.max);
        Do("B");
        Assert.False(scene.Shown<InventoryScreen>());
    }

    [Fact]
    public void VictoryEndsTheBattle()
    {
        Battle();
        // After victory the units stay visible but casting is disabled, so progress holds through
        // a second and a unit switch.
        KillEnemies();
        Do("wait 0.1");
        Assert.False(Unit("Knight").casting.enabled);
        Assert.True(Unit("Knight").gameObject.activeInHierarchy);
        Assert.False(scene.Shown<PartyScreen>());
        Assert.True(scene.Shown<PickupScreen>());
        float progress = Unit("Knight").casting.timerProgress;
        Do("E", "wait 1");
        Assert.Same(Unit("Knight"), scene.party.unit);
        Assert.Equal(progress, Unit("Knight").casting.timerProgress);
    }

    [Fact]
    public void LootPickup()
    {
        Battle();
        KillEnemies();
        Do("wait 0.1");
        Assert.Contains("Pickup: Swift Boots - Light boots", scene.View());
        // The Mage already owns the boots, so its pick button is not interactable. Picking for the
        // Knight puts the item in bag 0 and returns to the overworld, standing still.
        Assert.Contains("[Pick Knight] Knight [Pick Mage] Mage (already obtained) [Pick Rogue] Rogue", scene.View());
        Assert.False(GameObject.Find("Pick Mage").GetComponent<Button>().interactable);
        Do("click Pick Knight");
        Assert.Equal(0, Unit("Knight").inventory.FindInBag(scene.lootItem));
        Assert.False(scene.Shown<PickupScreen>());
        Assert.True(scene.overworldPlayer.gameObject.activeSelf);
        Assert.False(scene.overworldPlayer.walking);
    }

    [Fact]
    public void UnitSounds()
    {
        Battle();
        // Setting chancesOfWalkSound to 100 and then 0 takes the chance out of the footsteps, so
        // each outcome can be asserted.
        BattleScene.Set(Unit("Mage").GetComponent<UnitSoundManager>(), "chancesOfWalkSound", 100);
        Cast("Mage", "Walk", -3f, 0f);
        Assert.Equal("Footsteps sound", Sound("Mage"));
        BattleScene.Set(Unit("Rogue").GetComponent<UnitSoundManager>(), "chancesOfWalkSound", 0);
        Cast("Rogue", "Walk", -3f, -2f);
        Assert.True(Unit("Rogue").walking);
        Assert.Null(Sound("Rogue"));
    }

    [Fact]
    public void UnitAnimator()
    {
        Battle();
        Animator animator = Unit("Knight").GetComponent<Animator>();
        // The cursor at (-1, 6) gives Horizontal 3 and Vertical 4, and Horizontal stays 3 while
        // the walk is under way.
        Do("mouse -1 6", "wait 0.04");
        Assert.Equal(3f, animator.GetFloat("Horizontal"), 3);
        Assert.Equal(4f, animator.GetFloat("Vertical"), 3);
        Cast("Knight", "Walk", -4f, 0f);
        Do("wait 0.1");
        Assert.True(animator.GetBool("Moving"));
        Assert.Equal(3f, animator.GetFloat("Horizontal"), 3);
    }

    [Fact]
    public void Stats()
    {
        Do("wait 0.02");
        StatsModule stats = Unit("Knight").stats;
        // The Knight's base stats in order: health, speed, endurance, attack, defense, magic
        // attack and magic defense. Damage expectations elsewhere are built from these.
        Assert.Equal(new[] { 60f, 4f, 4f, 12f, 6f, 4f, 3f }, new[] { stats.health.max, stats.speed.max, stats.endurance.max,
            stats.attack.max, stats.defense.max, stats.magicAtk.max, stats.magicDfns.max });
        StatMod mod = scene.lootItem.mod;
        Assert.True(stats.AddMod(mod));
        Assert.Equal(5f, stats.speed.max);
        Assert.True(stats.RemoveMod(mod));
        Assert.Equal(4f, stats.speed.max);
        // With the loot mod re-added and speed state raised to 5, ClearMods brings both the max
        // and the state back to 4.
        stats.AddMod(mod);
        stats.speed.state = 5f;
        stats.speed.ClearMods();
        Assert.Equal(4f, stats.speed.state);
        Assert.Equal(4f, stats.speed.max);
    }

    [Fact]
    public void Controls()
    {
        // Every InputCode must convert under the default scheme without throwing. A scheme with an
        // empty map throws KeyNotFoundException instead.
        foreach (InputCode code in System.Enum.GetValues<InputCode>()) Controller.scheme.Convert(code);
        Assert.Equal(KeyCode.B, Controller.scheme.Convert(InputCode.BAG));
        Assert.Throws<KeyNotFoundException>(() => new ControlScheme(new Dictionary<InputCode, KeyCode>()).Convert(InputCode.BAG));
    }
}
