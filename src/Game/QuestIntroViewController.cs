/*
 * Presents a quest's intro dialog through the view presentation queue and tears it down again on
 * dismissal. The constructor captures the quest's title, intro message and id. Present queues a
 * QuestIntroPresentViewAction whose callback, ShowView, reuses or creates the dialog, configures
 * it and subscribes this controller to its view events. Show-begin records the quest as the last
 * one seen, and hide-begin can open the quest list on that quest. Dismiss reverses what ShowView
 * set up: the hidden HUD state, the added behaviours and the event subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using Belsavel.Quests;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;

namespace Belsavel.Game
{
    public class QuestIntroViewController : IViewEventSubscriber, IViewShowBeginSubscriber,
                                            IViewHideBeginSubscriber, IViewDismissSubscriber
    {
        private QuestIntroView _questIntroView;
        private ReusableDialog _reusableDialog;
        private string _questName;
        private IntroViewMessage _questIntroMessage;
        private int _questId;
        private bool _openQuestViewOnHide;

        public QuestIntroViewController (IQuest questItem, bool openQuestViewOnHide)
        {
            _questName = questItem.GetData().title;
            _questIntroMessage = questItem.GetData().introView;
            _questId = questItem.Id;
            _openQuestViewOnHide = openQuestViewOnHide;
        }

        public static void Present(QuestIntroViewController controller, ViewPresentation type)
        {
            // get the quest message each time it is presented to have the latest status (incase a new completion just happened)
            IQuest quest = Singleton<QuestManager>.Instance.LoadQuestById(controller._questId);
            float delay = controller._questIntroMessage.delay;

            // remove to prevent duplicates
            var presentAction = new QuestIntroPresentViewAction(controller.ShowView, delay, quest);
            ViewPresentationManager.Instance.Remove(presentAction);
            ViewPresentationManager.Instance.Push (presentAction, type);
        }

        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();

            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestIntroDialog", view => {
                // Pushed here and removed in OnViewDismiss; keep the two calls paired.
                HUDStack.Instance.Push(HUDStack.State.Hidden);

                _questIntroView = view.GetComponent<QuestIntroView>();
                _questIntroView.Configure(new QuestIntroViewConfig {
                    controller = this,
                    title = _questName,
                    guideImage = _questIntroMessage.image,
                    description = _questIntroMessage.text,
                });

                // The debug view may be absent, hence the null check.
                QuestDebugView questDebugView = QuestDebugView.GetOrAddDebugView(view.gameObject);
                if (questDebugView != null)
                {
                    questDebugView.Configure(new QuestDebugViewConfig {
                        questId = _questId,
                    });
                }

                _reusableDialog = view;
                _reusableDialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _reusableDialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                // Subscribing before Show registers this controller before the view's show events
                // begin.
                _reusableDialog.SubscribeToViewEvents(this);
                _reusableDialog.Show();
            });
        }

        public void OnViewShowBegin(GameObject view)
        {
            Singleton<QuestUIManager>.Instance.SetQuestToSeen(_questId);
        }

        public void OnViewHideBegin(GameObject view)
        {
            if(_openQuestViewOnHide)
            {
                Singleton<QuestUIManager>.Instance.PresentQuestViewController(_questId);
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
            ViewPresentationManager.Instance.Remove(ShowView);

            _reusableDialog.RemoveComponent<AndroidBackDefaultHideBehavior>();
            _reusableDialog.RemoveComponent<SnapshotRemovalBehavior>();

            _reusableDialog.UnsubscribeToViewEvents(this);
            // Cleared so CloseDialog does nothing once the dialog is gone.
            _reusableDialog = null;
        }

        public void CloseDialog()
        {
            // _reusableDialog is null until the ReuseOrCreate callback runs and again after
            // dismissal, so calls outside that window do nothing.
            if (_reusableDialog != null)
            {
                _reusableDialog.Hide();
            }
        }
    }
}
