/*
 * Drives the fourth-zone boss, whose attack pattern comes from a health-based status plus a
 * separate, repeating ultimate. ChangeHP moves the status to NORMAL at 80% health, ANGRY at 50%
 * and BERSERK at 10%, and ActionUpdate maps each status to an action that ActionProcess runs every
 * frame. In the angry and berserk states, ShootTurnChange and Waiting2Change alternate a turn
 * counter between triple shots and rocket volleys. StartFighting launches the ultimate coroutine,
 * which periodically locks the action and then drains the player's HP unless Change2FreezeAction
 * is in effect.
 */
using UnityEngine;
using System.Collections;
using Apex.Messages;
using Apex.Services;

public class BossZone4Controller : TankEnemyController, IHandleMessage<UnitNavigationEventMessage>
{
    private BOSS_STATUS _status;
    public Transform _TnormalPoint;
    public Transform _T3rayPoints;
    public Transform _TrocketPoints;
    private int _inormalTurn;
    private int _inormalShootCount;
    private int _inormalShootMaxCount = 3;

    public float maxSpeed = 1.5f;
    public float maxAttackSpeed = 1.5f;

    private float ftimeWait2Change;
    private bool _bdelay2ShootS;

    public float ftimeDelay2Ultimate = 45f;
    public float ftimeDelayAfterUltimate = 3f;
    public float ftimeDelayBeforUltimate = 3f;

    private bool _berserk;

    private PlayerController _player;
    private bool _bisPlayerFreeze;

    private bool _isFighting;

    //Ultimate
    public Transform InitEffectBeforeUltimatePosition;
    public GameObject EffectBeforeUltimate;
    public GameObject EffectUltimate;

    void IHandleMessage<UnitNavigationEventMessage>.Handle(UnitNavigationEventMessage message)
    {
        // A destroyed component compares equal to null in Unity, so late messages are dropped.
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
        // Reparenting the three firing-point groups under Point makes them follow that transform.
        _TnormalPoint.parent = Point;
        _T3rayPoints.parent = Point;
        _TrocketPoints.parent = Point;
        // The pause between turn switches starts equal to currBullet.rps and is reset to it by
        // EndFreezeAction.
        ftimeWait2Change = currBullet.rps;

        normalBullet = GetBullet(BULLETTYPE.NORMAL);
        rocketBullet = GetBullet(BULLETTYPE.ROCKET);
        ray3Bullet = GetBullet(BULLETTYPE.RAY3);

        // Relies on base Start having found the Player object; this controller is used by the
        // ultimate and by the temperature drain in ChangeHP.
        _player = _Tplayer.gameObject.GetComponent<PlayerController>();
        GamePlay.Instance.EnemyList.Add(gameObject.GetComponent<EnemyController>());
    }

    // Update is called once per frame
    void Update()
    {
        if (!_isFighting)
        {
            return;
        }
        FindTarget();
        ActionUpdate();
        ActionProcess();
    }

    public void StartFighting()
    {
        _isFighting = true;
        StartCoroutine(Ultimate());
        TutorialHandle.Instance.ShowTutorial(TutorialHandle.TUTORIAL.BOSS_4);
    }

    void ActionUpdate()
    {
        if (_isDetect)
        {
            // Actions 5 and 6 belong to the ultimate, so status-driven choices wait until Ultimate
            // sets action to 7. The action changes only while the target is detected; before that
            // it keeps its starting value.
            if (action == 5 || action == 6)
            {
                return;
            }
            if(_status == BOSS_STATUS.FUNY)
            {
                action = 1;
            }
            else if (_status == BOSS_STATUS.NORMAL)
            {
                action = 2;
            }
            else if (_status == BOSS_STATUS.ANGRY)
            {
                action = 3;
            }
            else if (_status == BOSS_STATUS.BERSERK)
            {
                action = 4;
            }
        }
    }

    void ActionProcess()
    {
        switch(action)
        {
            // Case 0 swings the gun back toward the hull while the boss follows its path.
            case 0:
                Rotate2Move();
                Follow();
                break;
            case 1:
                FunyAttack();
                break;
            case 2:
                NormalAttack();
                break;
            case 3:
                AngryAttack();
                break;
            case 4:
                BerserkAttack();
                break;
            // In the ultimate actions the boss neither moves nor shoots each frame; the Ultimate
            // coroutine does all the work.
            case 5:
                //Ultimate
                break;
            case 6:
                //Ultimate
                break;
            case 7:
                //Ultimate
                break;
                default:
                Debug.Log("action not implement");
                break;
        }
    }

    void Follow()
    {
        FollowPath();
    }

    void FunyAttack()
    {
        if (Stop2Shoot())
        {
            _unit.Stop();
        }
        else
        {
            FollowPath();
        }
        if (_isDetect)
        {
            Aim();
            NormalShoot();
        }
        else
        {
            Rotate2Move();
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
        if (_isDetect)
        {
            Aim();
            Ray3Shoot();
        }
        else
        {
            Rotate2Move();
        }
    }

    void AngryAttack()
    {
        if (Stop2Shoot())
        {
            _unit.Stop();
        }
        else
        {
            FollowPath();
        }
        if (_isDetect)
        {
            // Rockets fire only on turn 1 and the triple shot only on turn 0, so in this state the
            // two alternate rather than fire together.
            RocketShoot();
            Aim();
            Ray3Shoot();
        }
        else
        {
            Rotate2Move();
        }
    }

    void BerserkAttack()
    {
        // Berserk attacks exactly like angry mode; the flag makes the speed and fire-rate boost
        // apply only once.
        AngryAttack();
        if (_berserk)
        {
            return;
        }

        _berserk = true;
        ChangeSpeed(1.5f);
        // rps acts as the shot delay in seconds, so dividing it by 1.5 speeds fire up; 1.5 s
        // between shots becomes 1.0 s.
        currBullet.rps = currBullet.rps / 1.5f;
    }

    void RocketShoot()
    {
        // Turn 2 means a Waiting2Change pause is running, so neither weapon fires.
        if (_inormalTurn != 1)
        {
            return;
        }

        if (ReLoadS())
        {
            if(gameObject.GetComponent<AnimationController>() != null)
                gameObject.GetComponent<AnimationController>().Shot(WrapMode.Once);

            // Each volley is two rockets, one from each of the first two children of
            // _TrocketPoints.
            Shooting(PbfRocketBullet, rocketBullet, _TrocketPoints.GetChild(0));
            Shooting(PbfRocketBullet, rocketBullet, _TrocketPoints.GetChild(1));
            
            _bdelay2ShootS = true;
            // The rocket cooldown has its own flag but the same currBullet.rps length as the main
            // gun.
            StartCoroutine(Delay2ShootRocket(currBullet.rps));
            ShootTurnChange();
        }
    }

    public IEnumerator Delay2ShootRocket(float time)
    {
        yield return new WaitForSeconds(time);
        _bdelay2ShootS = false;
    }

    public bool ReLoadS()
    {
        if (_bdelay2ShootS)
        {
            return false;
        }
        return true;
    }

    void Ray3Shoot()
    {
        if (_inormalTurn != 0)
        {
            return;
        }
        if (ReLoad() && CanShoot())
        {
            if (gameObject.GetComponent<AnimationController>() != null)
                gameObject.GetComponent<AnimationController>().Shot(WrapMode.Once);
            // A triple shot is one normal bullet from the centre point plus two ray3 bullets from
            // the side points, all using the normal-bullet prefab.
            Shooting(PbfNormalBullet, normalBullet, _TnormalPoint.GetChild(0));

            Shooting(PbfNormalBullet, ray3Bullet, _T3rayPoints.GetChild(0));
            Shooting(PbfNormalBullet, ray3Bullet, _T3rayPoints.GetChild(1));
            // Shares the bdelay2Shoot cooldown with NormalShoot.
            bdelay2Shoot = true;
            StartCoroutine(Delay2Shoot(currBullet.rps));
            ShootTurnChange();
        }
    }

    void NormalShoot()
    {
        if (ReLoad() && CanShoot())
        {
            if (gameObject.GetComponent<AnimationController>() != null)
                gameObject.GetComponent<AnimationController>().Shot(WrapMode.Once);
            Shooting(PbfNormalBullet, currBullet, _TnormalPoint.GetChild(0));

            bdelay2Shoot = true;
            StartCoroutine(Delay2Shoot(currBullet.rps));
        }
 
    }

    /// <summary>
    /// Outside Angry and Berserk the turn never changes, so only the triple shot fires. After
    /// _inormalShootMaxCount shots (rockets count too) a triple shot hands the turn to rockets;
    /// rockets always hand it back to turn 0.
    /// </summary>
    void ShootTurnChange()
    {
        if (_status != BOSS_STATUS.ANGRY && _status != BOSS_STATUS.BERSERK)
        {
            return;
        }
        Debug.Log("turn change");
        _inormalShootCount++;
        // With the default limit of 3, the first cycle has three triple shots before the rockets.
        // The rocket volley then counts as 1 after the reset, so later cycles have two triple
        // shots per volley.
        if(_inormalTurn == 0 && _inormalShootCount >= _inormalShootMaxCount)
        {
            StartCoroutine(Waiting2Change(1));
            _inormalShootCount = 0;
        }
        else if (_inormalTurn != 0)
        {
            StartCoroutine(Waiting2Change(0));
        }
    }

    IEnumerator Waiting2Change(int turn)
    {
        // Turn 2 blocks both weapons for ftimeWait2Change seconds before the new turn takes
        // effect.
        _inormalTurn = 2;
        yield return new WaitForSeconds(ftimeWait2Change);
        _inormalTurn = turn;
    }

    public void Change2FreezeAction()
    {
        // While the player is frozen, the switch pause is zero and the limit is 1, so rocket
        // volleys and triple shots alternate with no delay, and the ultimate spares the player.
        ftimeWait2Change = 0f;
        _inormalShootMaxCount = 1;
        _bisPlayerFreeze = true;
    }

    public void EndFreezeAction()
    {
        // Restores the pause from currBullet.rps, which includes any berserk speed-up.
        ftimeWait2Change = currBullet.rps;
        _inormalShootMaxCount = 3;
        _bisPlayerFreeze = false;
    }

    IEnumerator Ultimate()
    {
        // With the defaults, one cycle lasts 45 + 3 + 3 = 51 seconds, and the coroutine starts the
        // next cycle itself at the end.
        yield return new WaitForSeconds(ftimeDelay2Ultimate);
        Instantiate(EffectBeforeUltimate, InitEffectBeforeUltimatePosition.position, InitEffectBeforeUltimatePosition.rotation);
        // ActionUpdate leaves action 5 alone, which holds off normal attacks until action 7 is set
        // below.
        action = 5;
        _unit.Stop();
        yield return new WaitForSeconds(ftimeDelayAfterUltimate);
        if (!_bisPlayerFreeze)
        {
            Vector3 spawn = new Vector3(_player.gameObject.transform.position.x,
                _player.gameObject.transform.position.y + 1.0f,
                _player.gameObject.transform.position.z);
            Instantiate(EffectUltimate, spawn, Quaternion.identity);
            // Passes the player's entire current HP as a negative change.
            _player.ChangeHP(-_player.tank.currHP);
        }
        yield return new WaitForSeconds(ftimeDelayBeforUltimate);
        // ActionUpdate does not protect action 7, so the status-driven action resumes on the next
        // frame the target is detected.
        action = 7;
        StartCoroutine(Ultimate());
    }

    void ChangeBerseckHealth()
    {
        HPPheath.UIProgressBar.color = Color.yellow;
        // Entering berserk refills HP to full and recolours the bar yellow.
        tank.currHP = tank.maxHP;
        HPPheath.Reload();
    }

    public override void ChangeHP(int hp)
    {
        // Every hit on the boss lowers the player's temperature by 20 before the damage is
        // applied.
        _player.ChangeTemp(-20);
        if (_status == BOSS_STATUS.BERSERK)
        {
            // In berserk the incoming amount is ignored, even a positive one, and each call
            // removes a tenth of maxHP, so ten hits kill it; a maxHP of 1000 loses 100 per hit.
            hp = -(tank.maxHP / 10);
        }
        
        base.ChangeHP(hp);
        if (_status == BOSS_STATUS.BERSERK)
        {
            return;
        }
        // Thresholds are checked from the lowest upward, so one large hit can skip stages:
        // dropping from full to 40% goes straight to ANGRY, and to 5% straight to BERSERK.
        if(tank.currHP <= tank.maxHP * 0.1f)
        {
            ChangeBerseckHealth();
            _status = BOSS_STATUS.BERSERK;
            return;
        }
        // An angry boss can still go berserk through the check above, but the 50% and 80% checks
        // no longer apply.
        if (_status == BOSS_STATUS.ANGRY)
        {
            return;
        }
        if (tank.currHP <= tank.maxHP * 0.5f)
        {
            Debug.Log("vao day");
            _status = BOSS_STATUS.ANGRY;
            return;
        }
        if (_status == BOSS_STATUS.NORMAL)
        {
            return;
        }
        if(tank.currHP <= tank.maxHP * 0.8f)
        {
            _status = BOSS_STATUS.NORMAL;
        }
    }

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

        // As with the zone 3 boss, death also completes the quest and skips the kill counter.
        Destroy(PbfHealthBar);
        GamePlay.Instance.DoneQuest();
        Destroy(this.gameObject);
    }
}
