/*
 * Offers one shop item that converts favor points into enough cash to cover a requested amount.
 * The constructor fixes the price, the reward and the backing purchase list from CurrencyManager.
 * Purchase checks the favor balance, spends favor, grants cash, queues a buy-all change event
 * listing the purchased items and quantities, and then reports success.
 */
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.CurrencyShop;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.Shop;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppCoinUpsellPackage : ICurrencyShopItem
    {
        const string kFailedPurchaseCantAffordString = "Can't afford purchase of coin package";
        const string kFailedPurchaseLogString = "Can't afford purchase of coin package {0} {1}";
        const string kSuccessCallbackString = "Succesfully bought coin packages";
        const string kNameKey = "CURRENCY:UPSELL_COIN_PACKAGE_NAME";
        /// <summary>
        /// Items whose ids and quantities go into the change event on purchase; this is set once in
        /// the constructor.
        /// </summary>
        IEnumerable<ItemMessage> _packages;

        /// <summary>
        /// All three values are computed once here, so a different amount or changed rates need a
        /// new instance.
        /// </summary>
        public AppCoinUpsellPackage(int amount)
        {
            _packages = CurrencyManager.Instance.PurchaseListForCurrency(amount, CurrencyManager.CurrencyType.CASH);
            RewardAmount = CurrencyManager.Instance.RewardAmountForCurrency(amount, CurrencyManager.CurrencyType.CASH);
            Price = CurrencyManager.Instance.FavorCostForCurrency(amount, CurrencyManager.CurrencyType.CASH);
        }

        /// <summary>
        /// Compares Price against the favor-point balance; no other condition applies.
        /// </summary>
        public bool CanPurchase()
        {
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(Price, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }

            return true;
        }

        public void Purchase(System.Action<string> successCallback, System.Action<string> errorCallback, System.Action cancelCallback)
        {
            if (!CanPurchase())
            {
                errorCallback.Invoke(kFailedPurchaseCantAffordString);
                return;
            }

            // Favor is spent before cash is granted, and both happen before the change event is
            // queued. When the affordability check returns false, neither balance is touched.
            CurrencyManager.Instance.SpendCurrency(Price, CurrencyManager.CurrencyType.FAVORPOINTS);
            CurrencyManager.Instance.AddCurrency(RewardAmount, CurrencyManager.CurrencyType.CASH);

            // Ids and quantities are appended in step, so index i in each list describes the same
            // package.
            var buyAllItemsChangeEvent = new Belsavel.Core.ChangeEvents.BuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.COIN_UPSELL);
            buyAllItemsChangeEvent.itemIds = new List<int>();
            buyAllItemsChangeEvent.quantities = new List<int>();
            foreach (var item in _packages)
            {
                buyAllItemsChangeEvent.itemIds.Add(item.itemId);
                buyAllItemsChangeEvent.quantities.Add(item.Quantity);
            }
            ChangeEventController.Instance.AddChangeEvent(buyAllItemsChangeEvent);

            successCallback.Invoke(kSuccessCallbackString);
        }

        public string Name
        {
            get { return AppStrings.Instance.StringForKey(kNameKey); }
        }

        public int Price { get; private set; }
        public string PriceString { get { return Price.ToString(); } }

        public int RewardAmount { get; private set; }
        public CurrencyManager.CurrencyType RewardType { get { return CurrencyManager.CurrencyType.CASH; } }

        /// <summary>
        /// These members return constants, so every instance reports the same item id, discount,
        /// product id, image and banner. Only Price and RewardAmount vary with the amount.
        /// </summary>
        public int ItemId { get { return 0; } }
        public int Discount { get { return 0; } }
        public string ProductId { get { return string.Empty; } }
        public StoreProductType ProductType { get { return StoreProductType.CoinPackage; } }

        public string Image { get { return string.Empty; } }
        public StoreProductBannerType BannerType { get { return StoreProductBannerType.None; } }
    }
}
