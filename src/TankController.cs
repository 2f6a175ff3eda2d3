using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every tank: its data from the level (tank and bullets), its health bar, the reload
/// timer and the spawning of shots.
/// </summary>
public abstract class TankController : MonoBehaviour
{
    [HideInInspector] public Tank tank;
    // The bullet Start loads into currBullet.
    public BULLETTYPE currBulletType;
    [HideInInspector] public Bullet currBullet, normalBullet, rocketBullet, ray3Bullet;

    // The health-bar prefab; Start replaces it with the instance, whose HPProgress is HPPheath.
    public GameObject PbfHealthBar;
    [HideInInspector] public HPProgress HPPheath;

    public Transform Model, Body, Gun, Point, ShootPoint;
    public Transform NormalPoint, Ray3Point1, Ray3Point2, Ray3Point3, ArtilleryPoint;
    public GameObject PbfNormalBullet, PbfReboundBullet, PbfArtilleryBullet, PbfRocketBullet;
    protected Transform Clone;

    // True while the gun reloads; Delay2Shoot clears it.
    protected bool bdelay2Shoot;

    public abstract Tank GetTank();
    public abstract Bullet GetBullet(BULLETTYPE bulletType);
    public abstract void Shoot();
    public abstract void Death();
    public abstract void ChangeHP(int hp);
    public abstract void ChangeTemp(int temp);

    public void Start()
    {
        tank = GetTank();
        currBullet = GetBullet(currBulletType);
        HPPheath = LoadBar<HPProgress>(ref PbfHealthBar);
    }

    /// <summary>
    /// Replaces the bar prefab with its instance, which places itself under the UI
    /// (ProgressBar.Start) and reads this tank on Reload.
    /// </summary>
    protected T LoadBar<T>(ref GameObject bar) where T : ProgressBar
    {
        bar = Instantiate(bar);
        T progress = bar.GetComponent<T>();
        progress.tankController = this;
        return progress;
    }

    protected bool ReLoad()
    {
        return !bdelay2Shoot;
    }

    protected IEnumerator Delay2Shoot(float time)
    {
        yield return new WaitForSeconds(time);
        bdelay2Shoot = false;
    }

    /// <summary>
    /// Spawns a shot at the point, facing its way, tagged ShotP or ShotE by this tank's side. A new
    /// shot launches itself in its Start; a pooled one (it still holds its old bullet) is launched
    /// again here.
    /// </summary>
    protected void Shooting(GameObject prefab, Bullet bullet, Transform point)
    {
        GameObject shot = SimplePool.Spawn(prefab, point.position, point.rotation);
        shot.tag = TagHandle.Instance.GetTankType(gameObject.tag) == TAGTYPE.P ? "ShotP" : "ShotE";
        BulletController controller = shot.GetComponent<BulletController>();
        bool pooled = controller.bullet != null;
        controller.bullet = bullet;
        if (pooled)
        {
            shot.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // A reused shell still points at its last explosion, which would keep it from exploding again.
            ArtilleryBulletController shell = controller as ArtilleryBulletController;
            if (shell != null) shell.explosive = null;
            controller.ResetBullet();
        }
    }

    public void ChangeSpeed(float rate)
    {
        tank.speed *= rate;
    }
}
