using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A chair cell: customers sit on its seat waypoint, which moves with the chair.
    /// </summary>
    public class ChairCellBehaviour : MonoBehaviour
    {
        private void Awake()
        {
            ChairNPCWaypoint seat = new GameObject("Chair Waypoint").AddComponent<ChairNPCWaypoint>();
            seat.waypointType = NPCWaypointType.Chair;
            seat.transform.SetParent(transform, false);
        }
    }
}
