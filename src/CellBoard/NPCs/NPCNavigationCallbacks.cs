/*
 * Holds one listener for each navigation outcome and forwards to it: NavigationHandler calls
 * PathFound when it settles on a waypoint, PathNotFound when neither a candidate nor a retried
 * route has a way, and ArrivedToDestination when the walk ends. Each setter replaces the listener
 * set before it, and a notify with no listener set does nothing.
 */
using System;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>What a navigation tells its caller: the path found, no path, arrival.</summary>
    public class NPCNavigationCallbacks
    {
        private Action<NPCWaypoint, Vector3[]> _pathFound;
        private Action _pathNotFound;
        private Action<NPCWaypoint> _arrived;

        public void SetPathFoundCallback(Action<NPCWaypoint, Vector3[]> callback)
        {
            _pathFound = callback;
        }

        public void SetPathNotFoundCallback(Action callback)
        {
            _pathNotFound = callback;
        }

        public void SetArrivedToDestinationCallback(Action<NPCWaypoint> callback)
        {
            _arrived = callback;
        }

        /// <summary>
        /// The listener gets the very array the movement handler then walks, so changing its
        /// entries changes the walk.
        /// </summary>
        public void PathFound(NPCWaypoint waypoint, Vector3[] path)
        {
            if (_pathFound != null)
            {
                _pathFound(waypoint, path);
            }
        }

        public void PathNotFound()
        {
            if (_pathNotFound != null)
            {
                _pathNotFound();
            }
        }

        public void ArrivedToDestination(NPCWaypoint waypoint)
        {
            if (_arrived != null)
            {
                _arrived(waypoint);
            }
        }
    }
}
