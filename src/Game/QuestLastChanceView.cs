/*
 * Displays a quest's last-chance offer: a guide image and description, the reward's name and
 * image, and the cost as text. The view holds no logic, and close and buy presses go to
 * QuestLastChanceViewController through the controller passed in the config.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class QuestLastChanceViewConfig
    {
        public QuestLastChanceViewController controller;
        public string lastChanceGuideImage;
        public string lastChanceDescription;
        public string rewardItemName;
        public string rewardItemImage;
        public int lastChanceCost;
    }

    public class QuestLastChanceView : MonoBehaviour, IConfigurable<QuestLastChanceViewConfig>
    {
        private QuestLastChanceViewController _controller;

        [SerializeField] private Image _questLastChanceGuideImage = null;
        [SerializeField] private FontController _questLastChanceDescription = null;
        [SerializeField] private FontController _rewardItemName = null;
        [SerializeField] private Image _rewardItemImage = null;
        [SerializeField] private FontController _questLastChanceCost = null;

        public void Configure(QuestLastChanceViewConfig config)
        {
            _controller = config.controller;
            _questLastChanceGuideImage.AsyncLoadSprite(config.lastChanceGuideImage);
            _questLastChanceDescription.text = config.lastChanceDescription;
            _rewardItemName.text = config.rewardItemName;
            _rewardItemImage.AsyncLoadSprite(config.rewardItemImage);
            // The integer cost is shown as plain digits, so a cost of 150 becomes "150".
            _questLastChanceCost.text = config.lastChanceCost.ToString();
        }

        /// <summary>
        /// Both handlers rely on Configure having set _controller first.
        /// </summary>
        public void OnClosePressed()
        {
            // Closing goes through the controller's ConfirmClose rather than hiding the view here,
            // so the controller decides what closing does.
            _controller.ConfirmClose();
        }

        public void OnBuyPressed()
        {
            _controller.BuyLastChance();
        }
    }
}
