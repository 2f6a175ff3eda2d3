/*
 * Shared base for enemy tanks. It finds the player, the optional protected tank and the container
 * for spawned objects by object name, and it tracks which of the two tanks is the current target
 * and whether that target is in range and in line of sight. Shoot fires the current bullet type
 * once the gun is aligned. Taking damage widens the detection range for three seconds and reveals
 * the health bar, and reaching zero HP runs Death, which scores the kill. Subclasses supply Aim
 * and call FindTarget, the rotate helpers and the shooting methods from their own update logic.
 */
using UnityEngine;
using System.Collections;

public abstract class EnemyController : TankController
{
    [HideInInspector] public Transform _Ttarget;
    [HideInInspector] public Transform _Tplayer;
    [HideInInspector] public Transform _Tprotect;
    public TANK_TYPE EtankType;
    public int action;
    [HideInInspector] public float fdistance;
    [HideInInspector] public bool _isDetect;
    [HideInInspector] public bool _isFace;
    [HideInInspector] private bool _getThreat;
    private int _rangeDetect;
    public bool isGetAlert;
    [HideInInspector] public bool hasKey;
    public GameObject[] Keys;

    [HideInInspector] public bool bdeath;
    public bool isShow;

    public abstract void Aim();

    public new void Start()
    {
        isShow = false;
        base.Start();

        // hasKey depends only on Keys being non-null, not on its length.
        if (Keys != null)
        {
            hasKey = true;
        }
        
        GameObject gameO = GameObject.Find("Player");
        if (gameO != null)
        {
            _Tplayer = gameO.transform;
        }

        gameO = GameObject.Find("TankProtect");
        if (gameO != null)
        {
            _Tprotect = gameO.transform;
        }

        // The player is the default target until FindTarget sees the protected tank.
        _Ttarget = _Tplayer;

        Clone = GameObject.Find("Clone").transform;
        // The health bar stays hidden until ChangeHP first leaves HP below maximum.
        HPPheath.gameObject.SetActive(false);

        // _rangeDetect keeps the configured range so GetThreat can restore it after the temporary
        // boost.
        _rangeDetect = rangeDetect;

        // Bosses, spawners and towers skip registration here; the zone bosses add themselves in
        // their own Start.
        if (gameObject.tag.Equals("Boss") || EtankType == TANK_TYPE.SPAWN || EtankType == TANK_TYPE.TOWER)
        {
            return;
        }
        GamePlay.Instance.EnemyList.Add(this);
    }

    public virtual void FindTarget()
    {
        bool t_isDetect = false;
        bool t_isFace = false;
        // Requires _Tplayer. Artillery skips the line-of-sight test and counts the target as faced
        // whenever it is in range.
        fdistance = Vector3.Distance(transform.position, _Tplayer.position);
        if (fdistance <= rangeDetect)
        {
            t_isDetect = true;
            if (currBullet.type == BULLETTYPE.ARTILLERY)
            {
                t_isFace = true;
            }
            else
            {
                t_isFace = IsFace(_Tplayer);
            }
        }
        // The player is the target unless the protected tank is detected below.
        _Ttarget = _Tplayer;
        if (_Tprotect != null)
        {
            float protectDistance = Vector3.Distance(transform.position, _Tprotect.position);
            bool protectDetect = false;
            bool protectFace = false;
            if (protectDistance <= rangeDetect)
            {
                protectDetect = true;
                if (currBullet.type == BULLETTYPE.ARTILLERY)
                {
                    protectFace = true;
                   
                }
                else { protectFace = IsFace(_Tprotect); }
            }
            // The protected tank takes priority whenever it is in range, even if the player is
            // closer, and fdistance then holds its distance.
            if (protectDetect)
            {
                fdistance = protectDistance;
                t_isDetect = protectDetect;
                t_isFace = protectFace;
                _Ttarget = _Tprotect;
            }
        }
        _isDetect = t_isDetect;
        _isFace = t_isFace;
    }

    public void Rotate2Move()
    {
        // Moves 10% of the remaining angle per call, so the turn speed depends on how often it is
        // called.
        Gun.rotation = Quaternion.Lerp(Gun.rotation, transform.rotation, 0.1f);
    }

    public void Rotate2Shoot()
    {
        // The target point is set to the gun's height so the gun only turns about the vertical
        // axis.
        Vector3 dirRot = new Vector3(_Ttarget.position.x, Gun.position.y, _Ttarget.position.z) - Gun.position;
        Gun.rotation = Quaternion.Slerp(Gun.rotation, Quaternion.LookRotation(dirRot), 0.1f);
    }

    public bool CanShoot()
    {
        bool _icanShoot = false;
        if (_Ttarget == null)
        {
            return true;
        }
        Vector3 dirPos = new Vector3(_Ttarget.position.x, ShootPoint.position.y, _Ttarget.position.z) - ShootPoint.position;
        // Fires only when the gun is within 5 degrees of the target direction and the last
        // FindTarget found a clear line of sight.
        if (Quaternion.Angle(Gun.rotation, Quaternion.LookRotation(dirPos)) <= 5f)
        {
            _icanShoot = _isFace;
        }
        return _icanShoot;
    }

    public bool IsFace(Transform target)
    {
        bool ret = false;
        // Only colliders on layers 9 and 14 block the line; the test runs at ShootPoint height
        // from the tank's own x and z.
        int layerMask = (1 << 9) | (1 << 14);

        RaycastHit hit;

        Vector3 SelfPos = new Vector3(transform.position.x, ShootPoint.position.y, transform.position.z);
        Vector3 TargetPos = new Vector3(target.position.x, ShootPoint.position.y, target.position.z);
        if (!Physics.Linecast(SelfPos, TargetPos, out hit, layerMask))
        {
            ret = true;
        }

        return ret;
    }

    public override Tank GetTank()
    {
        return GamePlay.Instance.GetTank("Enemy", gameObject.tag);
    }

    public override Bullet GetBullet(BULLETTYPE bulletType)
    {
        return GamePlay.Instance.GetBullet("Enemy", gameObject.tag , bulletType);
    }

    public override void Shoot()
    {
        if (ReLoad() && CanShoot())
        {
            if (gameObject.GetComponent<AnimationController>() != null)
                gameObject.GetComponent<AnimationController>().Shot(WrapMode.Once);
            switch (currBullet.type)
            {
                case BULLETTYPE.NORMAL:
                    Shooting(PbfNormalBullet, currBullet, NormalPoint);
                    break;
                case BULLETTYPE.REBOUND:
                    Shooting(PbfReboundBullet, currBullet, NormalPoint);
                    break;
                // RAY3 fires three bullets, one per ray point; each other listed type fires one.
                case BULLETTYPE.RAY3:
                    Shooting(PbfNormalBullet, currBullet, Ray3Point1);
                    Shooting(PbfNormalBullet, currBullet, Ray3Point2);
                    Shooting(PbfNormalBullet, currBullet, Ray3Point3);
                    break;
                case BULLETTYPE.ARTILLERY:
                    Shooting(PbfArtilleryBullet, currBullet, ArtilleryPoint);
                    break;
                case BULLETTYPE.ROCKET:
                    Shooting(PbfRocketBullet, currBullet, NormalPoint);
                    break;
                default:
                    break;
            }
            bdelay2Shoot = true;
            // rps is passed as the cooldown length.
            StartCoroutine(Delay2Shoot(currBullet.rps));
        }
    }

    //Tank bonus point
    public int bonusScore = 10;

    public int rangeDetect = 7;
    public int rangeStopShoot = 3;
    private int _rangeAlert = 15;
    public override void Death()
    {
        if (bdeath)
        {
            return;
        }
        bdeath = true;
        ParticleHandler.Instance.InitEffect(ParticleHandler.EFFECT.TANK_DEATH, transform);

        GamePlay.Instance.AddScore(bonusScore);
        if (EtankType != TANK_TYPE.SPAWN)
        {
            GamePlay.Instance.ChangeQuest(1, QUEST.KILL);
        }
        GameState.DataGameCenter.totalKill++;
        GameState.DataGameCenter.UpdateDataGameCenter();

        Destroy(PbfHealthBar);
        Destroy(gameObject);
    }

    public override void ChangeHP(int hp)
    {
        _getThreat = true;
        // Any call, even healing, raises detection to 1.5 times the base range, truncated to an
        // int, for 3 seconds; 7 becomes 10.
        rangeDetect = (int)(_rangeDetect * 1.5f);
        StartCoroutine(GetThreat());
        tank.currHP += hp;
        if (tank.currHP < tank.maxHP && !HPPheath.gameObject.activeSelf)
        {
            HPPheath.gameObject.SetActive(true);
        }
        if (HPPheath.gameObject.activeSelf)
        {
            HPPheath.Change(hp);
        }
        // HP is clamped to maxHP only after the bar has been updated with the raw amount.
        if(tank.currHP > tank.maxHP)
        {
            tank.currHP = tank.maxHP;
        }
        if (tank.currHP <= 0)
        {
            Death();
        }
    }
    /// <summary>
    /// Enemies ignore temperature changes.
    /// </summary>
    public override void ChangeTemp(int temp)
    {

    }

    IEnumerator GetThreat()
    {
        yield return new WaitForSeconds(3.0f);
        _getThreat = false;
        rangeDetect = _rangeDetect;
    }
}
