/*
 * Installs itself as the reward factory during initialization, then post-processes whatever the
 * default factory builds. The reward list is reordered so experience comes first, and each reward
 * gets an interaction sound and a large display sprite chosen by its runtime type. Initialization
 * also hooks unlock-craft rewards so that applying one unlocks the craft through DiscoveryManager.
 * A flag guards Initialize, so both InitializeBeforeLogin and later Initialize calls reach the
 * registration only once.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Initialization;
using Belsavel.InteractiveReward;
using Belsavel.Rewards;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppRewardFactory : MonoBehaviour, IInitializable, IRewardFactory
    {
        /// <summary>
        /// Asset names chosen per reward type in AddSoundToReward; cash, experience and item
        /// rewards each get their own.
        /// </summary>
        const string    kCashRewardAudio    = "sfx_collect_coin.ogg";
        const string    kXpRewardAudio      = "sfx_collect_xp.ogg";
        const string    kItemRewardAudio    = "sfx_collect_doober.ogg";

        const string    kCashRewardSpriteName = "icon_coin_256x256.png";

        private bool _isInitialized;

        public void Initialize()
        {
            // Second and later calls return here, before RewardFactoryManager or the hook is
            // touched again.
            if (_isInitialized)
            {
                return;
            }
            RewardFactoryManager.SetFactory(this);
            UnlockCraftReward.UnlockCraftRewardHook = ApplyAppUnlockCraftReward;
            _isInitialized = true;
        }

        public void InitializeBeforeLogin()
        {
            Initialize();
        }

        /// <summary>
        /// No step of initialization can fail here, so the error message is always null and
        /// InitializedFailed always false.
        /// </summary>
        public string InitializeErrorMessage
        {
            get { return null;}
        }

        public bool InitializedFailed
        { 
            get { return false; }
        }

        public bool IsInitialized 
        { 
            get { return _isInitialized; }
        }

        #region IRewardFactory
        public List<IReward> MakeRewardsWithDescriptor(IRewardDescriptor descriptor)
        {
            // The default factory does the construction; this method only reorders and decorates
            // its result.
            var list = RewardFactoryManager.GetDefaultFactory().MakeRewardsWithDescriptor(descriptor);
            // Puts experience first, so before cash. Other pairs compare equal, so their relative
            // order is not fixed, because List.Sort is not stable.
            list.Sort(CompareRewards);
            // Both setters are assigned unconditionally, so a reward type with no match gets
            // string.Empty and loses any value the default factory put there.
            for (int i = 0; i < list.Count; ++i)
            {
                AddSoundToReward(list[i]);
                AddLargeSpriteNameToReward(list[i]);
            }

            return list;
        }
        #endregion

        private void ApplyAppUnlockCraftReward(UnlockCraftReward reward)
        {
            DiscoveryManager.Instance.UnlockCraftIfNecessary(reward.CraftId);
        }

        /// <summary>
        /// Returns -1 for experience before any other reward and 1 for the reverse. All else is 0.
        /// </summary>
        public static int CompareRewards(IReward x, IReward y)
        {
            if(x is ExperienceReward && !(y is ExperienceReward))
            {
                return -1;
            }
            else if(!(x is ExperienceReward) && y is ExperienceReward)
            {
                return 1;
            }

            return 0;
        }

        private void AddSoundToReward(IReward reward)
        {
            string sound = string.Empty;
            if(reward is CashReward)
            {
                sound = kCashRewardAudio;
            }
            else if(reward is ExperienceReward)
            {
                sound = kXpRewardAudio;
            }
            else if(reward is ItemReward)
            {
                sound = kItemRewardAudio;
            }
            reward.InteractiveSoundName = sound;
        }

        private void AddLargeSpriteNameToReward(IReward reward)
        {
            // Only cash rewards get a large sprite name; every other reward gets string.Empty.
            string spriteName = string.Empty;
            if (reward is CashReward)
            {
                spriteName = kCashRewardSpriteName;
            }
            reward.DisplaySpriteNameLarge = spriteName;
        }
    }
}
