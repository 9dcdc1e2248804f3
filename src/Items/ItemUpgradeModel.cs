using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game;

namespace Belsavel.Items
{
    /// <summary>
    /// An item's next upgrade: the upgraded item, the parts and cash it takes, buying the missing
    /// parts with gems and using the parts up.
    /// </summary>
    public class ItemUpgradeModel
    {
        /// <summary>The framework's buy-all source for item upgrades (the app's sources start at 1000).</summary>
        private const int kBuyAllItemsSource = 1;

        private readonly AppItemMessage _upgradedItem;
        private readonly ConstructablePartList _partsForUpgrade = new ConstructablePartList();

        public ItemUpgradeModel(int itemId)
        {
            _upgradedItem = ItemUpgradeManager.Instance.NextLevelItem(itemId) as AppItemMessage;
            if (_upgradedItem != null)
            {
                _partsForUpgrade.AppendParts(_upgradedItem.CellBoardItem.Parts);
                if (_upgradedItem.CellBoardItem.cost > 0)
                {
                    _partsForUpgrade.AppendCurrencyPart(CurrencyManager.CurrencyType.CASH, _upgradedItem.CellBoardItem.cost);
                }
            }
        }

        /// <summary>The next level, or null at the top.</summary>
        public AppItemMessage UpgradedItem
        {
            get { return _upgradedItem; }
        }

        public bool HasUpgrade
        {
            get { return _upgradedItem != null; }
        }

        public bool IsUpgradeUnlocked
        {
            get { return _upgradedItem != null && _partsForUpgrade.AllPartsUnlocked && _upgradedItem.IsUnlocked; }
        }

        public ConstructablePartList PartsForUpgrade
        {
            get { return _partsForUpgrade; }
        }

        public bool NeedsParts
        {
            get { return _partsForUpgrade.NeedsParts; }
        }

        public int BuyAllCost
        {
            get { return _partsForUpgrade.BuyAllCost; }
        }

        public int BuyAllPartsCurrencyMissing
        {
            get { return CurrencyManager.Instance.CurrencyMissing(BuyAllCost, CurrencyManager.CurrencyType.FAVORPOINTS); }
        }

        /// <summary>Pays the missing parts in gems and grants them; false when locked or short of gems.</summary>
        public bool BuyAllParts()
        {
            int cost = BuyAllCost;
            if (_upgradedItem == null || !_partsForUpgrade.AllPartsUnlocked || !CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }
            ChangeEventController.Instance.AddChangeEvent(_partsForUpgrade.CreateBuyAllItemsChangeEventMessage(kBuyAllItemsSource, _upgradedItem.ItemId));
            CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS);
            _partsForUpgrade.GrantAll();
            return true;
        }

        /// <summary>Spends the parts on the upgrade; false when any is missing.</summary>
        public bool UseAllParts()
        {
            return _partsForUpgrade.SpendAll();
        }
    }
}
