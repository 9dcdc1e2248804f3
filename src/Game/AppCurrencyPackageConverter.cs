using UnityEngine;
using Belsavel.Currency;
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Items;

namespace Belsavel.Game
{
using CurrencyType = CurrencyManager.CurrencyType;

/// <summary>
/// Turns a shortfall of cash into favor cost, resulting coin total and a package purchase list.
/// Only Cash is handled; every other currency type throws NotImplementedException.
/// </summary>
public class AppCurrencyPackageConverter : ICurrencyPackageConverter
{
    private class CachedCoinPackageInfo
    {
        public int rewardAmount;
        public int favorCost;
        public int packageId;
    }

    public int FavorCostForCurrency(int quantityNeeded, CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.CASH:
            {
                return FavorCostForCash(quantityNeeded);
            }
        }

        throw new NotImplementedException();
    }

    public int RewardAmountForCurrency(int quantityNeeded, CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.CASH:
            {
                return RewardAmountForCash(quantityNeeded);
            }
        }

        throw new NotImplementedException();
    }

    public IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.CASH:
            {
                return PurchaseListForCash(quantityNeeded);
            }
        }

        throw new NotImplementedException();
    }

    // Peforms a Brute Force calculation across all coin packages to find
    // the best combination of packages to buy to meet the requested quantity
    // The quantity returned with favor cost may be greater than the requested
    // quantity if it's cheaper to get the more expensive coin package.
    // @returns The coin packages that should be bought. Can be null if generateList is false.
    // @param totalAmount The total coins after the purchase is made.
    // @param lowestCost The favor cost to pay for the purchase.
    // @param generateList TRUE if the coin packages should be returned or FALSE if just calculating cost is necessary.
    IEnumerable<ItemMessage> BestPackageCombinationForCash(int quantityNeeded, out int lowestCost, out int totalAmount, bool generateList = false)
    {
        // Both out values stay 0 for a zero or negative quantity, or when no packages exist.
        totalAmount = 0;

        lowestCost = 0;

        if (quantityNeeded <= 0)
        {
            return Enumerable.Empty<ItemMessage>();
        }

        var cachedCoinPackageInfo = new List<CachedCoinPackageInfo>();

        foreach (AppCoinPackageMessage packageMessage in Singleton<AppCoinPackageList>.Instance.CoinPackages)
        {
            var package = new AppCoinPackage(packageMessage);
            cachedCoinPackageInfo.Add(new CachedCoinPackageInfo
            {
                rewardAmount = package.RewardAmount,
                favorCost = packageMessage.BaseCoinPackage.FavorCost,
                packageId = packageMessage.BaseCoinPackage.ItemId
            });
        }

        // Largest reward first: each pass fills the remainder with one more package size and tries
        // topping up with the current one.
        var coinPackages = cachedCoinPackageInfo.OrderByDescending(p => p.rewardAmount).ToList();

        if (coinPackages.Count < 1)
        {
            return Enumerable.Empty<ItemMessage>();
        }

        // Starts at MaxValue so the first candidate always wins.
        lowestCost = Int32.MaxValue;
        int accumulatedAmount = 0;
        int accumulatedFavorCost = 0;
        List<ItemMessage> lowestCostPurchaseList = null;
        List<ItemMessage> purchaseList = null;
        if (generateList)
        {
            purchaseList = new List<ItemMessage>();
        }

        foreach (var coinPackage in coinPackages)
        {
            // Calculate for number of this coin package needed based on the adjusted Quantity Needed
            int numPackagesOfCoin = (quantityNeeded - accumulatedAmount - 1) / coinPackage.rewardAmount + 1;
            int costForPackages = numPackagesOfCoin * coinPackage.favorCost;
            int totalFavorCost = costForPackages + accumulatedFavorCost;

            // Strict less-than: on equal cost the earlier, larger package mix is kept.
            if(totalFavorCost < lowestCost)
            {
                lowestCost = totalFavorCost;
                // May exceed quantityNeeded. Example: 3 packages of 100 for 250 needed gives 300.
                totalAmount = accumulatedAmount + (numPackagesOfCoin * coinPackage.rewardAmount);

                if (generateList)
                {
                    // Copies the prefix so later additions to purchaseList don't change the saved
                    // best list.
                    lowestCostPurchaseList = new List<ItemMessage>(purchaseList);
                    lowestCostPurchaseList.Add(new ItemMessage(coinPackage.packageId, numPackagesOfCoin));
                }
            }

            // Account for 1 less than the number we calculated to put us above the needed amount
            int numberOfCoinPackages = numPackagesOfCoin - 1;

            // Update our accumulated amount
            accumulatedAmount += numberOfCoinPackages * coinPackage.rewardAmount;

            // Update our accumulated FavorCost
            accumulatedFavorCost += numberOfCoinPackages * coinPackage.favorCost;

            if (generateList && numberOfCoinPackages > 0)
            {
                purchaseList.Add(new ItemMessage(coinPackage.packageId, numberOfCoinPackages));
            }
        }

        // Null when generateList is false; callers that need the list pass true.
        return lowestCostPurchaseList;
    }

    int FavorCostForCash(int quantityNeeded)
    {
        int lowestCost;
        int totalAmount;
        BestPackageCombinationForCash(quantityNeeded, out lowestCost, out totalAmount);
        return lowestCost;
    }

    int RewardAmountForCash(int quantityNeeded)
    {
        int lowestCost;
        int totalAmount;
        BestPackageCombinationForCash(quantityNeeded, out lowestCost, out totalAmount);
        return totalAmount;
    }

    public IEnumerable<ItemMessage> PurchaseListForCash(int quantityNeeded)
    {
        int lowestCost;
        int totalAmount;
        // Only this path builds a list; the cost and amount helpers run the same search without
        // one.
        return BestPackageCombinationForCash(quantityNeeded, out lowestCost, out totalAmount, true);
    }
}
}
