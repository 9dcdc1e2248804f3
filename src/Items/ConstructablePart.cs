using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Currency;
using Belsavel.Game;

namespace Belsavel.Items
{
    /// <summary>
    /// One thing needed to build, craft or upgrade: a number of a stored item or an amount of a
    /// currency. What counts toward the target is the progress already made (e.g. spent on a
    /// quest) plus what the player holds (items in storage, the wallet).
    /// </summary>
    public class ConstructablePart
    {
        private readonly int _itemId;
        private readonly bool _isCurrency;
        private readonly CurrencyManager.CurrencyType _currencyType;
        private readonly int _target;
        private readonly int _progress;

        public ConstructablePart(int itemId, int target, int progress)
        {
            _itemId = itemId;
            _target = target;
            _progress = progress;
        }

        public ConstructablePart(CurrencyManager.CurrencyType currencyType, int target, int progress)
        {
            _isCurrency = true;
            _currencyType = currencyType;
            _target = target;
            _progress = progress;
        }

        /// <summary>The item id; 0 for a currency part.</summary>
        public int PartId
        {
            get { return _itemId; }
        }

        public bool IsCurrencyPart
        {
            get { return _isCurrency; }
        }

        public CurrencyManager.CurrencyType CurrencyType
        {
            get { return _currencyType; }
        }

        public int Target
        {
            get { return _target; }
        }

        /// <summary>Progress made plus what the player holds, at most the target.</summary>
        public int Progress
        {
            get { return System.Math.Min(_target, _progress + Held); }
        }

        public int Missing
        {
            get { return _target - Progress; }
        }

        /// <summary>A currency is always available; an item once the player may have it.</summary>
        public bool IsUnlocked
        {
            get
            {
                if (_isCurrency)
                {
                    return true;
                }
                AppItemMessage item = AppItemList.Instance.LoadById(_itemId);
                return item != null && item.IsUnlocked;
            }
        }

        /// <summary>Gems to buy what is missing: the item's gem price each, or the coin packages covering a currency.</summary>
        public int BuyNowFavorCost
        {
            get
            {
                int missing = Missing;
                if (missing == 0)
                {
                    return 0;
                }
                if (_isCurrency)
                {
                    return CurrencyManager.Instance.FavorCostForCurrency(missing, _currencyType);
                }
                ICellBoardItemMessage item = CellBoardItemList.Instance.LoadById(_itemId);
                return item == null ? 0 : item.CellBoardItem.favorCost * missing;
            }
        }

        /// <summary>What buying the missing amount buys: the items, or the coin packages.</summary>
        public IEnumerable<ItemMessage> PurchaseItemList
        {
            get
            {
                int missing = Missing;
                if (missing == 0)
                {
                    return Enumerable.Empty<ItemMessage>();
                }
                if (_isCurrency)
                {
                    return CurrencyManager.Instance.PurchaseListForCurrency(missing, _currencyType);
                }
                return new[] { new ItemMessage(_itemId, missing) };
            }
        }

        /// <summary>Gives the player what is missing (once its gem cost is paid): items into storage, or the packages' currency.</summary>
        public void GrantAll()
        {
            int missing = Missing;
            if (missing == 0)
            {
                return;
            }
            if (_isCurrency)
            {
                CurrencyManager.Instance.AddCurrency(CurrencyManager.Instance.RewardAmountForCurrency(missing, _currencyType), _currencyType);
            }
            else
            {
                BoardStorageManager.Instance.StoreBoardItem(_itemId, missing, false);
            }
        }

        /// <summary>Takes what remains to be paid from storage or the wallet; false and no change when it is not all there.</summary>
        public bool Spend()
        {
            int amount = _target - _progress;
            if (Missing > 0)
            {
                return false;
            }
            if (amount <= 0)
            {
                return true;
            }
            if (_isCurrency)
            {
                return CurrencyManager.Instance.SpendCurrency(amount, _currencyType);
            }
            return BoardStorageManager.Instance.RemoveBoardItem(_itemId, amount);
        }

        private int Held
        {
            get
            {
                if (_isCurrency)
                {
                    return CurrencyManager.Instance.Balance(_currencyType);
                }
                return BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(_itemId);
            }
        }
    }
}
