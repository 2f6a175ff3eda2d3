// Stand-in for the Apex Path plug-in: its message bus and the unit navigation message.
using System.Collections.Generic;
using UnityEngine;
using Apex.Messages;

namespace Apex.Messages
{
	public interface IHandleMessage<T>
	{
		void Handle(T message);
	}

	/// <summary>Posted for a unit when its navigation reaches a point or fails.</summary>
	public class UnitNavigationEventMessage
	{
		public enum Event
		{
			None,
			WaypointReached,
			DestinationReached,
			StoppedNoRouteExists,
			StoppedDestinationBlocked,
			StoppedRequestDecayed,
			Stuck,
			NodeReached,
			StoppedUnitOutsideGrid,
			StoppedByRequest
		}

		public UnitNavigationEventMessage(GameObject entity) { this.entity = entity; }

		public GameObject entity { get; private set; }
		public bool isHandled { get; set; }
		public Event eventCode { get; set; }
	}
}

namespace Apex.Services
{
	public interface IMessageBus
	{
		void Subscribe<T>(IHandleMessage<T> subscriber);
		void Unsubscribe<T>(IHandleMessage<T> subscriber);
		void Post<T>(T message);
	}

	public static class GameServices
	{
		static IMessageBus bus;

		public static IMessageBus messageBus
		{
			get
			{
				if (bus == null) bus = new MessageBus();
				return bus;
			}
		}
	}

	class MessageBus : IMessageBus
	{
		readonly Dictionary<System.Type, List<object>> subscribers = new Dictionary<System.Type, List<object>>();

		List<object> SubscribersOf<T>()
		{
			List<object> list;
			if (!subscribers.TryGetValue(typeof(T), out list))
			{
				list = new List<object>();
				subscribers[typeof(T)] = list;
			}
			return list;
		}

		public void Subscribe<T>(IHandleMessage<T> subscriber)
		{
			List<object> list = SubscribersOf<T>();
			if (!list.Contains(subscriber)) list.Add(subscriber);
		}

		public void Unsubscribe<T>(IHandleMessage<T> subscriber)
		{
			SubscribersOf<T>().Remove(subscriber);
		}

		// Posts to a copy of the subscriber list, so handlers may unsubscribe while handling.
		// A subscriber that is a destroyed engine object is dropped.
		public void Post<T>(T message)
		{
			List<object> list = SubscribersOf<T>();
			foreach (object subscriber in list.ToArray())
			{
				UnityEngine.Object engineObject = subscriber as UnityEngine.Object;
				if (subscriber is UnityEngine.Object && engineObject == null)
				{
					list.Remove(subscriber);
					continue;
				}
				((IHandleMessage<T>)subscriber).Handle(message);
			}
		}
	}
}
