/*
 * Exposes a mastery reward's stored fields through the shared IRewardDescriptor shape, so the
 * common reward factory can build coin, experience and item rewards from it. Every other reward
 * kind reads as zero, and the two flags are fixed. ExtraServings and MaturityPercent are not part
 * of that interface; ItemMasteryRewardsFactory reads them separately.
 */
using System;
using Belsavel.Core.Protobuf;
using Belsavel.Rewards;
using ProtoBuf;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// The reward of one mastery level (game data): coins, experience, an item, extra servings
    /// per harvest, or a cooking time cut in percent.
    /// </summary>
    [ProtoContract, Serializable]
    public class ItemMasteryRewardDescriptor : ProtobufMessage, IRewardDescriptor
    {
        [ProtoMember(1, Name = "cash")]
        private int _cash;

        [ProtoMember(2, Name = "experience")]
        private int _experience;

        [ProtoMember(3, Name = "itemId")]
        private int _itemId;

        [ProtoMember(4, Name = "itemQuantity")]
        private int _itemQuantity;

        [ProtoMember(5, Name = "extraServings")]
        private int _extraServings;

        /// <summary>
        /// This is a float, and the rewards factory wraps it in IntPercent when it is above zero.
        /// </summary>
        [ProtoMember(6, Name = "maturityPercent")]
        private float _maturityPercent;

        public int ExtraServings { get { return _extraServings; } }
        public float MaturityPercent { get { return _maturityPercent; } }

        public int Cash { get { return _cash; } }
        public int Cash2 { get { return 0; } }
        public int Experience { get { return _experience; } }
        public int FavorPoints { get { return 0; } }
        public int Food { get { return 0; } }
        public int Stars { get { return 0; } }
        public int Energy { get { return 0; } }
        public int ItemId { get { return _itemId; } }
        public int ItemQuantity { get { return _itemQuantity; } }
        public int UnlockItemId { get { return 0; } }
        public int UnlockCraftId { get { return 0; } }
        public int UnlockExpansionId { get { return 0; } }
        public bool CheckStorageCapacity { get { return false; } }
        public bool ApplyItemReward { get { return true; } }
    }
}
