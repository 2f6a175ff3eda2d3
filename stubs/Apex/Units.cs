// Stand-in for the Apex Path plug-in: the unit facade, which walks a unit straight to its destinations (no path-finding).
using System.Collections.Generic;
using UnityEngine;
using Apex.Messages;
using Apex.Services;

namespace Apex.Units
{
	public interface IUnitFacade
	{
		float speed { get; set; }
		bool isMoving { get; }
		void MoveTo(Vector3 destination, bool append);
		void Stop();
	}

	/// <summary>
	/// Each frame (scaled time) moves the unit straight toward its next destination at speed, facing the way it
	/// moves. On arrival it posts WaypointReached while more destinations are queued, DestinationReached for the last.
	/// </summary>
	public class UnitFacade : MonoBehaviour, IUnitFacade
	{
		[SerializeField]
		float _speed = 5f;
		readonly List<Vector3> destinations = new List<Vector3>();

		public float speed { get { return _speed; } set { _speed = value; } }
		public bool isMoving { get { return destinations.Count > 0; } }

		public void MoveTo(Vector3 destination, bool append)
		{
			if (!append) destinations.Clear();
			destinations.Add(destination);
		}

		public void Stop()
		{
			destinations.Clear();
		}

		void Update()
		{
			if (destinations.Count == 0) return;
			Vector3 to = destinations[0] - transform.position;
			float step = _speed * Time.deltaTime;
			Vector3 look = new Vector3(to.x, 0f, to.z);
			if (look.sqrMagnitude > 0f) transform.forward = look.normalized;
			if (to.magnitude > step)
			{
				transform.position += to.normalized * step;
				return;
			}
			transform.position = destinations[0];
			destinations.RemoveAt(0);
			UnitNavigationEventMessage message = new UnitNavigationEventMessage(gameObject);
			message.eventCode = destinations.Count > 0 ? UnitNavigationEventMessage.Event.WaypointReached : UnitNavigationEventMessage.Event.DestinationReached;
			GameServices.messageBus.Post(message);
		}
	}

	public static class UnitFacadeExtensions
	{
		/// <summary>The object's unit facade, added if missing.</summary>
		public static IUnitFacade GetUnitFacade(this GameObject go)
		{
			UnitFacade facade = go.GetComponent<UnitFacade>();
			if (facade == null) facade = go.AddComponent<UnitFacade>();
			return facade;
		}
	}
}
