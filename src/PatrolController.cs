using UnityEngine;
using System.Collections;
using Apex.Messages;
using Apex.Services;
using Apex.Steering.Props;
using Apex.Units;

/// <summary>
/// Drives its unit once along the route's points. A subclass handling navigation messages (the
/// group AI) is subscribed here.
/// </summary>
public class PatrolController : MonoBehaviour
{
    public PatrolRoute route;

    protected void Start()
    {
        IHandleMessage<UnitNavigationEventMessage> handler = this as IHandleMessage<UnitNavigationEventMessage>;
        if (handler != null) GameServices.messageBus.Subscribe(handler);
        StartCoroutine(DelayedMove());
    }

    /// <summary>
    /// Waits a frame so a route set after spawning (defend mode) is in place, then queues every
    /// point.
    /// </summary>
    public IEnumerator DelayedMove()
    {
        yield return null;
        IUnitFacade unit = gameObject.GetUnitFacade();
        for (int i = 0; i < route.points.Length; i++)
        {
            unit.MoveTo(route.points[i].position, i > 0);
        }
    }
}
