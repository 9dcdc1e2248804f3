/*
 * A static relay for wall-decoration drags: callers invoke WallDecoDragStarted and
 * WallDecoDragEnded, and each raises its event only if there is a listener. The events are static,
 * so a subscriber keeps being called until it removes its own handler.
 */
using System;

namespace Belsavel.CellBoard
{
    /// <summary>Tells when the player starts and stops dragging a wall decoration.</summary>
    public static class WallDecoEventManager
    {
        public static event Action OnWallDecoDragStarted;
        public static event Action OnWallDecoDragEnded;

        public static void WallDecoDragStarted()
        {
            if (OnWallDecoDragStarted != null)
            {
                OnWallDecoDragStarted();
            }
        }

        public static void WallDecoDragEnded()
        {
            if (OnWallDecoDragEnded != null)
            {
                OnWallDecoDragEnded();
            }
        }
    }
}
