using System;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Shop;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// A coin package bought with gems: the gems are spent, the coins added and the purchase
    /// sent to the server.
    /// </summary>
    public class CoinPackage : ICurrencyShopItem
    {
        /// <summary>The framework's buy-all source for a shop coin package (the app's sources start at 1000).</summary>
        private const int kBuyAllItemsSource = 2;
        private const string kNameKey = "CURRENCY:COIN_PACKAGE_NAME";

        protected ICoinPackageMessage _coinPackageMessage;

        public CoinPackage(ICoinPackageMessage message)
        {
            _coinPackageMessage = message;
        }

        /// <summary>The price in gems times the coins per gem.</summary>
        public virtual int RewardAmount
        {
            get { return (int)(Price * _coinPackageMessage.Multiplier); }
        }

        public int Price
        {
            get { return _coinPackageMessage.BaseCoinPackage.FavorCost; }
        }

        public string PriceString
        {
            get { return Price.ToString(); }
        }

        public string Name
        {
            get { return AppStrings.Instance.StringForKey(kNameKey, RewardAmount); }
        }

        public CurrencyManager.CurrencyType RewardType
        {
            get { return CurrencyManager.CurrencyType.CASH; }
        }

        public int ItemId
        {
            get { return _coinPackageMessage.BaseCoinPackage.ItemId; }
        }

        public int Discount
        {
            get { return 0; }
        }

        /// <summary>Empty: no store product stands behind a package bought with gems.</summary>
        public string ProductId
        {
            get { return string.Empty; }
        }

        public StoreProductType ProductType
        {
            get { return StoreProductType.CoinPackage; }
        }

        public string Image
        {
            get { return _coinPackageMessage.PrefabName; }
        }

        public StoreProductBannerType BannerType
        {
            get { return StoreProductBannerType.None; }
        }

        /// <summary>Fails (error) when the player has too few gems.</summary>
        public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            int reward = RewardAmount;
            if (!CurrencyManager.Instance.SpendCurrency(Price, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                errorCallback("Not enough gems for the coin package");
                return;
            }
            CurrencyManager.Instance.AddCurrency(reward, CurrencyManager.CurrencyType.CASH);
            BuyAllItemsChangeEventMessage changeEvent = new BuyAllItemsChangeEventMessage(kBuyAllItemsSource);
            changeEvent.itemIds.Add(ItemId);
            changeEvent.quantities.Add(1);
            changeEvent.targetItemId = ItemId;
            ChangeEventController.Instance.AddChangeEvent(changeEvent);
            successCallback("Bought coin package");
        }
    }
}
