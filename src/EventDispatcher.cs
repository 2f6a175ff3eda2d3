using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide events between MonoBehaviours. A listener whose object has been destroyed is skipped
/// and dropped.
/// </summary>
public static class EventDispatcherExtension
{
    struct Listener
    {
        public MonoBehaviour owner;
        public System.Action<Component, object> callback;
    }
    static Dictionary<EVENT_ID, List<Listener>> listeners = new Dictionary<EVENT_ID, List<Listener>>();

    public static void RegisterListener(this MonoBehaviour listener, EVENT_ID eventID, System.Action<Component, object> callback)
    {
        if (!listeners.ContainsKey(eventID))
            listeners[eventID] = new List<Listener>();
        listeners[eventID].Add(new Listener { owner = listener, callback = callback });
    }

    /// <summary>
    /// Calls every live listener of eventID in the order they registered; listeners added while
    /// posting hear the next post.
    /// </summary>
    public static void PostEvent(this MonoBehaviour sender, EVENT_ID eventID, object param = null)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(eventID, out list))
            return;
        list.RemoveAll(l => l.owner == null);
        foreach (Listener l in list.ToArray())
        {
            if (l.owner != null)
                l.callback(sender, param);
        }
    }
}
