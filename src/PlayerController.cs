using UnityEngine;
using System.Collections;

/// <summary>
/// The player's tank, on the object named and tagged "Player". Its tank and bullets come from the
/// level data for the current tank model; moving is the joystick's. Normal shots are endless; the
/// other bullets spend their shots (maxShoot).
/// </summary>
public class PlayerController : TankController
{
    [HideInInspector] public Bullet reboundBullet, artilleryBullet, bombBullet;
    // Most shots a picked-up ammo item can fill a bullet to (GamePlay raises it for tank 4 and the
    // weapon packs).
    public int imaxBullet = 5;
    // Hits the shield still blocks.
    [HideInInspector] public int blockDameShield;
    public float timeImmortal = 3f;
    // Optional temperature-bar prefab, loaded like the health bar.
    public GameObject PbfTempBar;
    [HideInInspector] public TempProgress TempPheath;

    bool _isImmortal, _isFreeze;

    /// <summary>
    /// GamePlay.Start reads the tank, bullets and bar, so they are loaded before it: here when
    /// GamePlay is already awake, else in this Start.
    /// </summary>
    void Awake()
    {
        if (GamePlay.Instance != null) Load();
    }

    new void Start()
    {
        if (tank == null) Load();
    }

    void Load()
    {
        tank = GetTank();
        normalBullet = GetBullet(BULLETTYPE.NORMAL);
        reboundBullet = GetBullet(BULLETTYPE.REBOUND);
        ray3Bullet = GetBullet(BULLETTYPE.RAY3);
        artilleryBullet = GetBullet(BULLETTYPE.ARTILLERY);
        rocketBullet = GetBullet(BULLETTYPE.ROCKET);
        bombBullet = GetBullet(BULLETTYPE.BOMB);
        currBullet = currBulletType == BULLETTYPE.REBOUND ? reboundBullet : normalBullet;
        HPPheath = LoadBar<HPProgress>(ref PbfHealthBar);
        if (PbfTempBar != null) TempPheath = LoadBar<TempProgress>(ref PbfTempBar);
    }

    public override Tank GetTank()
    {
        return GamePlay.Instance.GetTank("Player", "Player" + GameState.DataPlayer.currTank);
    }

    public override Bullet GetBullet(BULLETTYPE bulletType)
    {
        return GamePlay.Instance.GetBullet("Player", "Player" + GameState.DataPlayer.currTank, bulletType);
    }

    /// <summary>
    /// Turns the gun toward the touched point on the ground plane, then fires.
    /// </summary>
    public void Shoot2Position(Vector3 point)
    {
        Vector3 dir = new Vector3(point.x, Gun.position.y, point.z) - Gun.position;
        if (dir != Vector3.zero) Gun.rotation = Quaternion.LookRotation(dir);
        Shoot();
    }

    /// <summary>
    /// Shots leave from ShootPoint (the three-way shot from Ray3Point1-3, children of ShootPoint).
    /// Rebound shots running out switch back to normal ones; then the reload waits the bullet's rps.
    /// </summary>
    public override void Shoot()
    {
        Bullet bullet = currBullet;
        if (!ReLoad() || (bullet.type != BULLETTYPE.NORMAL && bullet.maxShoot <= 0)) return;
        GetComponent<AnimationController>().Shot(WrapMode.Once);
        switch (bullet.type)
        {
            case BULLETTYPE.RAY3:
                Shooting(PbfNormalBullet, bullet, Ray3Point1);
                Shooting(PbfNormalBullet, bullet, Ray3Point2);
                Shooting(PbfNormalBullet, bullet, Ray3Point3);
                break;
            case BULLETTYPE.REBOUND:
                Shooting(PbfReboundBullet, bullet, ShootPoint);
                break;
            case BULLETTYPE.ARTILLERY:
            case BULLETTYPE.BOMB:
                Shooting(PbfArtilleryBullet, bullet, ShootPoint);
                break;
            case BULLETTYPE.ROCKET:
                Shooting(PbfRocketBullet, bullet, ShootPoint);
                break;
            default:
                Shooting(PbfNormalBullet, bullet, ShootPoint);
                break;
        }
        if (bullet.type != BULLETTYPE.NORMAL) bullet.maxShoot--;
        if (bullet.type == BULLETTYPE.REBOUND && bullet.maxShoot <= 0)
        {
            currBulletType = BULLETTYPE.NORMAL;
            currBullet = normalBullet;
        }
        GamePlay.Instance.lbl_BulletUpdate();
        bdelay2Shoot = true;
        StartCoroutine(Delay2Shoot(bullet.rps));
    }

    public void Immortal()
    {
        StartCoroutine(ImmortalTime());
    }

    IEnumerator ImmortalTime()
    {
        _isImmortal = true;
        yield return new WaitForSeconds(timeImmortal);
        _isImmortal = false;
    }

    public void ReSpawn()
    {
        tank.currHP = tank.maxHP;
        HPPheath.Reload();
    }

    /// <summary>
    /// Damage is ignored while immortal; while the shield lasts each hit only wears it down, and
    /// the shield pack mark goes once it is gone. HP stays between 0 and maxHP.
    /// </summary>
    public override void ChangeHP(int hp)
    {
        if (hp < 0)
        {
            if (_isImmortal) return;
            if (blockDameShield > 0)
            {
                blockDameShield--;
                if (blockDameShield == 0) GamePlay.Instance.SetActiveShieldPack(false);
                return;
            }
        }
        tank.currHP = Mathf.Clamp(tank.currHP + hp, 0, tank.maxHP);
        HPPheath.Change(hp);
        if (tank.currHP <= 0) Death();
    }

    public override void Death()
    {
        GamePlay.Instance.GameLose();
    }

    /// <summary>
    /// A slow trap (a Trap with a speed) slows the tank by its speed for time2EndEffect seconds, and
    /// the zone-1 boss fires only rockets for as long.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Trap trap = other.GetComponent<Trap>();
        if (trap == null || trap.speed <= 0f) return;
        StartCoroutine(ChangeSpeedFor(trap.speed, trap.time2EndEffect));
        foreach (EnemyController enemy in GamePlay.Instance.EnemyList)
        {
            BossZone1Controller boss = enemy as BossZone1Controller;
            if (boss != null) boss.Change2SlowAction(trap.time2EndEffect);
        }
    }

    /// <summary>
    /// Runs on the player, so it ends even when the item or trap that started it is gone.
    /// </summary>
    public IEnumerator ChangeSpeedFor(float rate, float time)
    {
        ChangeSpeed(rate);
        yield return new WaitForSeconds(time);
        ChangeSpeed(1f / rate);
    }

    /// <summary>
    /// The bar shows the absolute temperature. At minTemp the player is frozen, which spares it
    /// from the zone-4 boss's ultimate: the boss is told when the freeze starts and ends.
    /// </summary>
    public override void ChangeTemp(int temp)
    {
        int old = tank.currTemp;
        tank.currTemp = Mathf.Clamp(old + temp, tank.minTemp, tank.maxTemp);
        if (TempPheath != null) TempPheath.Change(Mathf.Abs(tank.currTemp) - Mathf.Abs(old));
        bool freeze = tank.currTemp <= tank.minTemp;
        if (freeze == _isFreeze) return;
        _isFreeze = freeze;
        foreach (EnemyController enemy in GamePlay.Instance.EnemyList)
        {
            BossZone4Controller boss = enemy as BossZone4Controller;
            if (boss == null) continue;
            if (freeze) boss.Change2FreezeAction();
            else boss.EndFreezeAction();
        }
    }
}
