/*
 * Exercises combat through the test host rather than physics: each test builds a level with Tanks
 * or Scenes, delivers trigger, collision and particle messages by hand with
 * EngineHost.SendMessage, and advances time with Frames. Outcomes are read from tank HP and
 * temperature, from whether a pooled shot is still active, and from which tagged explosion objects
 * exist. The side of a shot or blast is carried only by its tag: ShotP and ShotE for shots,
 * ExplosiveP and ExplosiveE for blasts. The helpers therefore set the tag before sending the
 * message.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class CombatTests : GameTest
{
    [Fact]
    public void ShotsHurtOnlyTheOtherSidesTanksPassItemsAndExplodeOnAnythingElse()
    {
        TankEnemyController enemy = null;
        // enemy is assigned by the setup callback that Play runs. It is read only after
        // Frames(3f), which lets the start countdown pass.
        GamePlay play = Tanks.Play(() => enemy = Tanks.Tank("Tanker", 20, 20));
        Frames(3f);
        PlayerController player = play.playerController;
        // A tagged item and an untagged wall are the two non-tank targets. Shots must pass the
        // item and explode on the wall.
        Collider item = Scenes.Go("Heart", tag: "Item").AddComponent<BoxCollider>(), wall = Scenes.Go("Wall").AddComponent<BoxCollider>();
        Collider enemyCollider = enemy.GetComponent<Collider>(), playerCollider = Tanks.PlayerCollider;
        GameObject prefab = Scenes.Shot<NormalBulletController>("Shot");
        // Spawns one pooled shot for the given side, reports it hitting the target, then waits 0.1
        // s. An exploded shot is deactivated, so a shot that passed through stays active.
        bool Explodes(string side, Collider target)
        {
            GameObject shot = SimplePool.Spawn(prefab, Vector3.zero, Quaternion.identity);
            shot.tag = side;
            // Damage is set to 5..6, and the HP assertions below expect exactly 5 per hit.
            shot.GetComponent<BulletController>().bullet = new Bullet(BULLETTYPE.NORMAL) { minDMG = 5, maxDMG = 6 };
            EngineHost.SendMessage(shot, "OnTriggerEnter", target);
            Frames(0.1f);
            return !shot.activeSelf;
        }
        // Same-side hits and items let the shot through, and the wall only explodes it. Both tanks
        // therefore keep their starting 120 and 80 HP.
        Assert.False(Explodes("ShotE", enemyCollider));
        Assert.False(Explodes("ShotP", playerCollider));
        Assert.False(Explodes("ShotP", item));
        Assert.True(Explodes("ShotE", wall));
        Assert.Equal((120, 80), (player.tank.currHP, enemy.tank.currHP));
        // Cross-side hits explode and each cost 5 HP: 120 becomes 115 and 80 becomes 75.
        Assert.True(Explodes("ShotE", playerCollider));
        Assert.True(Explodes("ShotP", enemyCollider));
        Assert.Equal((115, 75), (player.tank.currHP, enemy.tank.currHP));
        NoErrors();
    }

    [Fact]
    public void ArtilleryBlastIsTaggedBySideHitsEachTankOncePerResetAndShotsArePooled()
    {
        // Without the artillery pack set before the level loads, the player has no artillery
        // shells to fire.
        GameState.isArtilleryPack = true;
        TankEnemyController enemy = null;
        GamePlay play = Tanks.Play(() => enemy = Tanks.Tank("Tanker", 0, 20));
        GameObject blast = EngineHost.Prefab("Blast");
        // timeLife 1 lets the blast vanish within the 1.1 s waited below.
        blast.AddComponent<ExplosiveController>().timeLife = 1;
        play.playerController.PbfArtilleryBullet.GetComponent<ArtilleryBulletController>().Explosives = blast;
        Click(play.btn_ArtilleryBullet);
        Collider target = enemy.GetComponent<Collider>();
        // Fires one shell at (0,0,20), checks its launch speed of 350, and hits the enemy with it.
        // The blast is then reported as staying on the enemy twice, and the damage ranges below
        // show the second report adds nothing.
        GameObject Fire()
        {
            play.Touch2Screen(new Vector3(0, 0, 20));
            EngineHost.Step();
            GameObject shell = GameObject.FindWithTag("ShotP");
            Assert.Equal(350f, shell.GetComponent<Rigidbody>().velocity.magnitude, 3);
            EngineHost.SendMessage(shell, "OnTriggerEnter", target);
            Frames(0.1f);
            Assert.False(shell.activeSelf);
            GameObject explosion = GameObject.FindWithTag("ExplosiveP");
            EngineHost.SendMessage(explosion, "OnTriggerStay", target);
            EngineHost.SendMessage(explosion, "OnTriggerStay", target);
            return shell;
        }
        GameObject first = Fire();
        int hp = enemy.tank.currHP;
        // One blast hit takes 20 to 29 HP from 80, so the second OnTriggerStay inside Fire dealt
        // no damage.
        Assert.InRange(hp, 80 - 29, 80 - 20);
        Frames(1.1f);
        Assert.Null(GameObject.FindWithTag("ExplosiveP"));
        // After a further wait, the second shot reuses the same shell object from the pool. Its
        // new blast hurts the enemy again by the same range, so the one-hit limit applies per
        // blast.
        Frames(1.5f);
        Assert.Same(first, Fire());
        Assert.InRange(enemy.tank.currHP, hp - 29, hp - 20);
        NoErrors();
    }

    [Fact]
    public void ArtilleryShellsCollidingPassTheirOwnSideAndExplodeOnAnythingElse()
    {
        GameState.isArtilleryPack = true;
        GamePlay play = Tanks.Play();
        Frames(3f);
        PlayerController player = play.playerController;
        GameObject blast = EngineHost.Prefab("Blast");
        blast.AddComponent<ExplosiveController>().timeLife = 1;
        player.PbfArtilleryBullet.GetComponent<ArtilleryBulletController>().Explosives = blast;
        // Spawns a player-side normal shot for a shell to collide with.
        GameObject PShot()
        {
            GameObject shot = SimplePool.Spawn(player.PbfNormalBullet, Vector3.zero, Quaternion.identity);
            shot.tag = "ShotP";
            shot.GetComponent<BulletController>().bullet = new Bullet(BULLETTYPE.NORMAL);
            return shot;
        }
        Click(play.btn_ArtilleryBullet);
        play.Touch2Screen(new Vector3(0, 0, 20));
        EngineHost.Step();
        GameObject shell = GameObject.FindWithTag("ShotP");
        // A shell meeting its own side's shot or the player's tank neither deactivates nor creates
        // a blast.
        EngineHost.SendMessage(shell, "OnCollisionEnter", new Collision(PShot()));
        EngineHost.SendMessage(shell, "OnCollisionEnter", new Collision(player.gameObject));
        Frames(0.1f);
        Assert.True(shell.activeSelf);
        Assert.Null(GameObject.FindWithTag("ExplosiveP"));

        // An enemy shell built from the same prefab hits a player shot. Both are removed and the
        // blast is tagged ExplosiveE, so the blast's tag follows the shell's side.
        GameObject enemyShell = SimplePool.Spawn(player.PbfArtilleryBullet, Vector3.zero, Quaternion.identity), hit = PShot();
        enemyShell.tag = "ShotE";
        enemyShell.GetComponent<BulletController>().bullet = new Bullet(BULLETTYPE.ARTILLERY);
        EngineHost.SendMessage(enemyShell, "OnCollisionEnter", new Collision(hit));
        Frames(0.1f);
        Assert.False(enemyShell.activeSelf || hit.activeSelf);
        Assert.NotNull(GameObject.FindWithTag("ExplosiveE"));

        // Any other object, here an untagged wall, explodes the player shell into an ExplosiveP
        // blast.
        EngineHost.SendMessage(shell, "OnCollisionEnter", new Collision(Scenes.Go("Wall")));
        Frames(0.1f);
        Assert.False(shell.activeSelf);
        Assert.NotNull(GameObject.FindWithTag("ExplosiveP"));
        NoErrors();
    }

    [Fact]
    public void FireParticlesHurtThePlayerThreeHpEachAndHeatIt()
    {
        PlayerController player = Tanks.Play().playerController;
        Frames(3f);
        // Four particle collisions are queued for the hit box and one for the player object. Only
        // delivery through the hit box changes anything.
        GameObject hitBox = Scenes.Go("HitBox", player, "ParticleCollision");
        GameObject fire = Scenes.Go("Fire");
        ParticleSystem flames = fire.AddComponent<ParticleSystem>();
        fire.AddComponent<FireController>().itemp = 2;
        EngineHost.Step();
        for (int i = 0; i < 4; i++) EngineHost.AddParticleCollision(flames, hitBox, Vector3.zero);
        EngineHost.AddParticleCollision(flames, player.gameObject, Vector3.zero);
        // Reporting the collision against the tank's own object leaves HP at 120.
        EngineHost.SendMessage(fire, "OnParticleCollision", player.gameObject);
        Assert.Equal(120, player.tank.currHP);
        EngineHost.SendMessage(fire, "OnParticleCollision", hitBox);
        // The hit box's four particles cost 3 HP each (120 - 12 = 108) and add itemp 2 each
        // (temperature 8).
        Assert.Equal((108, 8), (player.tank.currHP, player.tank.currTemp));
        NoErrors();
    }

    [Fact]
    public void ItemsApplyTheirEffectWhenThePlayerTouchesThemAndGo()
    {
        GamePlay play = Tanks.Play();
        Frames(3f);
        PlayerController player = play.playerController;
        // 120 - 50 leaves 70, so the heart's +20 can show.
        player.ChangeHP(-50);
        GameObject heart = Item(ITEMTYPE.HEALTH, i => i.health = 20);
        // A heart touched by a wall collider has no effect; only the player's collider picks it
        // up.
        EngineHost.SendMessage(heart, "OnTriggerEnter", Scenes.Go("Wall").AddComponent<BoxCollider>());
        Assert.Equal(70, player.tank.currHP);
        PickUp(heart);
        // The heart gives 70 + 20 = 90 and saves its tutorial flag as 1.
        Assert.Equal((90, 1), (player.tank.currHP, PlayerPrefs.GetInt("is_Tut_ItemHeart")));
        PickUp(Item(ITEMTYPE.SHIELD, i => i.shield = 2));
        PickUp(Item(ITEMTYPE.GOLD, i => i.gold = 30));
        PickUp(Item(ITEMTYPE.RAY3, i => i.ray3 = 3));
        PickUp(Item(ITEMTYPE.RAY3, i => i.ray3 = 3));
        // A nitro with speed 2 gives the asserted speed of 3, against the 1.5 seen once it ends.
        PickUp(Item(ITEMTYPE.NITRO, i => { i.speed = 2; i.time2End = 2; }));
        Frames(0.1f);
        Assert.Null(GameObject.FindWithTag("Item"));
        // The 30 gold is counted both in the level's coins and in the saved totals, and the shield
        // value 2 is held by the player.
        Assert.Equal((2, 30, "5", 3f), (player.blockDameShield, play.currCoin, play.lbl_3RayBullet.text, player.tank.speed));
        Assert.Equal((30, 30), (GameState.DataGameCenter.totalCoin, PlayerPrefs.GetInt("totalCoin")));
        // With the tutorial closed, 2.1 s runs past the nitro's time2End of 2, and speed returns
        // to 1.5.
        Tanks.CloseTutorial();
        Frames(2.1f);
        Assert.Equal(1.5f, player.tank.speed);

        // The shield button adds the shield prefab's value to the current shield: 2 + 3 = 5.
        play.ShieldPrejab.GetComponent<Item>().shield = 3;
        play.btn_Shield_Click();
        Assert.Equal(5, player.blockDameShield);
        NoErrors();
    }

    /// <summary>
    /// Builds an item tagged Item and fills its Item fields through values before ItemController is
    /// added.
    /// </summary>
    static GameObject Item(ITEMTYPE type, Action<Item> values)
    {
        GameObject go = Scenes.Go("Item", tag: "Item");
        Item item = go.AddComponent<Item>();
        item.type = type;
        values(item);
        go.AddComponent<ItemController>();
        return go;
    }

    /// <summary>
    /// Reports the player's collider entering the item's trigger, as physics would.
    /// </summary>
    static void PickUp(GameObject item) => EngineHost.SendMessage(item, "OnTriggerEnter", Tanks.PlayerCollider);

    [Fact]
    public void HealthAndTemperatureBarsStepTowardTheValueInFifthsAndShowDeath()
    {
        // The temperature bar prefab is wired and handed to the player inside the setup callback,
        // so it is in place when the level starts.
        GamePlay play = Tanks.Play(() =>
        {
            GameObject bar = EngineHost.Prefab("TempBar");
            Scenes.Wire(bar.AddComponent<TempProgress>());
            GameObject.Find("Player").GetComponent<PlayerController>().PbfTempBar = bar;
        });
        Frames(3f);
        PlayerController player = play.playerController;
        player.ChangeHP(-50);
        player.ChangeTemp(50);
        EngineHost.Step();
        // After one step each bar has moved a fifth of its change: 120 - 50/5 = 110 and 0 + 50/5 =
        // 10.
        Assert.Equal(("110/120", "10/100"), (player.HPPheath.lbl_Progress.text, player.TempPheath.lbl_Progress.text));
        Frames(0.5f);
        // Within 0.5 s both bars reach their targets, and the HP fill is 70/120.
        Assert.Equal(("70/120", "50/100"), (player.HPPheath.lbl_Progress.text, player.TempPheath.lbl_Progress.text));
        Assert.Equal(70f / 120, player.HPPheath.UIProgressBar.fillAmount, 3);
        player.ChangeTemp(-80);
        EngineHost.Step();
        Assert.Equal("30/100", player.TempPheath.lbl_Progress.text);
        // A killing hit shows 0/120 and an empty bar at once, without any step.
        player.ChangeHP(-100);
        Assert.Equal(("0/120", 0f), (player.HPPheath.lbl_Progress.text, player.HPPheath.UIProgressBar.fillAmount));
        NoErrors();
    }
}
