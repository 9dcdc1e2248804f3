using System.Linq;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>The live waypoints on the board.</summary>
    public static class NPCWaypointManager
    {
        internal static NPCWaypoint[] Waypoints
        {
            get { return Object.FindObjectsOfType<NPCWaypoint>().Where(w => w.isActiveAndEnabled).ToArray(); }
        }

        /// <summary>The open waypoints of the type.</summary>
        public static NPCWaypoint[] GetWaypointsOfType(NPCWaypointType type)
        {
            return Waypoints.Where(w => w.waypointType == type && w.IsOpen).ToArray();
        }
    }
}
