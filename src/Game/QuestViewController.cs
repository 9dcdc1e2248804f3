/*
 * Controls the quest details dialog, tracking the selected quest by its index in the visible quest
 * list. Present queues ShowView, which hides the HUD, configures QuestView and shows the dialog.
 * When showing begins, QuestView asks this controller to build the list, task and reward
 * controllers, and this controller marks the quest seen and starts listening for quest completion.
 * Selecting another quest refreshes every part, and any completion event hides the dialog. On
 * dismissal, everything added at show time is undone.
 */
using System;
using System.Collections.Generic;
using Belsavel.Game;
using Belsavel.Quests;
using Belsavel.Rewards;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Belsavel.Core;
using UnityEngine;
using Belsavel.QuestActions;
using Belsavel.Rewards.Visuals;

namespace Belsavel.Game
{
    public class QuestViewController : IViewControllerPoolDelegate<RewardViewController>,
                                       IViewEventSubscriber, IViewShowBeginSubscriber, IViewHideEndSubscriber,
                                       IViewDismissSubscriber
    {
        private QuestListCollectionViewController _questListCollectionViewController;
        private QuestTaskCollectionViewController _taskViewController;

        private ReusableDialog _reusableView;
        private QuestView _questView;
        private QuestDebugView _questDebugView;
        /// <summary>
        /// Supplies one RewardViewController per reward of the selected quest, with this class
        /// acting as the pool's delegate.
        /// </summary>
        private ViewControllerPool<RewardViewController> _rewardViewControllerPool;
        
        /// <summary>
        /// This is an index into ActiveQuests, not a quest id, and SelectedQuestId maps it back to
        /// an id.
        /// </summary>
        private int _selectedQuestIndex;
        /// <summary>
        /// Set when a new quest is opened, so the quest UI status is refreshed once the dialog is
        /// dismissed.
        /// </summary>
        private bool _shouldRefreshQuestListOnDismiss;
        /// <summary>
        /// Names an action for QuestActionManager to run after the hide ends, and null or empty
        /// means there is none.
        /// </summary>
        private string _postDismissAction;

        private bool _isChainQuestSelected;
        private int _chainQuestProgress;
        private int _chainQuestProgressGoal;
        private string _chainQuestRewardImage;

        private GameObject _rewardsParent;
        
        public QuestViewController(int selectedQuestId)
        {
            // An id of -1, or an id that is not in the list, falls back to the first quest.
            _selectedQuestIndex = FindIndexById(selectedQuestId);
            _rewardViewControllerPool = new ViewControllerPool<RewardViewController>(this);
        }

        public static void Present(QuestViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            MainCanvasSnapshotter.PauseAndDisplay();

            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestDialog", view =>
            {
                // Pushed here and removed in OnViewDismiss, so the HUD stays hidden while the
                // dialog is up.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                _reusableView = view;
                _questView = view.GetOrAddComponent<QuestView>();
                // RefreshQuestView reads _questView, so it has to come after the assignment above.
                RefreshQuestView();

                _questDebugView = QuestDebugView.GetOrAddDebugView(view.gameObject);
                RefreshQuestDebugView();

                _reusableView.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _reusableView.GetOrAddComponent<SnapshotRemovalBehavior>();
                // Reset on each showing, so a flag left from an earlier showing does not trigger a
                // refresh.
                _shouldRefreshQuestListOnDismiss = false;
                _reusableView.SubscribeToViewEvents(this);
                _reusableView.Show();
            });
        }

        public void Dismiss(string postDismissActionMsg)
        {
            // The action is stored rather than run now, and OnViewHideEnd performs it once the
            // hide completes.
            _postDismissAction = postDismissActionMsg;

            if (_reusableView != null)
            {
                _reusableView.Hide();
            }
        }

        private void AddListeners()
        {
            QuestManager.OnQuestComplete += OnQuestComplete;
            QuestManager.OnExpiredQuestComplete += OnExpiredQuestComplete;
        }

        private void RemoveListeners()
        {
            QuestManager.OnQuestComplete -= OnQuestComplete;
            QuestManager.OnExpiredQuestComplete -= OnExpiredQuestComplete;
        }

        public List<IQuest> ActiveQuests
        {
            get
            {
                return Singleton<VisibleQuestList>.Instance.QuestList;
            }
        }

        public int SelectedActiveQuestIndex
        {
            get { return _selectedQuestIndex; }
        }

        public List<IQuestTask> SelectedQuestTasks
        {
            get { return SelectedQuest.Tasks; }
        }

        private int SelectedQuestId
        {
            get { return ActiveQuests[_selectedQuestIndex].Id; }
        }

        private IQuest SelectedQuest
        {
            // Each access calls LoadQuestById again with the id found at the selected index.
            get { return Singleton<QuestManager>.Instance.LoadQuestById(SelectedQuestId); }
        }

        public void OnActiveQuestSelected(int index)
        {
            _selectedQuestIndex = index;
            RefreshCurrentQuest();
        }

        private int FindIndexById(int questId)
        {
            // -1 selects the first quest without scanning the list.
            if (questId == -1)
            {
                return 0;
            }

            int index = 0;
            foreach (var quest in ActiveQuests)
            {
                if (quest.Id == questId)
                {
                    return index;
                }

                index++;
            }

            return 0;
        }

        private void RefreshCurrentQuest()
        {
            // There is nothing to refresh before ShowView has configured a view. The collection
            // controllers used below exist only after the dialog begins showing.
            if (_questView != null)
            {
                RefreshQuestView();
                RefreshQuestDebugView();
                RefreshSelectedQuestUI();
                RefreshQuestListCollectionViewController();
                RefreshTaskCollectionViewController();
                _rewardViewControllerPool.Refresh();
            }
        }

        private void RefreshSelectedQuestUI()
        {
            // New quests are reported to QuestUIManager, and the flag makes OnViewDismiss refresh
            // the quest UI status. Other quests are only marked seen.
            if (SelectedQuest.IsNew)
            {
                Singleton<QuestUIManager>.Instance.OnNewQuestSelected(SelectedQuest);
                _shouldRefreshQuestListOnDismiss = true;
            }
            else
            {
                Singleton<QuestUIManager>.Instance.MarkQuestSeen();
            }

            if (SelectedQuest.IsExpired)
            {
                // The callback is DismissDialog, which hides this dialog when invoked and does
                // nothing once the dialog is gone.
                Singleton<QuestUIManager>.Instance.OnExpiredQuestSelected(SelectedQuest, DismissDialog);
            }
        }

        public void OnViewShowBegin(GameObject view)
        {
            RefreshSelectedQuestUI();

            // The list is reloaded only for a new quest, after RefreshSelectedQuestUI has reported
            // that quest.
            if (SelectedQuest.IsNew)
            {
                RefreshQuestListCollectionViewController();
            }

            // Listeners are added on every show and removed on every dismissal, giving one
            // subscription per showing.
            AddListeners();
        }

        public void OnViewHideEnd(GameObject view)
        {
            if (!String.IsNullOrEmpty(_postDismissAction))
            {
                Singleton<QuestActionManager>.Instance.PerformAction(_postDismissAction);
                // Cleared so the action runs once and not again on a later hide.
                _postDismissAction = null;
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            // This undoes ShowView and OnViewShowBegin: the reward controllers, the hidden HUD
            // state, the queued presentation entry, then the listeners and the dialog behaviors.
            _rewardViewControllerPool.Clear();
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);

            Singleton<QuestUIManager>.Instance.MarkQuestSeen();
            if (_shouldRefreshQuestListOnDismiss)
            {
                Singleton<QuestUIManager>.Instance.OnQuestUIStatusUpdate();
            }

            RemoveListeners();

            _reusableView.RemoveComponent<AndroidBackDefaultHideBehavior>();
            _reusableView.RemoveComponent<SnapshotRemovalBehavior>();
            _reusableView.UnsubscribeToViewEvents(this);
            _reusableView = null;
        }

        /// <summary>
        /// The completion of any quest closes the dialog, and the quest passed in is not checked.
        /// </summary>
        private void OnExpiredQuestComplete(IQuest quest)
        {
            DismissDialog();
        }

        private void OnQuestComplete(IQuest quest)
        {
            DismissDialog();
        }

        private void DismissDialog()
        {
            // The reference is null after dismissal, so completion events that arrive later change
            // nothing.
            if (_reusableView != null)
            {
                _reusableView.Hide();
            }
        }

        private void RefreshQuestView()
        {
            // These are reset first, so a normal quest never carries progress or a reward image
            // from an earlier chain quest.
            _chainQuestProgress = 0;
            _chainQuestProgressGoal = 0;
            _chainQuestRewardImage = null;

            _isChainQuestSelected = Singleton<QuestManager>.Instance.IsChainQuest(SelectedQuest);
            if (_isChainQuestSelected)
            {
                QuestChain chainQuest = Singleton<QuestManager>.Instance.FindQuestChain(SelectedQuest);
                // QuestView treats this value as the index of the current bubble, so 0 marks the
                // first step as current.
                _chainQuestProgress = chainQuest.IndexInChainQuest(SelectedQuest);
                _chainQuestProgressGoal = chainQuest.ChainQuestLength;
                AppItemMessage chainRewardMessage = Singleton<AppItemList>.Instance.LoadById(chainQuest.ChainRewardItemId);
                // When no item matches, the reward image stays null and is passed on as is.
                if (chainRewardMessage != null) 
                {
                    _chainQuestRewardImage = chainRewardMessage.CellBoardItem.thumbnail;
                }
            }

            _questView.Configure(new QuestViewConfig
            {
                controller = this,
                questName = SelectedQuest.GetData().title,
                flavorText = SelectedQuest.GetData().detailsView.text,
                questGiverImagePath = SelectedQuest.GetData().detailsView.image,
                isChainQuest = _isChainQuestSelected,
                chainQuestProgress = _chainQuestProgress,
                chainQuestProgressGoal = _chainQuestProgressGoal,
                chainQuestRewardImage = _chainQuestRewardImage
            });
        }

        private void RefreshQuestDebugView()
        {
            // The debug view can be null, so the id is only pushed when one was attached.
            if (_questDebugView != null)
            {
                _questDebugView.Configure(new QuestDebugViewConfig
                {
                    questId = SelectedQuestId
                });
            }
        }

        public void PresentListCollectionViewController(QuestListCollectionView view)
        {
            // Each time the dialog begins showing, a new controller replaces any earlier one.
            _questListCollectionViewController = new QuestListCollectionViewController(view, this);
            _questListCollectionViewController.ReloadData();
        }

        public void PresentTaskCollectionViewController(QuestTaskCollectionView view)
        {
            _taskViewController = new QuestTaskCollectionViewController(view, this);
            _taskViewController.ReloadData();
        }

        private void RefreshQuestListCollectionViewController()
        {
            // This needs PresentListCollectionViewController to have run already, otherwise the
            // field is null.
            _questListCollectionViewController.ReloadData();
        }

        private void RefreshTaskCollectionViewController()
        {
            _taskViewController.ReloadData();
        }

        public void PresentRewardViewControllers(GameObject rewardsParent)
        {
            // Kept for MakePoolableViewController, which parents each new reward view here.
            _rewardsParent = rewardsParent;
            _rewardViewControllerPool.Refresh();
        }

        public RewardViewController MakePoolableViewController(int index)
        {
            // The index runs over SelectedQuest.Rewards, whose count is PoolCount.
            return new RewardViewController(_rewardsParent, "QuestRewardView", SelectedQuest.Rewards[index]);
        }

        public void RefreshPoolableViewController(RewardViewController viewController, int index)
        {
            // A reused controller is pointed at the selected quest's reward at this index and then
            // redrawn.
            viewController.Reward = SelectedQuest.Rewards[index];
            viewController.Refresh();
        }

        public int PoolCount
        {
            get { return SelectedQuest.Rewards.Count; }
        }
    }
}
