/*
 * Builds upsell offers for the currency shop: coin offers from a single favor-to-cash package, and
 * favor offers from the store's product list. Both go through a predicate filter from the base
 * factory. This class wraps that filter's callback so that an empty result falls back to the
 * highest-reward item.
 */
using Belsavel.Currency;
using Belsavel.CurrencyShop;
using Belsavel.Shop;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class AppCurrencyPackageFactory : CurrencyPackageFactory
    {
        public override void GetCoinPackages(int amount, System.Action<List<ICurrencyShopItem>> callback)
        {
            // Only one candidate exists, so the fallback returns it whenever the standard
            // predicate rejects it and its reward is positive.
            AppCoinUpsellPackage coinPackage = new AppCoinUpsellPackage(amount);
            ICurrencyShopItem[] upsellItems = { coinPackage };
            GetUpsellPurchaseablesForPredicate(upsellItems, CreateStandardUpsellPredicate(amount, CurrencyManager.CurrencyType.CASH), callback);
        }

        public override void GetFavorPackages(int amount, System.Action<List<ICurrencyShopItem>> callback)
        {
            // The request completes through one of two delegates. The first filters favor packages
            // out of the returned products; the second hands back an empty list without going
            // through the highest-reward fallback.
            StoreProductManager.Instance.RequestStoreProductList(delegate (IStoreProduct[] productList)
            {
                List<ICurrencyShopItem> favorPackages = MakeFavorPackageList(productList);

                // On a store failure the callback gets an empty list instead.
                GetUpsellPurchaseablesForPredicate(favorPackages.ToArray(), CreateStandardUpsellPredicate(amount, CurrencyManager.CurrencyType.FAVORPOINTS), callback);
            },
            delegate ()
            {
                callback(new List<ICurrencyShopItem>());
            },
            false);
        }

        public override void GetUpsellPurchaseablesForPredicate(ICurrencyShopItem[] items, ICurrencyShopItemsPredicate filter, System.Action<List<ICurrencyShopItem>> callback)
        {
            // Ties keep the earliest item, and an item with a reward of zero or less is never
            // picked, so an empty list can still reach the callback. For example, rewards 100,
            // 250, 250 yield the first 250 item.
            System.Action<List<ICurrencyShopItem>> customCallback = delegate (List<ICurrencyShopItem> inItems)
            {
                // If nothing is found, we return the package with the largest amount of currency reward
                if (inItems.Count <= 0)
                {
                    int max = 0;
                    ICurrencyShopItem maxItem = null;
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items[i].RewardAmount > max)
                        {
                            max = items[i].RewardAmount;
                            maxItem = items[i];
                        }
                    }
                    inItems = new List<ICurrencyShopItem>();
                    if (maxItem != null)
                    {
                        inItems.Add(maxItem);
                    }
                }

                callback.Invoke(inItems);
            };

            base.GetUpsellPurchaseablesForPredicate(items, filter, customCallback);
        }

        List<ICurrencyShopItem> MakeFavorPackageList(IStoreProduct[] storeProductList)
        {
            List<ICurrencyShopItem> productList = new List<ICurrencyShopItem>();
            // The loop casts each element to StoreProduct, so an element of any other
            // IStoreProduct type throws InvalidCastException. Products that are not favor packages
            // are dropped.
            foreach (StoreProduct storeProduct in storeProductList)
            {
                if (storeProduct.IsFavorPackage)
                {
                    FavorPackage favorPackage = new FavorPackage(storeProduct);
                    productList.Add(favorPackage);
                }
            }
            return productList;
        }

        List<ICurrencyShopItem> MakeCoinPackageList()
        {
            List<ICurrencyShopItem> productList = new List<ICurrencyShopItem>();
            foreach (AppCoinPackageMessage coinPackage in AppCoinPackageList.Instance.CoinPackages)
            {
                var appCoinPackage = new AppCoinPackage(coinPackage);
                productList.Add(appCoinPackage);
            }
            return productList;
        }
    }
}
