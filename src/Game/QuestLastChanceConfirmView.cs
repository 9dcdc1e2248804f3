/*
 * Shows one dialog with one of two panels, chosen by the config's purchaseConfirm flag: a
 * purchased-reward panel or a close-confirmation panel. Its close and cancel buttons forward to
 * QuestLastChanceConfirmViewController, which decides what each one does.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class QuestLastChanceConfirmViewConfig
    {
        public QuestLastChanceConfirmViewController controller;
        
        public string rewardItemName;
        public string rewardItemImage;
        public string rewardItemInfo;
        public bool purchaseConfirm;
    }

    public class QuestLastChanceConfirmView : MonoBehaviour, IConfigurable<QuestLastChanceConfirmViewConfig>
    {
        private QuestLastChanceConfirmViewController _controller;

        [SerializeField] private FontController _headerLabel = null;
        [SerializeField] private FontController _rewardItemInfoLabel = null;
        [SerializeField] private Image _rewardItemImage = null;

        [SerializeField] private GameObject _purchasedRewardView = null;
        [SerializeField] private GameObject _closeConfirmView = null;

        public void Configure(QuestLastChanceConfirmViewConfig config)
        {
            _controller = config.controller;

            // Each branch sets both panels explicitly, so the result does not depend on the state
            // an earlier Configure left behind.
            if (config.purchaseConfirm)
            {
                _purchasedRewardView.SetActive(true);
                _closeConfirmView.SetActive(false);

                _headerLabel.text = config.rewardItemName;
                _rewardItemInfoLabel.text = config.rewardItemInfo;
                _rewardItemImage.AsyncLoadSprite(config.rewardItemImage);
            }
            else
            {
                // In this branch the config's reward name, info and image are ignored, and the
                // header shows a shared string instead.
                _purchasedRewardView.SetActive(false);
                _closeConfirmView.SetActive(true);
                _headerLabel.text = AppSharedStrings.QuestLastChanceConfirmHeader;
            }
        }

        public void OnClosePressed()
        {
            // Both handlers need Configure to have run first, because _controller is null until
            // then.
            _controller.OnClosePressed();
        }

        public void OnCancelPressed()
        {
            _controller.OnCancelPressed();
        }
    }
}
