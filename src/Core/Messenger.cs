/*
 * Keeps one multicast delegate per message type. Broadcast calls every listener added for that
 * type, in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace Belsavel.Core
{
    /// <summary>
    /// Messages without arguments between parts that do not know each other.
    /// </summary>
    public static class Messenger
    {
        public enum MessageType
        {
            CellReenterEditMode
        }

        private static readonly Dictionary<MessageType, Action> s_listeners = new Dictionary<MessageType, Action>();

        public static void AddListener(MessageType type, Action listener)
        {
            Action current;
            s_listeners.TryGetValue(type, out current);
            // A missing key gives null, and null plus a listener is just that listener, so the
            // first add needs no special case.
            s_listeners[type] = current + listener;
        }

        public static void RemoveListener(MessageType type, Action listener)
        {
            Action current;
            if (s_listeners.TryGetValue(type, out current))
            {
                // Removing the last listener stores null, which Broadcast checks for.
                s_listeners[type] = current - listener;
            }
        }

        public static void Broadcast(MessageType type)
        {
            Action listeners;
            if (s_listeners.TryGetValue(type, out listeners) && listeners != null)
            {
                listeners();
            }
        }
    }
}
