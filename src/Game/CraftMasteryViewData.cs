/*
 * Gathers what the mastery dialog displays for one item: name and thumbnail from the item message,
 * the live mastery level, progress and threshold, and up to three reward rows. Reward texts are
 * built once in the constructor. The level-based properties query the mastery manager on every
 * read, so they follow progress made while the dialog is open.
 */
using Belsavel.Game.Mastery;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Rewards;
using UnityEngine;

namespace Belsavel.Game
{
    public class CraftMasteryViewData : ICraftMasteryViewData
    {
        /// <summary>
        /// Every reward array has exactly this many slots, and slots without a reward stay null.
        /// </summary>
        const int kRewardCount = 3;
        const string kMasteryEmptyIcon = "icon_mastery_empty.png";
        const string kMasteryBronzeIcon = "icon_mastery_bronze.png";
        const string kMasterySilverIcon = "icon_mastery_silver.png";
        const string kMasteryGoldIcon = "icon_mastery_gold.png";
        const string kMasteryNoneIcon = "";
        AppItemMessage _itemMessage;
        string[] _rewardNames = new string[kRewardCount];
        string[] _rewardImages = new string[kRewardCount];
        string[] _rewardAmounts = new string[kRewardCount];
        string[] _rewardDescriptions = new string[kRewardCount];

        /// <summary>
        /// Indexed by mastery level: 0 empty, 1 bronze, 2 silver, 3 gold. At level 4 or above there
        /// is no icon, and the icon properties return null.
        /// </summary>
        string[] kMasteryIcons =
        {
            kMasteryEmptyIcon,
            kMasteryBronzeIcon,
            kMasterySilverIcon,
            kMasteryGoldIcon,
        };

        /// <summary>
        /// The same id loads the item message and fetches mastery rewards. The item message must
        /// load, because every other property dereferences it.
        /// </summary>
        public CraftMasteryViewData(int productId)
        {
            _itemMessage = AppItemMessage.LoadById(productId);
            SetMasteryRewards(productId);
        }

        public string ItemName
        {
            get { return _itemMessage.BaseItem.name; }
        }

        public string ItemThumbnail
        {
            get { return _itemMessage.CellBoardItem.thumbnail; }
        }

        public string MasteryCurrentLevelIcon
        {
            get
            {
                if (MasteryCurrentLevel < kMasteryIcons.Length)
                {
                    return kMasteryIcons[MasteryCurrentLevel];
                }
                return null;
            }
        }

        public string MasteryNextLevelIcon
        {
            // At max level the current icon is repeated, since there is no next tier. Otherwise
            // the next tier's icon is returned: level 1 shows silver, and level 3 without max
            // status yields null.
            get
            {
                if (ItemMasteryManager.Instance.IsMaxMasteryLevel(_itemMessage.ItemId))
                {
                    if (MasteryCurrentLevel < kMasteryIcons.Length)
                    {
                        return kMasteryIcons[MasteryCurrentLevel];
                    }
                    return null;
                }

                if (MasteryCurrentLevel + 1 < kMasteryIcons.Length)
                {
                    return kMasteryIcons[MasteryCurrentLevel + 1];
                }
                return null;
            }
        }

        public int MasteryCurrentLevel
        {
            get { return MasteryInfo.MasteryLevel; }
        }

        public int MasteryCurrentProgress
        {
            get { return MasteryInfo.MasteryProgress; }
        }

        public int MasteryNextThreshold
        {
            get
            {
                return MasteryInfo.MasteryThreshold;
            }
        }

        public string[] MasteryRewardNames
        {
            get { return _rewardNames; }
        }

        public string[] MasteryRewardImages
        {
            get { return _rewardImages; }
        }

        public string[] MasteryRewardAmounts
        {
            get { return _rewardAmounts; }
        }

        public string[] MasteryRewardDescriptions
        {
            get { return _rewardDescriptions; }
        }

        /// <summary>
        /// Fetched anew on each access, so every mastery property reflects the manager's current
        /// state.
        /// </summary>
        ItemMasteryInfo MasteryInfo
        {
            get { return ItemMasteryManager.Instance.GetMasteryInfoForItem(_itemMessage.ItemId); }
        }

        void SetMasteryRewards(int productId)
        {
            IRewardDescriptor[] descriptors = ItemMasteryManager.Instance.GetRewardsForItem(productId);
            ItemMasteryRewardsFactory rewardsFactory = ItemMasteryRewardsFactory.Instance;
            // Stops at the smaller of the descriptor count and three. Each descriptor is cast to
            // ItemMasteryRewardDescriptor, which throws for any other descriptor type.
            for (int i = 0; i < descriptors.Length && i < kRewardCount; ++i)
            {
                List<IReward> rewards = rewardsFactory.MakeRewardsWithDescriptor((ItemMasteryRewardDescriptor)descriptors[i]);

                // A descriptor that produces no rewards leaves its whole slot null, image
                // included, and later descriptors still fill their own index.
                if (rewards.IsEmpty())
                {
                    continue;
                }

                // Only the first reward of each descriptor is shown; any others are ignored.
                IReward reward = rewards.GetFirst();

                // Each branch fills the slot's name, description and amount from a type-specific
                // format. Reward types that match no branch fall through to the general string.
                if (reward is CashReward)
                {
                    _rewardNames[i] = AppSharedStrings.MasteryRewardCashString;
                    _rewardDescriptions[i] = string.Format(AppSharedStrings.MasteryRewardItemString, reward.Count(), AppSharedStrings.MasteryRewardCashString);
                    _rewardAmounts[i] = string.Format(AppSharedStrings.MasteryRewardAmountItemFormat, reward.Count());
                }
                else if (reward is ExperienceReward)
                {
                    _rewardNames[i] = AppSharedStrings.MasteryRewardExpString;
                    _rewardDescriptions[i] = string.Format(AppSharedStrings.MasteryRewardItemString, reward.Count(), AppSharedStrings.MasteryRewardExpString);
                    _rewardAmounts[i] = string.Format(AppSharedStrings.MasteryRewardAmountItemFormat, reward.Count());
                }
                else if (reward is ItemReward)
                {
                    _rewardNames[i] = GetRewardItemName(reward.DisplayText());
                    _rewardDescriptions[i] = string.Format(AppSharedStrings.MasteryRewardItemString, reward.Count(), _rewardNames[i]);
                    _rewardAmounts[i] = string.Format(AppSharedStrings.MasteryRewardAmountItemFormat, reward.Count());
                }
                else if (reward is RecurringIncomeReward)
                {
                    _rewardNames[i] = reward.DisplayText();
                    _rewardDescriptions[i] = string.Format(AppSharedStrings.MasteryRewardServingString, reward.Count());
                    _rewardAmounts[i] = string.Format(AppSharedStrings.MasteryRewardAmountServingFormat, reward.Count());
                }
                else if (reward is RecurringMaturityReward)
                {
                    _rewardNames[i] = reward.DisplayText();
                    _rewardDescriptions[i] = string.Format(AppSharedStrings.MasteryRewardCookTimeString, reward.Count());
                    _rewardAmounts[i] = string.Format(AppSharedStrings.MasteryRewardAmountCookTimeFormat, reward.Count());
                }
                else
                {
                    _rewardNames[i] = AppSharedStrings.MasteryRewardGeneralString;
                    _rewardDescriptions[i] = AppSharedStrings.MasteryRewardGeneralString;
                    _rewardAmounts[i] = string.Format(AppSharedStrings.MasteryRewardAmountItemFormat, reward.Count());
                }
                // The sprite name is set for every slot that got a reward, whatever its type.
                _rewardImages[i] = reward.DisplaySpriteName();
            }
        }

        /// <summary>
        /// Returns the text before the first colon, so "Carrot:3" gives "Carrot"; text without a
        /// colon is returned whole.
        /// </summary>
        string GetRewardItemName(string displayText)
        {
            return displayText.Split(new[] { ':' })[0];
        }
    }
}
