/*
 * Drives the third-zone boss. Once StartFighting is called, each frame it locates its target,
 * chooses idle, attack or angry mode, and runs that mode. Attack mode follows a path and plays two
 * particle flames while it faces the target. Angry mode, entered for good once health falls to
 * half, adds a two-barrel artillery volley and lava traps dropped near the target. Cooldowns are
 * bool flags cleared by coroutines, so each shot type fires at most once per delay window.
 */
using UnityEngine;
using System.Collections;
using Apex.Messages;
using Apex.Services;

public class BossZone3Controller : TankEnemyController, IHandleMessage<UnitNavigationEventMessage>
{
    public Transform NormalPoints;
    public Transform SpecialyPoints;
    public BULLETTYPE SpecialCurrBulletType;
    private Bullet _specialCurrBullet;
    private bool _bdelay2ShootS;
    private bool _bangry;
    private bool _bfollow;
    private int _inormalTurn;
    private int _inormalShootCount;
    private int _inormalShootMaxCount = 3;

    public Transform TmaxMap;
    public Transform TminMap;
    public GameObject PfbLavaTrap;
    public GameObject PfbWarning;
    private float _flavaSize = 2.0f;
    public float ftimeDelay2LavaShoot = 10f;
    public float ftimeWarningLife = 2f;
    public float ftimeLavaTrapLife = 5f;
    private bool _bdelay2ShootLavaTrap;
    
    private float ftimeWait2Change;
    private bool _bshoot;

    private ParticleSystem FireGun1;
    private ParticleSystem FireGun2;

    private bool _isFight;

    void IHandleMessage<UnitNavigationEventMessage>.Handle(UnitNavigationEventMessage message)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // message that reaches a destroyed boss is ignored.
        if (this == null)
        {
            return;
        }
        if (message.entity != gameObject || message.isHandled)
        {
            return;
        }
        if (message.eventCode == UnitNavigationEventMessage.Event.WaypointReached)
        {
            message.isHandled = true;
        }
        else if (message.eventCode == UnitNavigationEventMessage.Event.Stuck)
        {
            // After unsubscribing, no further navigation events reach this boss once it has got
            // stuck.
            GameServices.messageBus.Unsubscribe(this);
            message.isHandled = true;
            isDestination = true;
        }
        else if (message.eventCode == UnitNavigationEventMessage.Event.DestinationReached)
        {
            message.isHandled = true;
        }
        else if (message.eventCode == UnitNavigationEventMessage.Event.StoppedNoRouteExists)
        {
            message.isHandled = true;
            isDestination = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        base.Start();
        _specialCurrBullet = GetBullet(SpecialCurrBulletType);
        ftimeWait2Change = currBullet.rps;
        // The first two children of NormalPoints must carry ParticleSystems; they are the two
        // flames that NormalShoot plays together.
        FireGun1 = NormalPoints.GetChild(0).GetComponent<ParticleSystem>();
        FireGun2 = NormalPoints.GetChild(1).GetComponent<ParticleSystem>();
        // Stopping here starts the flames off and clears _bshoot, so the first NormalShoot call
        // actually plays them.
        StopNormalShoot();

        GamePlay.Instance.EnemyList.Add(gameObject.GetComponent<EnemyController>());

        // An object named SpecialPoint must exist in the scene; reparenting it to Gun makes it
        // turn with the gun.
        Transform specialPoint = GameObject.Find("SpecialPoint").transform;
        specialPoint.parent = Gun;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_isFight)
        {
            return;
        }
        FindTarget();
        // _bfollow latches: once the target has come within range, the boss keeps attacking even
        // after the target leaves it.
        if (fdistance < rangeDetect)
        {
            _bfollow = true;
        }
        ActionUpdate();
        ActionProcess();
    }

    public void StartFighting()
    {
        _isFight = true;
        TutorialHandle.Instance.ShowTutorial(TutorialHandle.TUTORIAL.BOSS_3);
    }

    void ActionUpdate()
    {
        // Angry takes over from attack only after ChangeHP sets _bangry, and neither flag is ever
        // cleared.
        if (!_bfollow)
        {
            action = (int)Action.IDLE;
        }
        else if (_bangry == false)
        {
            action = (int)Action.ATTACK;
        }
        else
        {
            action = (int)Action.ANGRY;
        }
    }

    void NormalAttack()
    {
        if (Stop2Shoot())
        {
            _unit.Stop();
        }
        else
        {
            FollowPath();
        }

        // The flames run only while the target is both in range and in line of sight; otherwise
        // the gun swings back toward the hull and the flames stop.
        if (_isDetect && _isFace)
        {
            Aim();
            NormalShoot();
        }
        else
        {
            Rotate2Move();
            StopNormalShoot();
        }
    }

    void AngryAttack()
    {
        // Unlike attack mode, angry mode asks for a new path to the target on every frame.
        RequestPath(_Ttarget.position);
        if (Stop2Shoot())
        {
            _unit.Stop();
        }
        else
        {
            FollowPath();
        }

        if (_isDetect && _isFace)
        {
            Aim();
            SpecialShoot();
            NormalShoot();
        }
        else
        {
            Rotate2Move();
            StopNormalShoot();
        }
        // Two traps land per cooldown window; with the default ftimeDelay2LavaShoot of 10, the
        // pair repeats every 10 seconds while angry. Each LavaShoot picks its own random point.
        if (ReLoadLavaTrap())
        {
            LavaShoot();
            LavaShoot();
            _bdelay2ShootLavaTrap = true;
            StartCoroutine(Delay2ShootLavaTrap(ftimeDelay2LavaShoot));
        }
    }

    void NormalShoot()
    {
        if(_isFace)
        {
            // _bshoot keeps Play from restarting the particle systems every frame; the flames keep
            // running until StopNormalShoot resets the flag.
            if (_bshoot == false)
            {
                if(gameObject.GetComponent<AnimationController>() != null)
                    gameObject.GetComponent<AnimationController>().Shot(WrapMode.Once);
                FireGun1.Play();
                FireGun2.Play();
                _bshoot = true;
            }
            
        }
        else
        {
            StopNormalShoot();
        }
    }

    void StopNormalShoot()
    {
        FireGun1.Stop();
        FireGun2.Stop();
        _bshoot = false;
    }

    Vector3 RandomPoint()
    {
        Vector3 tRandPoint = Vector3.zero;
        // Random.Range with int arguments excludes the upper bound, so 1..1199 % 8 gives 0..7 and
        // x spans 0 to 3.5 in steps of 0.5; for example, a draw of 1199 gives 7, so x is 3.5.
        int tRand = UnityEngine.Random.Range(1, 1200) % 8;
        tRandPoint.x = tRand * 0.5f;
        // A coin flip makes the offset negative on an even draw.
        tRand = UnityEngine.Random.Range(1, 1000) % 2;
        if (tRand == 0)
        {
            tRandPoint.x *= -1;
        }
        // z uses % 12, so its offset spans 0 to 5.5, a wider spread than x.
        tRand = UnityEngine.Random.Range(1, 1200) % 12;
        tRandPoint.z = tRand * 0.5f;
        tRand = UnityEngine.Random.Range(1, 1000) % 2;
        if (tRand == 0)
        {
            tRandPoint.z *= -1;
        }
        return tRandPoint;
    }
    /// <summary>
    /// Accepts a point only if a square of half-size _flavaSize around it lies strictly inside the
    /// TminMap/TmaxMap box on x and z; for example, with TmaxMap at x 10, x must be below 8.
    /// </summary>
    bool CanLavaShoot(Vector3 randPoint)
    {
        if (randPoint.x + _flavaSize < TmaxMap.position.x)
        {
            if (randPoint.x - _flavaSize > TminMap.position.x)
            {
                if (randPoint.z + _flavaSize < TmaxMap.position.z)
                {
                    if (randPoint.z - _flavaSize > TminMap.position.z)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    void LavaShoot()
    {
        Vector3 tRandPoint;
        // Up to 1000 random points around the target are tried. A hit adds 100000 to loopcount,
        // which both ends the loop and marks success for the check below; success on try 3 leaves
        // 100003.
        int loopcount = 0;
        do
        {
            loopcount++;
            tRandPoint = RandomPoint() + _Ttarget.position;
            if(CanLavaShoot(tRandPoint))
            {
                loopcount += 100000;
            }
        } while (loopcount < 1000);

        // If all 1000 tries fall too near the map edge, nothing is spawned for this shot.
        if(loopcount > 9999)
        {
            // The warning and the trap are placed at a fixed height of 0.51, whatever the target's
            // y.
            tRandPoint.y = 0.51f;
            GameObject warning = Instantiate(PfbWarning, tRandPoint, Quaternion.Euler(90, 0, 0));
            warning.transform.parent = Clone;
            Destroy(warning, ftimeWarningLife);
            // The trap starts inactive, and LavaEffect enables it once the warning expires. Its
            // lifetime includes the warning time, so it stays live for ftimeLavaTrapLife; with the
            // defaults it is active from 2 s to 7 s.
            GameObject tgoLava = Instantiate(PfbLavaTrap, tRandPoint, Quaternion.identity);
            tgoLava.SetActive(false);
            tgoLava.transform.parent = Clone;
            Destroy(tgoLava, ftimeLavaTrapLife + ftimeWarningLife);
            StartCoroutine(LavaEffect(tgoLava));
        }
    }
    IEnumerator LavaEffect(GameObject lavaTrap)
    {
        yield return new WaitForSeconds(ftimeWarningLife);
        lavaTrap.SetActive(true);
    }

    void SpecialShoot()
    {
        if (ReLoadS())
        {
            if (gameObject.GetComponent<AnimationController>() != null)
                gameObject.GetComponent<AnimationController>().Shot(WrapMode.Once);
            Debug.Log("S Shoot");
            // Both artillery shells use the special bullet's stats, one from each of the first two
            // children of SpecialyPoints.
            Shooting(PbfArtilleryBullet, _specialCurrBullet, SpecialyPoints.GetChild(0));
            Shooting(PbfArtilleryBullet, _specialCurrBullet, SpecialyPoints.GetChild(1));

            _bdelay2ShootS = true;
            // rps is used as a delay in seconds, so the volley waits three times that long; an rps
            // of 2 gives a 6-second gap.
            StartCoroutine(Delay2ShootS(3*_specialCurrBullet.rps));
        }
    }

    public bool ReLoadS()
    {
        if (_bdelay2ShootS)
        {
            return false;
        }
        return true;
    }

    public IEnumerator Delay2ShootS(float time)
    {
        yield return new WaitForSeconds(time);
        _bdelay2ShootS = false;
    }

    public bool ReLoadLavaTrap()
    {
        if (_bdelay2ShootLavaTrap)
        {
            return false;
        }
        return true;
    }

    public IEnumerator Delay2ShootLavaTrap(float time)
    {
        yield return new WaitForSeconds(time);
        _bdelay2ShootLavaTrap = false;
    }

    void ActionProcess()
    {
        switch (action)
        {
            case (int)Action.IDLE:
                break;
            case (int)Action.ATTACK:
                NormalAttack();
                break;
            case (int)Action.ANGRY:
                AngryAttack();
                break;
            default: break;
        }
    }

    public override void ChangeHP(int hp)
    {
        // base.ChangeHP runs first so the half-health test sees the updated HP; for example, a
        // maxHP of 800 turns angry at 400 or below and stays angry even if healed.
        base.ChangeHP(hp);
        if (_bangry)
        {
            return;
        }
        if (tank.currHP <= tank.maxHP * 0.5f)
        {
            _bangry = true;
        }
    }

    public override void Death()
    {
        // bdeath stops repeated hits on a dying boss from scoring or completing the quest twice.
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

        Destroy(PbfHealthBar);
        // Unlike the base Death, a boss kill completes the quest and does not add to the total
        // kill count.
        GamePlay.Instance.DoneQuest();
        Destroy(this.gameObject);
    }
}
