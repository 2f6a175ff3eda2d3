using UnityEngine;
using Apex.Steering.Props;
using Apex.Units;

/// <summary>
/// The group's leader tank: when the group reaches its destination it moves on along its own
/// route.
/// </summary>
public class LeaderController : MonoBehaviour
{
    public PatrolRoute route;

    public void Leader_Move()
    {
        IUnitFacade unit = gameObject.GetUnitFacade();
        for (int i = 0; i < route.points.Length; i++)
        {
            unit.MoveTo(route.points[i].position, i > 0);
        }
    }
}
