/*
 * Craft unlock reward, counted as one and grouped with the unlocks. Applying it only calls the
 * app's hook, and its icon and name come from the craft that the discovery teaches.
 */
using System;
using Belsavel.Game;

namespace Belsavel.Rewards
{
    /// <summary>A craft unlocked (the id of the discovery craft that teaches it); the app says how (UnlockCraftRewardHook).</summary>
    public class UnlockCraftReward : Reward
    {
        /// <summary>
        /// While no hook is set, Apply does nothing.
        /// </summary>
        public static Action<UnlockCraftReward> UnlockCraftRewardHook;

        /// <summary>
        /// Id of the discovery craft; display looks up the craft it teaches.
        /// </summary>
        private readonly int _craftId;

        public UnlockCraftReward(int craftId) : base(1, kUnlockPosition)
        {
            _craftId = craftId;
        }

        public int CraftId
        {
            get { return _craftId; }
        }

        public override void Apply()
        {
            if (UnlockCraftRewardHook != null)
            {
                UnlockCraftRewardHook(this);
            }
        }

        public override string DisplaySpriteName()
        {
            AppCraftMessage craft = DiscoveryManager.Instance.CraftLearnedByDiscovery(_craftId);
            AppItemMessage product = craft == null ? null : craft.ProductItemMessage;
            // A missing craft or a missing product gives an empty sprite name.
            return product == null ? string.Empty : product.CellBoardItem.thumbnail;
        }

        public override string DisplayText()
        {
            AppCraftMessage craft = DiscoveryManager.Instance.CraftLearnedByDiscovery(_craftId);
            // A missing craft gives empty text.
            return craft == null ? string.Empty : craft.Name;
        }
    }
}
