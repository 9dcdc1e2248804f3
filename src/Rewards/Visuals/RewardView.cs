/*
 * Reward cell component: Configure shows the reward's sprite, loaded asynchronously, and its count
 * as text.
 */
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Rewards.Visuals
{
    /// <summary>A reward cell: the reward's icon and amount.</summary>
    public class RewardView : MonoBehaviour, IConfigurable<IReward>
    {
        /// <summary>
        /// Both serialized fields must be assigned in the prefab before Configure is called.
        /// </summary>
        [SerializeField]
        private Image _rewardImage;

        [SerializeField]
        private FontController _countLabel;

        public void Configure(IReward reward)
        {
            _rewardImage.AsyncLoadSprite(reward.DisplaySpriteName());
            _countLabel.text = reward.Count().ToString();
        }
    }
}
