/*
 * Patrol unit made of a leader and two support tanks found under its Tank child. When navigation
 * reports the destination reached, it tells the leader's LeaderController to move, and GAI_Move
 * starts the DelayedMove coroutine.
 */
using Apex.Messages;
using Apex.Services;
using UnityEngine;

public class GroupAI_Controller : PatrolController, IHandleMessage<UnitNavigationEventMessage>
{

    public float time;
    GameObject GOsuport1, GOsuport2, GOleader;
    LeaderController _LDleader;

    void IHandleMessage<UnitNavigationEventMessage>.Handle(UnitNavigationEventMessage message)
    {
        if (message.entity != gameObject || message.isHandled)
        {
            return;
        }

        if (message.eventCode == UnitNavigationEventMessage.Event.WaypointReached)
        {
            Debug.Log("Message");
        }
        else if (message.eventCode == UnitNavigationEventMessage.Event.DestinationReached)
        {
            // Only arrival is marked handled; the other events are just logged and left unhandled
            // for other subscribers.
            message.isHandled = true;
            ChangeDir();
        }
        else if (message.eventCode == UnitNavigationEventMessage.Event.StoppedNoRouteExists)
        {
            Debug.Log("Message");
        }
        else if (message.eventCode == UnitNavigationEventMessage.Event.Stuck)
        {
            Debug.Log("Message");
        }

    }

    new void Start()
    {
        base.Start();
        // Start requires the children Tank/Suport1, Tank/Suport2 and Tank/Leader, the last
        // carrying a LeaderController.
        GOsuport1 = transform.FindChild("Tank").FindChild("Suport1").gameObject;
        GOsuport2 = transform.FindChild("Tank").FindChild("Suport2").gameObject;
        GOleader = transform.FindChild("Tank").FindChild("Leader").gameObject;
        _LDleader = GOleader.GetComponent<LeaderController>();
    }


    private void ChangeDir()
    {
        _LDleader.Leader_Move();
    }

    public void GAI_Move()
    {
        Debug.Log("Move");
        StartCoroutine(DelayedMove());
    }

}
