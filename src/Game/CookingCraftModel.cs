/*
 * Works out and carries out cooking at one appliance cell, using the cell's stored record for its
 * item, its running craft id and its start time. Recipe data comes from AppCraftList. A recipe's
 * maturity is cut by the percent that its product's mastery rewards add up to in MasteryBonus, and
 * CraftTimeRemaining, FertilizeCost and the social-point price all derive from that cut maturity.
 * StartCraft checks the recipe, the player's knowledge of it and the cash, then spends cash and
 * ingredients. Fertilize and FertilizeSocial each queue a change event before charging the player.
 */
using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.Mastery;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Cooking at an appliance: a known recipe (or a discovery craft) starts when its ingredients
    /// are stored and its cash is paid, takes the recipe's maturity less the mastered cook-time
    /// cuts, and finishes at once for gems or for social points.
    /// </summary>
    public class CookingCraftModel : CraftModel, ICraftModel
    {
        public CookingCraftModel(ulong cellId) : base(cellId)
        {
        }

        private CellMessage Record
        {
            // All the craft state read here lives on the cell message's base cell record.
            get { return CellMessage.BaseCell; }
        }

        private static AppCraftMessage Craft(int craftId)
        {
            return AppCraftList.Instance.LoadById(craftId);
        }

        public ApplianceType ApplianceType
        {
            get
            {
                AppItemMessage item = AppItemList.Instance.LoadById(Record.itemId);
                // An item that is missing from the item list, or isn't an appliance, gives
                // ApplianceType.None.
                return item != null && item.IsAppliance ? item.ApplianceItem.ApplianceType : ApplianceType.None;
            }
        }

        public string GetCraftName(int craftId)
        {
            AppCraftMessage craft = Craft(craftId);
            return craft != null ? craft.Name : string.Empty;
        }

        public int ProductItemId(int craftId)
        {
            AppCraftMessage craft = Craft(craftId);
            return craft != null ? craft.ProductItemId : 0;
        }

        public long CraftMaturity(int craftId)
        {
            AppCraftMessage craft = Craft(craftId);
            if (craft == null)
            {
                return 0;
            }
            // For example, maturity 600 with mastery cuts of 10 and 15 percent gives a cut of 25,
            // so the result is 600 * 75 / 100 = 450. A cut of 100 or more clamps the result to 0.
            float cut = MasteryBonus(craft.ProductItemId, reward => reward.MaturityPercent);
            return Mathf.RoundToInt(craft.Maturity * Mathf.Max(0f, 100f - cut) / 100f);
        }

        public int CraftTimeRemaining
        {
            get
            {
                // A craft id of 0 means nothing is cooking.
                if (Record.craftId == 0)
                {
                    return 0;
                }
                // Elapsed time is Now minus the start time. With maturity 450 and 100 elapsed,
                // this gives 350; an overdue craft gives 0 rather than a negative number.
                return (int)Math.Max(0, CraftMaturity(Record.craftId) - (TimeUtils.Now - Record.startTime));
            }
        }

        public bool StartCraft(int craftId)
        {
            AppCraftMessage craft = Craft(craftId);
            DiscoveryManager discovery = Singleton<DiscoveryManager>.Instance;
            // All four checks run before anything is charged, so a refused start spends nothing.
            // The recipe must be either a discovery craft or an already known recipe.
            if (craft == null || !craft.CanCraft() || !(discovery.IsDiscoveryCraft(craftId) || discovery.IsKnownRecipe(craftId))
                || !CurrencyManager.Instance.CheckIfUserCanAfford(craft.BaseCraft.cost, CurrencyManager.CurrencyType.CASH))
            {
                return false;
            }
            // Cash is spent first, and then each part's quantity is removed from board storage.
            CurrencyManager.Instance.SpendCurrency(craft.BaseCraft.cost, CurrencyManager.CurrencyType.CASH);
            foreach (CraftPartMessage part in craft.BaseCraft.parts)
            {
                BoardStorageManager.Instance.RemoveBoardItem(part.itemId, part.quantity);
            }
            return true;
        }

        public int FertilizeCost
        {
            get
            {
                AppCraftMessage craft = Craft(Record.craftId);
                // The recipe prices the speed-up from the time still remaining; when no recipe is
                // found, the cost is 0.
                return craft != null ? craft.FertilizeCost(CraftTimeRemaining) : 0;
            }
        }

        public bool Fertilize()
        {
            int cost = FertilizeCost;
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }
            // The change event is queued before the spend and carries the cost computed above.
            ChangeEventController.Instance.AddChangeEvent(new FertilizeCookingCraftChangeEventMessage(CellId, cost));
            CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS);
            return true;
        }

        /// <summary>The speed-up's gems in social points.</summary>
        public int FertilizeSocialCost
        {
            get { return AppCurrencyConverter.QuickServeAmountForGem(FertilizeCost); }
        }

        /// <summary>Finishes the running craft at once for social points.</summary>
        public bool FertilizeSocial()
        {
            int cost = FertilizeSocialCost;
            // Refuses when nothing is left to cook, or when the player holds fewer social points
            // than the price.
            if (CraftTimeRemaining <= 0 || AppUserInfo.Instance.SocialPoint < cost)
            {
                return false;
            }
            ChangeEventController.Instance.AddChangeEvent(new FertilizeSocialCookingCraftChangeEventMessage(cost, CellId));
            // This goes through the SocialPoint setter, which removes the points from board
            // storage.
            AppUserInfo.Instance.SocialPoint -= cost;
            // Moving the start back by the full cut maturity makes CraftTimeRemaining 0 at once.
            Record.startTime = TimeUtils.Now - CraftMaturity(Record.craftId);
            return true;
        }

        /// <summary>Opens the cooking dialog with a copy of this appliance's recipes (the dialog filters its list).</summary>
        public void PresentCraftView()
        {
            AppItemMessage appliance = AppItemList.Instance.LoadById(Record.itemId);
            CookingViewController controller = new CookingViewController(new List<AppCraftMessage>(Singleton<ApplianceCraftList>.Instance.GetCraftListForApplianceType(ApplianceType)),
                CellId, appliance != null ? appliance.ApplianceItem : null);
            CookingViewController.Present(controller, ViewPresentation.Immediate);
        }

        /// <summary>The sum of a mastery reward's value over the levels the player reached with the item.</summary>
        internal static float MasteryBonus(int itemId, Func<ItemMasteryRewardDescriptor, float> value)
        {
            ItemMasteryManager mastery = ItemMasteryManager.Instance;
            Belsavel.Rewards.IRewardDescriptor[] rewards = mastery.GetRewardsForItem(itemId);
            float bonus = 0f;
            // Only the first MasteryLevel rewards count. At level 2 with rewards of 10, 15 and 20,
            // the sum is 25. Entries of other reward types are skipped but still use up a level.
            int level = mastery.GetMasteryInfoForItem(itemId).MasteryLevel;
            for (int i = 0; i < level && i < rewards.Length; i++)
            {
                ItemMasteryRewardDescriptor reward = rewards[i] as ItemMasteryRewardDescriptor;
                if (reward != null)
                {
                    bonus += value(reward);
                }
            }
            return bonus;
        }
    }
}
