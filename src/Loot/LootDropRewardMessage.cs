/*
 * Describes a loot drop as a reward of one item only: through IRewardDescriptor it returns the
 * serialized itemId and quantity, gives 0 for every currency, experience and unlock amount, asks
 * for no storage capacity check, and asks for the item reward to be applied.
 */
using System;
using Belsavel.Core.Protobuf;
using Belsavel.Rewards;
using ProtoBuf;

namespace Belsavel.Loot
{
    /// <summary>The items a loot drop gives; it describes its reward to the reward factory.</summary>
    [ProtoContract, Serializable]
    public class LootDropRewardMessage : ProtobufMessage, ILootDropRewardMessage, IRewardDescriptor
    {
        /// <summary>
        /// Protobuf field numbers 1 and 2 define the wire format, so keep them if these fields are
        /// renamed or moved.
        /// </summary>
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int quantity;

        #region IRewardDescriptor

        public int Cash { get { return 0; } }

        public int Cash2 { get { return 0; } }

        public int Experience { get { return 0; } }

        public int FavorPoints { get { return 0; } }

        public int Food { get { return 0; } }

        public int Stars { get { return 0; } }

        public int Energy { get { return 0; } }

        public int ItemId { get { return itemId; } }

        public int ItemQuantity { get { return quantity; } }

        public int UnlockItemId { get { return 0; } }

        public int UnlockCraftId { get { return 0; } }

        public int UnlockExpansionId { get { return 0; } }

        /// <summary>
        /// False here, so this descriptor asks for no storage capacity check on its item.
        /// </summary>
        public bool CheckStorageCapacity { get { return false; } }

        public bool ApplyItemReward { get { return true; } }

        #endregion
    }
}
