/*
 * Drives the last-chance confirmation dialog and reports the player's choice through callbacks.
 * The owner builds it with the reward details and the purchaseConfirm flag, may set confirm and
 * cancel callbacks, then calls Present, which queues ShowView. ShowView configures the
 * QuestLastChanceConfirmView with this controller and shows the dialog. A button press hides the
 * dialog and then runs the matching callback, while the dismissal callback removes the added
 * behaviors, the subscription and the queued presentation.
 */
using Belsavel.Quests;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.Core;
using UnityEngine;
using System;

namespace Belsavel.Game
{
    public class QuestLastChanceConfirmViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private ReusableDialog _reusableDialog;
        private QuestLastChanceConfirmView _questLastChanceConfirmView;

        private string _rewardName;
        private string _rewardImage;
        private string _rewardInfo;
        private bool _purchaseConfirm;
        /// <summary>
        /// Both callbacks start as empty lambdas, so the press handlers can invoke them without a
        /// null check when no setter was called.
        /// </summary>
        private Action _onConfirmClose = () => {};
        private Action _onCancelClose = () => {};

        public QuestLastChanceConfirmViewController(string rewardName, string rewardImage, string rewardInfo, bool purchaseConfirm)
        {
            _rewardName = rewardName;
            _rewardImage = rewardImage;
            _rewardInfo = rewardInfo;
            _purchaseConfirm = purchaseConfirm;
        }

        public void SetOnConfirmClose(Action onConfirmCloseCallback)
        {
            // Calling a setter again replaces the earlier callback rather than adding to it.
            _onConfirmClose = onConfirmCloseCallback;
        }

        public void SetOnCancelClose(Action onCancelCloseCallback)
        {
            _onCancelClose = onCancelCloseCallback;
        }

        public static void Present(QuestLastChanceConfirmViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestLastChanceConfirmDialog", view =>
            {
                _questLastChanceConfirmView = view.GetComponent<QuestLastChanceConfirmView>();
                _questLastChanceConfirmView.Configure(new QuestLastChanceConfirmViewConfig
                {
                    controller = this,
                    purchaseConfirm = _purchaseConfirm,
                    rewardItemName = _rewardName,
                    rewardItemImage = _rewardImage,
                    rewardItemInfo = _rewardInfo
                });

                _reusableDialog = view;
                _reusableDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _reusableDialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                _reusableDialog.SubscribeToViewEvents(this);
                _reusableDialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // Neither callback runs here, so a hide that was not started by either button reports
            // no choice.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);

            _reusableDialog.RemoveComponent<AndroidBackDefaultHideBehavior>();
            _reusableDialog.RemoveComponent<SnapshotRemovalBehavior>();
            _reusableDialog.UnsubscribeToViewEvents(this);
            _reusableDialog = null;
        }

        public void OnClosePressed()
        {
            // Hide is requested before the callback runs, so a callback that presents another view
            // does so after this dialog's hide has begun.
            CloseDialog();
            _onConfirmClose();
        }

        public void OnCancelPressed()
        {
            CloseDialog();
            _onCancelClose();
        }

        private void CloseDialog()
        {
            // The reference is null once OnViewDismiss has run, and then a press only runs its
            // callback.
            if (_reusableDialog != null)
            {
                _reusableDialog.Hide();
            }
        }
    }
}
