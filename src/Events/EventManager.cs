/*
 * Keeps a static map from event type to an ordered listener list. Listeners attach and detach with
 * any instance of a type, and BroadcastEvent calls the list stored under the broadcast event's
 * runtime type.
 */
using System;
using System.Collections.Generic;

namespace Belsavel.Events
{
    /// <summary>
    /// Sends each broadcast event to the listeners attached to its type (the type of the shared
    /// event they attached with), in the order they attached.
    /// </summary>
    public static class EventManager
    {
        /// <summary>
        /// A list is created on first attach and never removed, so detaching the last listener
        /// leaves an empty list behind.
        /// </summary>
        private static readonly Dictionary<Type, List<IEventListener>> s_listeners = new Dictionary<Type, List<IEventListener>>();

        public static void AttachListenerToEvent(IEvent sharedEvent, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (!s_listeners.TryGetValue(sharedEvent.GetType(), out listeners))
            {
                listeners = new List<IEventListener>();
                s_listeners[sharedEvent.GetType()] = listeners;
            }
            // Attaching the same listener twice is ignored, so it is called once per broadcast.
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public static void DetachListenerForEvent(IEvent sharedEvent, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (s_listeners.TryGetValue(sharedEvent.GetType(), out listeners))
            {
                listeners.Remove(listener);
            }
        }

        public static void BroadcastEvent(IEvent e)
        {
            List<IEventListener> listeners;
            if (s_listeners.TryGetValue(e.GetType(), out listeners))
            {
                // Looping over a copy lets a listener detach or attach during a broadcast; one
                // attached mid-broadcast is first called on the next broadcast.
                foreach (IEventListener listener in listeners.ToArray())
                {
                    listener.OnEventReceived(e);
                }
            }
        }
    }
}
