using System;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// A place NPCs walk to (a chair, a door side, an appliance). NPCs passing over its square
    /// arrive at it and leave it.
    /// </summary>
    public class NPCWaypoint : MonoBehaviour
    {
        public NPCWaypointType waypointType;

        public event Action<NPCWaypoint, NPC> OnNPCArrivedToWaypoint;
        public event Action<NPCWaypoint, NPC> OnNPCLeftWaypoint;

        public static NPCWaypoint MakeWaypoint(NPCWaypointType type, string name, Transform parent)
        {
            NPCWaypoint waypoint = new GameObject(name).AddComponent<NPCWaypoint>();
            waypoint.waypointType = type;
            waypoint.transform.SetParent(parent, false);
            return waypoint;
        }

        /// <summary>Whether an NPC may take the waypoint now (a seat may be held for another).</summary>
        public virtual bool IsOpen
        {
            get { return true; }
        }

        /// <summary>The waypoint changed (moved, blocked, freed): NPCs heading to it find their way again.</summary>
        public void UpdateState()
        {
            NavigationHandler.RestartNavigationTo(this);
        }

        /// <summary>Whether another cell (not a wall) stands on the waypoint's square.</summary>
        public bool IsInsideCell()
        {
            Cell own = GetComponentInParent<Cell>();
            (int x, int z) square = NavigationHandler.Square(transform.position);
            foreach (Cell cell in CellRegistry.Instance.Cells)
            {
                if (cell != own && cell.GetComponent<WallBlock>() == null
                    && cell.CellInfo.BaseCell.x == square.x && cell.CellInfo.BaseCell.z == square.z)
                {
                    return true;
                }
            }
            return false;
        }

        internal void Arrived(NPC npc)
        {
            if (OnNPCArrivedToWaypoint != null)
            {
                OnNPCArrivedToWaypoint(this, npc);
            }
        }

        internal void Left(NPC npc)
        {
            if (OnNPCLeftWaypoint != null)
            {
                OnNPCLeftWaypoint(this, npc);
            }
        }
    }
}
