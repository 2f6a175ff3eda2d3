/*
 * Builds levels with enemy tanks, bosses, traps and patrol routes, runs the engine host frame by
 * frame, and checks how player and enemy tanks aim, shoot, take damage, chase, patrol and die. The
 * static Tanks helpers are mostly called inside the setup callback given to Tanks.Play, so the
 * objects they make are in the scene before the level's 3.5 s warm-up runs. Tests then advance
 * time with Frames or EngineHost.Run and read fields back. A boss fight starts only after
 * Tanks.Fight sends the trigger message and closes the tutorial, which stops time while it is
 * open. Shots are counted by the tags "ShotP" and "ShotE" and by clone names under the level's
 * "Clone" holder.
 */
using System;
using System.Collections.Generic;
using Apex.Messages;
using Apex.Services;
using Apex.Steering.Props;
using Apex.Units;
using UnityEngine;
using Xunit;
using Event = Apex.Messages.UnitNavigationEventMessage.Event;

namespace Game.Tests;

// Builders shared by the tank and combat tests.
static class Tanks
{
    // A level with what setup adds to its scene, in play.
    public static GamePlay Play(Action setup = null, int area = 0, int level = 1, QUEST quest = QUEST.KILL)
    {
        Scenes.Persistent();
        EngineHost.Step();
        // The setup callback is handed to the level builder, so whatever it creates belongs to the
        // level before any of the level's frames run.
        GamePlay play = Scenes.Level(area, level, quest, 10, null, setup);
        // The 3.5 s warm-up gives enemies time to detect, turn and fire before a test's first
        // assertion; the enemy tank test expects one enemy shot to exist already by then.
        EngineHost.Run(3.5f);
        return play;
    }

    // An enemy tank tagged with its level-data key, with the parts its scene object holds.
    public static T Enemy<T>(string tag, Vector3 at, GameObject go = null) where T : EnemyController
    {
        // A caller can pass a prefab instead of a fresh scene object, as the zone 2 escort does,
        // so the prefab gets the same parts and can be cloned.
        go = go ?? Scenes.Go("Enemy");
        // The tag is the enemy's level-data key, such as "Normal", "Hunter", "Tanker" or "Boss".
        go.tag = tag;
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        T tank = go.AddComponent<T>();
        // Model and Body share one child transform, and Gun and Point share another.
        tank.Model = tank.Body = Scenes.Go("Model", go.transform).transform;
        tank.Gun = tank.Point = Scenes.Go("Gun", go.transform).transform;
        // All three shoot points are one transform under the gun, so every bullet type leaves from
        // the same place.
        tank.ShootPoint = tank.NormalPoint = tank.ArtilleryPoint = Scenes.Go("ShootPoint", tank.Gun).transform;
        tank.PbfHealthBar = Scenes.HealthBar();
        // Normal and artillery shots share one prefab; rockets get their own prefab named
        // "Rocket", whose clones EnemyShotsFired tells apart by the name "Rocket(Clone)".
        tank.PbfNormalBullet = tank.PbfArtilleryBullet = Scenes.Shot<NormalBulletController>("EnemyShot");
        tank.PbfRocketBullet = Scenes.Shot<NormalBulletController>("Rocket");
        return tank;
    }

    public static TankEnemyController Tank(string tag, float x, float z) => Enemy<TankEnemyController>(tag, new Vector3(x, 0, z));

    /// <summary>
    /// Bosses are tagged "Boss" and placed 5 units along z.
    /// </summary>
    public static T Boss<T>() where T : EnemyController => Enemy<T>("Boss", new Vector3(0, 0, 5));

    /// <summary>
    /// A transform with no parent and no children, used for map corners and route ends.
    /// </summary>
    public static Transform At(float x, float z) => Points(null, 0, new Vector3(x, 0, z));

    // A transform at "at" with children one unit apart along x.
    public static Transform Points(Component parent, int children, Vector3 at = default(Vector3))
    {
        Transform points = Scenes.Go("Points", parent).transform;
        points.position = at;
        // For example, children 3 gives P0, P1 and P2 at local x 0, 1 and 2.
        for (int i = 0; i < children; i++) Scenes.Go("P" + i, points).transform.localPosition = new Vector3(i, 0, 0);
        return points;
    }

    // The player reaches the boss, as physics reports it, and closes the boss tutorial.
    public static void Fight(EnemyController boss)
    {
        // The player's collider is the message argument, as a physics trigger would pass it.
        EngineHost.SendMessage(boss.gameObject, "OnTriggerEnter", PlayerCollider);
        CloseTutorial();
    }

    public static void CloseTutorial()
    {
        // The first 0.6 s lets the tutorial finish sliding in; the assert checks that time is
        // stopped, so nothing in the fight moves until the close button is pressed.
        EngineHost.Run(0.6f);
        Assert.Equal(0f, Time.timeScale);
        TutorialHandle.Instance.btn_CloseTutorial_Click();
        // A second 0.6 s lets the window slide out and time run again.
        EngineHost.Run(0.6f);
    }

    // Objects named so under the level's "Clone" holder, active or not.
    public static List<Transform> Cloned(string name) =>
        new List<Transform>(GameObject.Find("Clone").GetComponentsInChildren<Transform>(true)).FindAll(t => t.name == name);

    // Enemy shots that appear (new or taken from the pool) over the time: rockets, and other shots.
    public static (int, int) EnemyShotsFired(float seconds)
    {
        // This set always holds the shots that were active on the previous frame, so a shot counts
        // when it newly appears; a pooled shot that is hidden and shown again counts again.
        var before = new HashSet<GameObject>(GameObject.FindGameObjectsWithTag("ShotE"));
        int rockets = 0, others = 0;
        // Steps are counted at 30 per second; for example, 1.9 s gives 57 steps.
        for (int frame = 0; frame < seconds * 30; frame++)
        {
            EngineHost.Step();
            GameObject[] shots = GameObject.FindGameObjectsWithTag("ShotE");
            foreach (GameObject shot in shots)
                if (!before.Contains(shot)) { if (shot.name == "Rocket(Clone)") rockets++; else others++; }
            // Replacing the set each step keeps a shot that stays active from being counted on
            // every frame.
            before = new HashSet<GameObject>(shots);
        }
        return (rockets, others);
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so hidden pooled shots are not counted.
    /// </summary>
    public static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    public static Collider PlayerCollider => GamePlay.Instance.playerController.GetComponent<Collider>();
}

public class TankTests : GameTest
{
    [Fact]
    public void PlayerAimsAtTheTouchFiresTheCurrentBulletAndReloadsAtItsRate()
    {
        // The 3-ray pack has to be owned before the level loads, so the 3-ray button can pick that
        // bullet.
        GameState.is3RayPack = true;
        // Tank 1 is the one with 150 max HP, as the next assertion checks.
        GamePlay play = Tanks.Play(() => GameState.DataPlayer.currTank = 1);
        PlayerController player = play.playerController;
        Assert.Equal((150, 8), (player.tank.maxHP, player.ray3Bullet.minDMG));
        // Clicking the button makes the 3-ray bullet the current one.
        Click(play.btn_3RayBullet);
        play.Touch2Screen(new Vector3(5, 0, 0));
        Assert.True(Vector3.Distance(Vector3.right, player.Gun.forward) < 0.01f);
        // One touch to the right turns the gun and fires three player shots, and the ammo label
        // drops from 10 to "9".
        Assert.Equal((3, "9"), (Tanks.Count("ShotP"), play.lbl_3RayBullet.text));
        Frames(0.9f);
        // At 0.9 s after the first shot the gun is still reloading, so the label stays at "9".
        play.Touch2Screen(new Vector3(5, 0, 0));
        Assert.Equal("9", play.lbl_3RayBullet.text);
        Frames(0.2f);
        // At 1.1 s it fires again: six shots in all and "8" left, so the reload time lies between
        // 0.9 s and 1.1 s.
        play.Touch2Screen(new Vector3(5, 0, 0));
        Assert.Equal((6, "8"), (Tanks.Count("ShotP"), play.lbl_3RayBullet.text));
        NoErrors();
    }

    [Fact]
    public void PlayerDamageSparesImmortalAndShieldedTanksClampsAndLosesOnDeath()
    {
        GameState.isShieldPack = true;
        GamePlay play = Tanks.Play();
        PlayerController player = play.playerController;
        // Right after the warm-up the tank still ignores damage: this -30 leaves it at 120, its
        // full health.
        player.ChangeHP(-30);
        Assert.Equal(120, player.tank.currHP);
        Frames(3f);
        // By 3 s the shield pack is in use; it takes the next five hits and then goes away.
        Assert.NotNull(GameObject.Find("5.PackageUse/2.SheildPack"));
        for (int i = 0; i < 5; i++) player.ChangeHP(-30);
        Assert.Equal(120, player.tank.currHP);
        Assert.Null(GameObject.Find("5.PackageUse/2.SheildPack"));
        // With no shield, the hit lands (120 to 90), and temperature is capped at 100.
        player.ChangeHP(-30);
        player.ChangeTemp(150);
        Assert.Equal((90, 100), (player.tank.currHP, player.tank.currTemp));
        // HP bottoms out at 0 instead of going negative, and death stops time and shows the black
        // background.
        player.ChangeHP(-500);
        Assert.Equal(0, player.tank.currHP);
        Assert.True(Time.timeScale == 0f && play.BG_Black.activeSelf);
        // Respawning restores full health, and the health bar label matches it.
        player.ReSpawn();
        Assert.Equal((120, "120/120"), (player.tank.currHP, player.HPPheath.lbl_Progress.text));
        NoErrors();
    }

    [Fact]
    public void EnemyTankDetectsAimsShootsAndStopsToShoot()
    {
        TankEnemyController enemy = null;
        // The "Normal" tank starts at z 6; after the warm-up it has seen the player and moved
        // closer.
        Tanks.Play(() => enemy = Tanks.Tank("Normal", 0, 6));
        Assert.True(enemy._isDetect && enemy.transform.position.z < 6f);
        // The gun faces back along -z within 5 degrees.
        Assert.True(Quaternion.Angle(enemy.Gun.rotation, Quaternion.LookRotation(Vector3.back)) <= 5f);
        Assert.Equal(1, Tanks.Count("ShotE"));
        Frames(4f);
        // After 4 more seconds it has stopped at about z 3, no longer moving, and it keeps firing.
        Assert.InRange(enemy.transform.position.z, 2.9f, 3.01f);
        Assert.False(enemy.GetComponent<UnitFacade>().isMoving);
        Assert.True(Tanks.Count("ShotE") > 1);
        NoErrors();
    }

    // A wall on layer 9 blocks the line of sight; on another layer it does not.
    [Fact]
    public void EnemyTankDoesNotSeeOrShootThroughAWall()
    {
        TankEnemyController enemy = null;
        GameObject wall = null;
        Tanks.Play(() =>
        {
            enemy = Tanks.Tank("Hunter", 0, 6);
            wall = Scenes.Go("Wall");
            // A wall on layer 9, set between the enemy and the player, blocks its view.
            wall.layer = 9;
            wall.transform.position = new Vector3(0, 0, 1.5f);
            wall.AddComponent<BoxCollider>().size = new Vector3(4, 2, 1);
        });
        // The enemy knows the player is near but is not facing it and does not shoot.
        Assert.True(enemy._isDetect && !enemy._isFace);
        Assert.Equal(0, Tanks.Count("ShotE"));
        // Moving the wall to layer 0 clears the view; within 1 s the enemy faces the player and
        // fires.
        wall.layer = 0;
        Frames(1f);
        Assert.True(enemy._isFace && Tanks.Count("ShotE") > 0);
        NoErrors();
    }

    // A patrolling tank that chased the player goes back to its route once the player is gone.
    [Fact]
    public void EnemyTankReturnsToItsPatrolRouteAfterAChase()
    {
        TankEnemyController enemy = null;
        Transform end = null;
        Tanks.Play(() =>
        {
            enemy = Tanks.Tank("Normal", 0, 6);
            end = Tanks.At(20, 20);
            var route = Scenes.Add<PatrolRoute>("Route");
            route.points = new[] { end };
            // The route has a single point, at (20, 0, 20).
            enemy.gameObject.AddComponent<PatrolController>().route = route;
        });
        Assert.True(enemy._isDetect);
        // Moving the player 50 units behind puts it out of the enemy's reach, which ends the
        // chase.
        GamePlay.Instance.playerController.transform.position = new Vector3(0, 0, -50);
        Vector3 chasedTo = enemy.transform.position;
        Frames(2f);
        // Within 2 s the tank must be over 1 unit closer to the route point than where the chase
        // left it.
        Assert.True(Vector3.Distance(enemy.transform.position, end.position) < Vector3.Distance(chasedTo, end.position) - 1f);
        NoErrors();
    }

    [Fact]
    public void EnemyTankPrefersTheProtectedTankWidensRangeWhenHitAndCountsItsDeath()
    {
        TankEnemyController near = null, far = null, spawn = null;
        GamePlay play = Tanks.Play(() =>
        {
            // An object named "TankProtect" becomes the near tank's target instead of the player.
            Scenes.Go("TankProtect").transform.position = new Vector3(0, 0, 10);
            near = Tanks.Tank("Hunter", 0, 4);
            far = Tanks.Tank("Tanker", 30, 0);
            // A SPAWN-type tank, placed 30 units away on z.
            spawn = Tanks.Tank("Normal", 0, -30);
            spawn.EtankType = TANK_TYPE.SPAWN;
        });
        Assert.True(near._isDetect && !far._isDetect);
        Assert.Equal("TankProtect", near._Ttarget.name);
        Assert.False(far.HPPheath.gameObject.activeSelf);
        // The far tank starts out of range; one hit widens its detect range to 10 and shows its
        // health bar.
        far.ChangeHP(-5);
        Assert.True(far.rangeDetect == 10 && far.HPPheath.gameObject.activeSelf);
        Frames(3.1f);
        // By 3.1 s later the range has gone back to 7.
        Assert.Equal(7, far.rangeDetect);
        far.ChangeHP(-75);
        spawn.ChangeHP(-30);
        Frames(0.1f);
        // After destruction, Unity's overloaded equality makes both references compare equal to
        // null.
        Assert.True(far == null && spawn == null);
        // Two kills give a score of 20 but add only 1 to the quest count, while both add to
        // totalKill, which is also saved to PlayerPrefs.
        Assert.Equal((20, 1), (play.score, play.currQ));
        Assert.Equal((2, 2), (GameState.DataGameCenter.totalKill, PlayerPrefs.GetInt("totalKill")));
        NoErrors();
    }

    // Also checks the navigation messages every boss handles alike.
    [Fact]
    public void BossZone1TurnsAngryAtHalfHealthAndDropsSlowTrapsInsideTheMap()
    {
        BossZone1Controller boss = null;
        Collider levelTrap = null;
        Tanks.Play(() =>
        {
            boss = Tanks.Boss<BossZone1Controller>();
            // Three normal shoot points and two special ones.
            boss.NormalPoints = Tanks.Points(boss.Gun, 3);
            boss.SpecialyPoints = Tanks.Points(boss.Gun, 2);
            boss.SpecialCurrBulletType = BULLETTYPE.ROCKET;
            Scenes.Go("Rocket1");
            Scenes.Go("Rocket2");
            // The map corners are at -3 and 3, which limits where traps land.
            boss.TminMap = Tanks.At(-3, -3);
            boss.TmaxMap = Tanks.At(3, 3);
            boss.PfbSlowTrap = EngineHost.Prefab("SlowTrap");
            // The boss's trap is a trigger that halves speed for 2 s.
            boss.PfbSlowTrap.AddComponent<BoxCollider>().isTrigger = true;
            Trap slow = boss.PfbSlowTrap.AddComponent<Trap>();
            slow.speed = 0.5f;
            slow.time2EndEffect = 2;
            boss.PfbWarning = EngineHost.Prefab("Warning");
            levelTrap = Scenes.Go("LevelSlowTrap").AddComponent<BoxCollider>();
            Trap levelSlow = levelTrap.gameObject.AddComponent<Trap>();
            levelSlow.speed = 0.5f;
            // A separate level trap, with a 1 s effect, is used to slow the player before the boss
            // is hurt.
            levelSlow.time2EndEffect = 1;
        }, 0, 8, QUEST.BOSS);
        Tanks.Fight(boss);
        // The boss fires one shot from each of its three normal points, so the number of enemy
        // shots is a multiple of 3.
        Assert.True(Tanks.Count("ShotE") > 0 && Tanks.Count("ShotE") % 3 == 0);
        PlayerController player = GamePlay.Instance.playerController;
        // Slowed before half health: the spreads come back when the slow ends.
        EngineHost.SendMessage(player.gameObject, "OnTriggerEnter", levelTrap);
        // After 1.1 s the 1 s slow has ended, and non-rocket spreads are fired again.
        Frames(1.1f);
        Assert.True(Tanks.EnemyShotsFired(1f).Item2 > 0);
        // 499 damage is not enough to turn the boss angry, so no traps are made yet.
        boss.ChangeHP(-499);
        Frames(0.1f);
        Assert.Empty(Tanks.Cloned("SlowTrap(Clone)"));
        // One more point, 500 in all, turns the boss angry: two slow traps are cloned hidden,
        // within 1 unit of the map centre, and shown after 2 s.
        boss.ChangeHP(-1);
        Frames(0.1f);
        List<Transform> traps = Tanks.Cloned("SlowTrap(Clone)");
        Assert.Equal(2, traps.Count);
        Assert.All(traps, t => Assert.True(!t.gameObject.activeSelf && Mathf.Abs(t.position.x) < 1 && Mathf.Abs(t.position.z) < 1));
        Frames(2f);
        Assert.All(traps, t => Assert.True(t.gameObject.activeSelf));

        // The player runs into a shown slow trap: slowed, and the boss fires only rockets, both for 2 s.
        float speed = player.tank.speed;
        // Running into a shown trap halves the player's speed and puts the boss into SLOW, when it
        // fires only rockets.
        EngineHost.SendMessage(player.gameObject, "OnTriggerEnter", traps[0].GetComponent<Collider>());
        (int rockets, int spreads) = Tanks.EnemyShotsFired(1.9f);
        Assert.Equal((speed * 0.5f, (int)TankEnemyController.Action.SLOW), (player.tank.speed, boss.action));
        Assert.True(rockets > 0 && spreads == 0);
        // At 2.1 s the 2 s effect has ended: normal speed again, and the boss is back to ANGRY.
        Frames(0.2f);
        Assert.Equal((speed, (int)TankEnemyController.Action.ANGRY), (player.tank.speed, boss.action));

        var stuck = new UnitNavigationEventMessage(boss.gameObject) { eventCode = Event.Stuck };
        var later = new UnitNavigationEventMessage(boss.gameObject) { eventCode = Event.WaypointReached };
        GameServices.messageBus.Post(stuck);
        GameServices.messageBus.Post(later);
        // The Stuck message is handled and marks the boss as at its destination; the
        // WaypointReached message posted after it is left unhandled.
        Assert.True(stuck.isHandled && boss.isDestination && !later.isHandled);
        NoErrors();
    }

    // Escorts killed before the boss's next hit count, whether that hit comes at once (both dead) or
    // after the charge removed the other one.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void BossZone2TakesNoDamageWhileEscortsLiveAndChargesOnItsTimer(int killed)
    {
        BossZone2Controller boss = null;
        Tanks.Play(() =>
        {
            boss = Tanks.Boss<BossZone2Controller>();
            // Normal and special fire share one two-point transform.
            boss.NormalPoints = boss.SpecialPoints = Tanks.Points(boss.Gun, 2);
            boss.SpecialCurrBulletType = BULLETTYPE.ARTILLERY;
            // Four angry move targets start at (-10, 0, 10), one unit apart along x.
            boss.TangryMoveTargets = Tanks.Points(null, 4, new Vector3(-10, 0, 10));
            boss.TsupportSpwanPoints = Tanks.Points(null, 0);
            // Two support spawn points, at (6, 0, 8) and (7, 0, 8), under an empty holder.
            Tanks.Points(boss.TsupportSpwanPoints, 2, new Vector3(6, 0, 8));
            var escort = Tanks.Enemy<TankEnemyController>("Normal", Vector3.zero, EngineHost.Prefab("Escort"));
            escort.EtankType = TANK_TYPE.SPAWN;
            boss.PfbSuport = escort.gameObject;
            boss.time2Angry = 3;
        }, 1, 8, QUEST.BOSS);
        List<TankEnemyController> escorts = Tanks.Cloned("Escort(Clone)").ConvertAll(t => t.GetComponent<TankEnemyController>());
        // The two escorts are listed ahead of the boss in the enemy list.
        Assert.Equal(new EnemyController[] { escorts[0], escorts[1], boss }, GamePlay.Instance.EnemyList);
        // While both escorts live, this hit does nothing, and the boss stays at 1400.
        boss.ChangeHP(-100);
        Assert.Equal(1400, boss.tank.currHP);
        escorts.GetRange(0, killed).ForEach(e => e.ChangeHP(-1000));
        Frames(0.1f);
        if (killed == 2)
        {
            // With both escorts dead the hit lands: 1400 to 1300.
            boss.ChangeHP(-100);
            Assert.Equal(1300, boss.tank.currHP);
        }
        Tanks.Fight(boss);
        // With time2Angry set to 3, after 2.5 s of fighting the charge has removed any escort
        // left, made the boss ANGRY and taken it to z 10.
        Frames(2.5f);
        Assert.Null(GameObject.Find("Escort(Clone)"));
        Assert.Equal((int)TankEnemyController.Action.ANGRY, boss.action);
        Assert.Equal(10f, boss.transform.position.z, 3);
        boss.ChangeHP(-100);
        // For killed 2: 1300 to 1200; for killed 1, the earlier hit was skipped, so 1400 to 1300.
        Assert.Equal(killed == 2 ? 1200 : 1300, boss.tank.currHP);
        NoErrors();
    }

    [Fact]
    public void BossZone3FiresWhenFollowingAndLaysLavaTrapsOnceAngry()
    {
        BossZone3Controller boss = null;
        Tanks.Play(() =>
        {
            boss = Tanks.Boss<BossZone3Controller>();
            boss.NormalPoints = Tanks.Points(boss.Gun, 2);
            // Each normal point gets a particle system, which plays while the boss fires.
            foreach (Transform gun in boss.NormalPoints) gun.gameObject.AddComponent<ParticleSystem>();
            boss.SpecialyPoints = Tanks.Points(boss.Gun, 2);
            boss.SpecialCurrBulletType = BULLETTYPE.ARTILLERY;
            Scenes.Go("SpecialPoint");
            boss.TminMap = Tanks.At(-3, -3);
            boss.TmaxMap = Tanks.At(3, 3);
            boss.PfbLavaTrap = EngineHost.Prefab("LavaTrap");
            boss.PfbWarning = EngineHost.Prefab("Warning");
        }, 2, 8, QUEST.BOSS);
        ParticleSystem fire = boss.NormalPoints.GetChild(0).GetComponent<ParticleSystem>();
        Assert.False(fire.isPlaying);
        Tanks.Fight(boss);
        // Once the fight starts the boss is in ATTACK and the first point's fire effect plays.
        Assert.True(boss.action == (int)TankEnemyController.Action.ATTACK && fire.isPlaying);
        Assert.Empty(Tanks.Cloned("LavaTrap(Clone)"));
        // 900 damage turns the boss angry, and it lays two lava traps at height 0.51.
        boss.ChangeHP(-900);
        Frames(0.1f);
        Assert.Equal((int)TankEnemyController.Action.ANGRY, boss.action);
        List<Transform> traps = Tanks.Cloned("LavaTrap(Clone)");
        Assert.Equal(2, traps.Count);
        Assert.All(traps, t => Assert.Equal(0.51f, t.position.y, 3));
        NoErrors();
    }

    [Fact]
    public void BossZone4HitsCoolThePlayerBerserkRefillsAndTheUltimateKillsUnlessFrozen()
    {
        BossZone4Controller boss = null;
        GamePlay play = Tanks.Play(() =>
        {
            boss = Tanks.Boss<BossZone4Controller>();
            boss._TnormalPoint = Tanks.Points(boss.Gun, 1);
            boss._T3rayPoints = boss._TrocketPoints = Tanks.Points(boss.Gun, 2);
            boss.InitEffectBeforeUltimatePosition = boss.transform;
            boss.EffectBeforeUltimate = EngineHost.Prefab("Warning");
            boss.EffectUltimate = EngineHost.Prefab("Ultimate");
            boss.ftimeDelay2Ultimate = 2;
            boss.ftimeDelayAfterUltimate = boss.ftimeDelayBeforUltimate = 1;
        }, 3, 8, QUEST.BOSS);
        PlayerController player = play.playerController;
        Tanks.Fight(boss);
        // Five hits on the boss bring the player's temperature down to -100.
        for (int i = 0; i < 5; i++) boss.ChangeHP(-100);
        Assert.Equal(-100, player.tank.currTemp);
        Frames(3f);
        // After 3 s the warning effect is shown, and the player still has full health.
        Assert.True(GameObject.Find("Warning(Clone)") != null && player.tank.currHP == 120);
        boss.ChangeHP(-1800);
        // At 2400 HP the health bar turns yellow.
        Assert.Equal((2400, Color.yellow), (boss.tank.currHP, boss.HPPheath.UIProgressBar.color));
        boss.ChangeHP(-1);
        // One more point of damage leaves 2160, not 2399.
        Assert.Equal(2160, boss.tank.currHP);
        // Warming the player by 60 lets the ultimate, 4 s later, take the player's HP to 0.
        player.ChangeTemp(60);
        Frames(4f);
        Assert.True(GameObject.Find("Ultimate(Clone)") != null && player.tank.currHP == 0);
        NoErrors();
    }

    [Fact]
    public void GroupPatrolsItsRouteThenItsLeaderMovesOnAlongItsOwn()
    {
        // Built without Tanks.Play, so no level or player is loaded.
        GameObject group = Scenes.Go("Group");
        Transform tank = Scenes.Go("Tank", group.transform).transform;
        Scenes.Go("Suport1", tank);
        Scenes.Go("Suport2", tank);
        // The leader sits on the group's tank next to its two supports, with its own route.
        LeaderController leader = Scenes.Add<LeaderController>("Leader", tank);
        leader.route = Route(new Vector3(10, 0, 15), new Vector3(14, 0, 15));
        group.AddComponent<GroupAI_Controller>().route = Route(new Vector3(10, 0, 0), new Vector3(10, 0, 10));
        Frames(2.2f);
        // After 2.2 s the group moves along its route at x 10, and the leader still has no
        // UnitFacade of its own.
        Assert.Equal(10f, group.transform.position.x, 3);
        Assert.Null(leader.GetComponent<UnitFacade>());
        Frames(4f);
        // After 4 more seconds the group has stopped at its route's end, and the leader has
        // reached the end of its own route.
        Assert.Equal(new Vector3(10, 0, 10), group.transform.position);
        Assert.Equal(new Vector3(14, 0, 15), leader.transform.position);
        NoErrors();
    }

    static PatrolRoute Route(params Vector3[] points)
    {
        PatrolRoute route = Scenes.Add<PatrolRoute>("Route");
        // Each route point is a childless transform placed under the route object.
        route.points = Array.ConvertAll(points, p => Tanks.Points(route, 0, p));
        return route;
    }
}
