using UnityEngine;
using Apex.Messages;
using Apex.Services;
using Apex.Units;

/// <summary>
/// Enemy tank moved through its unit facade. On its own it attacks a target it detects and sees
/// (stopping within rangeStopShoot, else closing in); the bosses derive from it and drive these
/// steps from their own Update.
/// </summary>
public class TankEnemyController : EnemyController
{
    public enum Action { IDLE, ATTACK, ANGRY, SLOW }

    // Set by the navigation handlers when the unit is stuck or has no route.
    [HideInInspector] public bool isDestination;
    protected IUnitFacade _unit;
    bool _isChasing;

    /// <summary>
    /// Units that handle navigation messages (the bosses) are subscribed here; they unsubscribe
    /// themselves.
    /// </summary>
    public new void Start()
    {
        base.Start();
        _unit = gameObject.GetUnitFacade();
        _unit.speed = tank.speed;
        IHandleMessage<UnitNavigationEventMessage> handler = this as IHandleMessage<UnitNavigationEventMessage>;
        if (handler != null) GameServices.messageBus.Subscribe(handler);
    }

    void Update()
    {
        FindTarget();
        if (_isDetect && _isFace)
        {
            _isChasing = true;
            Attack();
            return;
        }
        Rotate2Move();
        // A chase took the unit off its patrol route (defend mode): it goes back to the route.
        PatrolController patrol = GetComponent<PatrolController>();
        if (_isChasing && patrol != null) StartCoroutine(patrol.DelayedMove());
        _isChasing = false;
    }

    public override void Aim()
    {
        Rotate2Shoot();
    }

    protected void Attack()
    {
        if (Stop2Shoot()) _unit.Stop();
        else FollowPath();
        Aim();
        Shoot();
    }

    protected void FollowPath()
    {
        RequestPath(_Ttarget.position);
    }

    protected void RequestPath(Vector3 destination)
    {
        _unit.speed = tank.speed;
        _unit.MoveTo(destination, false);
    }

    /// <summary>
    /// fdistance is the target's distance from the last FindTarget.
    /// </summary>
    protected bool Stop2Shoot()
    {
        return fdistance <= rangeStopShoot;
    }

    /// <summary>
    /// A boss starts fighting when the player first reaches it (isShow marks that it has).
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (isShow || !other.gameObject.tag.Equals("Player")) return;
        isShow = true;
        SendMessage("StartFighting", null, SendMessageOptions.DontRequireReceiver);
    }
}
