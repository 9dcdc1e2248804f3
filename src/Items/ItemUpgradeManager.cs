using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Belsavel.Game;

namespace Belsavel.Items
{
    /// <summary>
    /// Upgrade chains from the item data: each board item names the item it upgrades to
    /// (upgradeItemId); the chain's base item is the one nothing upgrades to.
    /// </summary>
    public class ItemUpgradeManager : Singleton<ItemUpgradeManager>
    {
        private readonly Dictionary<int, int> _previousLevel = new Dictionary<int, int>();
        private int _dataVersion = -1;

        /// <summary>The id of the first item of the item's chain (the item itself when it has no lower level).</summary>
        public int BaseItemId(int itemId)
        {
            Dictionary<int, int> previous = PreviousLevels;
            int baseItemId = itemId;
            int lower;
            for (int steps = 0; steps < previous.Count && previous.TryGetValue(baseItemId, out lower); steps++)
            {
                baseItemId = lower;
            }
            return baseItemId;
        }

        public IItemMessage BaseItem(int itemId)
        {
            return AppItemList.Instance.LoadById(BaseItemId(itemId));
        }

        /// <summary>The item one level up, or null at the top of the chain.</summary>
        public IItemMessage NextLevelItem(int itemId)
        {
            AppItemMessage item = AppItemList.Instance.LoadById(itemId);
            if (item == null || item.CellBoardItem == null || item.CellBoardItem.upgradeItemId == 0)
            {
                return null;
            }
            return AppItemList.Instance.LoadById(item.CellBoardItem.upgradeItemId);
        }

        /// <summary>Upgraded item id → the id one level down, rebuilt when the item data changes.</summary>
        private Dictionary<int, int> PreviousLevels
        {
            get
            {
                int version = GameContextController.Version(typeof(AppItemList).Name);
                if (version != _dataVersion)
                {
                    _dataVersion = version;
                    _previousLevel.Clear();
                    foreach (AppItemMessage item in AppItemList.Instance.Items)
                    {
                        if (item.CellBoardItem != null && item.CellBoardItem.upgradeItemId != 0)
                        {
                            _previousLevel[item.CellBoardItem.upgradeItemId] = item.ItemId;
                        }
                    }
                }
                return _previousLevel;
            }
        }
    }
}
