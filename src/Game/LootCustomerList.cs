/*
 * A game-context model over a dictionary of loot customer messages keyed by item id.
 */
using System.Collections;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class LootCustomerList : GameContextModel<LootCustomerDictionaryMessage, LootCustomerList>
    {
        public LootCustomerMessage this[int itemId]
        {
            get
            {
                return Data.data[itemId];
            }
        }

        public bool ContainsKey(int itemId)
        {
            return Data.data.ContainsKey(itemId);
        }

        /// <summary>
        /// Unlike the indexer, this returns null for an unknown id.
        /// </summary>
        public LootCustomerMessage LoadById(int itemId)
        {
            if (!Data.data.ContainsKey(itemId))
            {
                return null;
            }
            return this[itemId];
        }

        /// <summary>
        /// A non-generic collection of the dictionary values; callers cast each element to
        /// LootCustomerMessage.
        /// </summary>
        public ICollection LootCustomers
        {
            get
            {
                return Data.data.Values;
            }
        }
    }
}
