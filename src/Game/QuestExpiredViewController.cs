/*
 * Shows the expired notice for one quest and records that the player saw it. The constructor
 * copies the quest id, title and expiration message. Present hands ShowView to the presentation
 * manager. ShowView then creates or reuses the "QuestExpiredDialog", configures its
 * QuestExpiredView with this controller, subscribes to view events and shows the dialog. Closing
 * through the view calls CloseDialog, and the dismissal callback undoes what ShowView added.
 */
using Belsavel.Quests;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public class QuestExpiredViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private ReusableDialog _reusableDialog;
        private QuestExpiredView _questExpiredView;
        private ExpirationViewMessage _questExpirationViewMessage;
        private string _questTitle;
        private int _questId;

        /// <summary>
        /// Quest data is read once here, so later changes to the quest's data do not reach a dialog
        /// shown from this controller.
        /// </summary>
        public QuestExpiredViewController(IQuest questItem)
        {
            _questId = questItem.Id;
            _questExpirationViewMessage = questItem.GetData().expirationView;
            _questTitle = questItem.GetData().title;
        }

        public static void Present(QuestExpiredViewController controller, ViewPresentation type)
        {
            // The dialog is built inside ShowView, which is handed to the presentation manager
            // rather than called directly.
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();

            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestExpiredDialog", view =>
            {
                _questExpiredView = view.GetComponent<QuestExpiredView>();
                // The title is built from the quest title, so "Dragon Hunt" becomes "Dragon Hunt
                // Expired!".
                _questExpiredView.Configure(new QuestExpiredViewConfig 
                {
                    controller = this,
                    guideImage = _questExpirationViewMessage.image,
                    title = string.Format("{0} Expired!", _questTitle),
                    description = _questExpirationViewMessage.text
                });

                _reusableDialog = view;
                // Both behaviors are removed again in OnViewDismiss, so a dialog handed out again
                // by ReuseOrCreate does not keep them.
                _reusableDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _reusableDialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                _reusableDialog.SubscribeToViewEvents(this);
                _reusableDialog.Show();
            });
        }

        /// <summary>
        /// Removes the presentation entry so the expired notice does not show again, and marks the
        /// quest complete however the dialog was closed (the back button skips CloseDialog), then
        /// clears the dialog reference so a later close only records the completion.
        /// </summary>
        public void OnViewDismiss(GameObject view)
        {
            // A fresh delegate for the same method on this instance compares equal to the one
            // passed in Present, so this matches that entry.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            SeenQuestExpiredView();

            _reusableDialog.RemoveComponent<AndroidBackDefaultHideBehavior>();
            _reusableDialog.RemoveComponent<SnapshotRemovalBehavior>();
            _reusableDialog.UnsubscribeToViewEvents(this);
            _reusableDialog = null;
        }

        public void CloseDialog()
        {
            SeenQuestExpiredView();

            if (_reusableDialog != null)
            {
                _reusableDialog.Hide();
            }
        }

        private void SeenQuestExpiredView()
        {
            Singleton<QuestUIManager>.Instance.CompleteExpiredQuest(_questId, false);
        }
    }
}
