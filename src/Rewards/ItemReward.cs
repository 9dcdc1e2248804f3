/*
 * Item reward: applying it puts the quantity into board storage, and its icon and text come from
 * the item list, looked up by id on each call.
 */
using Belsavel.CellBoard;
using Belsavel.Items;

namespace Belsavel.Rewards
{
    /// <summary>A number of an item, put in storage (unless the item is granted elsewhere).</summary>
    public class ItemReward : Reward
    {
        private readonly int _itemId;
        private readonly bool _checkStorageCapacity;
        private readonly bool _applyItemReward;

        public ItemReward(int itemId, int quantity, bool checkStorageCapacity, bool applyItemReward) : base(quantity, kItemPosition)
        {
            _itemId = itemId;
            _checkStorageCapacity = checkStorageCapacity;
            _applyItemReward = applyItemReward;
        }

        public override void Apply()
        {
            // When the apply flag is false, Apply does nothing and the reward only displays an
            // item given elsewhere.
            if (_applyItemReward)
            {
                // The flag passed on tells storage whether to check for free space.
                BoardStorageManager.Instance.StoreBoardItem(_itemId, Count(), _checkStorageCapacity);
            }
        }

        public override string DisplaySpriteName()
        {
            ICellBoardItemMessage item = CellBoardItemList.Instance.LoadById(_itemId);
            // An unknown id gives an empty sprite name instead of failing.
            return item == null ? string.Empty : item.CellBoardItem.thumbnail;
        }

        /// <summary>"Name: xCount".</summary>
        public override string DisplayText()
        {
            ICellBoardItemMessage item = CellBoardItemList.Instance.LoadById(_itemId);
            // An unknown item still shows the count, for example ": x3".
            return string.Format("{0}: x{1}", item == null ? string.Empty : item.BaseItem.name, Count());
        }
    }
}
