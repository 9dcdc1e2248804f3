/*
 * Holds a loot customer's item id. CollectLoot passes that id and a drop position to
 * LootCustomerManager. Its presence gives a Customer the fixed loot eating time.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;
using Belsavel.Events;

namespace Belsavel.Game
{
    public class LootCustomer: MonoBehaviour
    {
        public int customerItemId;
        
        private const string kFloatingTextPrefab = "FloatingText";
        
        public void CollectLoot(Vector3 position)
        {
               LootCustomerManager.Instance.UpdateLastLeaveTime(customerItemId, position);
        }
    }
}
