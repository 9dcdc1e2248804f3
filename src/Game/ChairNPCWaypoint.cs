using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The seat of a chair; its table is the nearest table beside the chair, wherever the two
    /// stand now. The seat is open while no customer holds its table.
    /// </summary>
    public class ChairNPCWaypoint : NPCWaypoint
    {
        private const float kMaxTableDistance = 1.5f;

        public override bool IsOpen
        {
            get { return Table == null || Table.NPCHoldingReservation == null; }
        }

        public TableCellBehaviour Table
        {
            get
            {
                TableCellBehaviour nearest = null;
                float nearestDistance = kMaxTableDistance;
                foreach (TableCellBehaviour table in TableCellBehaviour.Tables)
                {
                    float distance = Vector3.Distance(table.transform.position, transform.position);
                    if (distance <= nearestDistance)
                    {
                        nearest = table;
                        nearestDistance = distance;
                    }
                }
                return nearest;
            }
        }
    }
}
