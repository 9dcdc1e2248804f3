using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The door's spawn point: while a counter holds food a customer comes, the loot customer
    /// LootCustomerManager draws by its arrival chances, or else a default one.
    /// </summary>
    public class CustomerSpawnPoint : NPCSpawnPoint
    {
        private const string kLootCustomerPrefab = "LootCustomer";

        protected override void Spawn()
        {
            if (!Singleton<CookingProductManager>.Instance.CountersWithFood().Any())
            {
                return;
            }
            List<int> present = FindObjectsOfType<LootCustomer>().Select(customer => customer.customerItemId).ToList();
            int lootCustomerItemId = Singleton<LootCustomerManager>.Instance.PossibleLootCustomerItemId(present);
            if (lootCustomerItemId == 0)
            {
                base.Spawn();
                return;
            }
            Spawn(kLootCustomerPrefab, npc => npc.GetComponent<LootCustomer>().customerItemId = lootCustomerItemId);
        }
    }
}
