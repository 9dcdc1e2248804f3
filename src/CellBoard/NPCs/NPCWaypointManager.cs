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

        public static NPCWaypoint[] GetWaypointsOfType(NPCWaypointType type)
        {
            return Waypoints.Where(w => w.waypointType == type).ToArray();
        }
    }
}
