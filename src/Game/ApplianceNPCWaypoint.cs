using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The place beside an appliance where an NPC stands to use it.
    /// </summary>
    public class ApplianceNPCWaypoint : NPCWaypoint
    {
        public static NPCWaypoint MakeWaypoint(string name, MonoBehaviour owner)
        {
            ApplianceNPCWaypoint waypoint = new GameObject(name).AddComponent<ApplianceNPCWaypoint>();
            waypoint.waypointType = NPCWaypointType.Appliance;
            waypoint.transform.SetParent(owner.transform, false);
            return waypoint;
        }
    }
}
