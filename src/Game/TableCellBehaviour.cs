using System.Collections.Generic;
using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A table cell: one customer at a time holds it, and the food being eaten stands on it.
    /// </summary>
    public class TableCellBehaviour : MonoBehaviour
    {
        private static readonly List<TableCellBehaviour> s_tables = new List<TableCellBehaviour>();

        private GameObject _food;

        public static IEnumerable<TableCellBehaviour> Tables
        {
            get { return s_tables; }
        }

        /// <summary>The customer the table is kept for; null when free.</summary>
        public NPC NPCHoldingReservation { get; private set; }

        private void Awake()
        {
            s_tables.Add(this);
        }

        private void OnDestroy()
        {
            s_tables.Remove(this);
        }

        /// <summary>Keeps the table for the NPC unless another already holds it.</summary>
        public void ReserveForNPC(NPC npc)
        {
            if (NPCHoldingReservation == null)
            {
                NPCHoldingReservation = npc;
            }
        }

        public void UnreserveFromNPC(NPC npc)
        {
            if (NPCHoldingReservation == npc)
            {
                NPCHoldingReservation = null;
            }
        }

        /// <summary>Shows the item's model on the table.</summary>
        public void PlaceFood(int itemId)
        {
            RemoveFood();
            _food = CookingProductManager.ShowFood(this, itemId);
        }

        public void RemoveFood()
        {
            if (_food != null)
            {
                Destroy(_food);
                _food = null;
            }
        }
    }
}
