/*
 * Shows the quest-complete dialog through the presentation queue. Present pushes ShowView onto the
 * queue. ShowView creates the dialog, pushes the coins-and-experience HUD state, configures the
 * view and fills the reward pool under the view's rewards container. On dismiss, OnViewDismiss
 * undoes each of these: it clears the pool, removes the HUD state, takes ShowView off the queue
 * and unsubscribes.
 */
using Belsavel.Quests;
using Belsavel.Rewards;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Announces a finished quest and lists what it gave; the rewards are already applied by the
    /// quest manager, so closing only dismisses.
    /// </summary>
    public class QuestCompleteViewController : IViewControllerPoolDelegate<RewardViewController>, IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kRewardPrefab = "QuestRewardView";

        private IQuest _quest;
        private Dialog _dialog;
        private GameObject _rewardsParent;
        private ViewControllerPool<RewardViewController> _rewardPool;

        public QuestCompleteViewController(IQuest quest)
        {
            _quest = quest;
            // The pool uses this controller as its delegate, so it has one cell per entry in the
            // quest's Rewards.
            _rewardPool = new ViewControllerPool<RewardViewController>(this);
        }

        public static void Present(QuestCompleteViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        public string QuestTitle
        {
            get { return _quest.GetData().title; }
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("QuestCompleteDialog", dialog =>
            {
                _dialog = dialog;
                // This push is matched by the Remove in OnViewDismiss.
                HUDStack.Instance.Push(HUDStack.State.CoinsExp);

                QuestCompleteView view = dialog.GetComponent<QuestCompleteView>();
                view.Configure(this);
                // The parent must be set before the pool refresh, because
                // MakePoolableViewController builds cells under it.
                _rewardsParent = view.RewardsContainer.gameObject;
                _rewardPool.Refresh();

                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                // This subscription is what routes OnViewDismiss back to this controller.
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void Close()
        {
            // Close only hides the dialog. All cleanup waits for the dismiss event.
            _dialog.Hide();
        }

        public void OnViewDismiss(GameObject view)
        {
            _rewardPool.Clear();
            HUDStack.Instance.Remove(HUDStack.State.CoinsExp);
            // A new delegate from the same method on the same instance compares equal, so this
            // removes the entry Present pushed.
            ViewPresentationManager.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
        }

        public RewardViewController MakePoolableViewController(int index)
        {
            // Each cell shows the quest reward at its own index.
            return new RewardViewController(_rewardsParent, kRewardPrefab, _quest.Rewards[index]);
        }

        public void RefreshPoolableViewController(RewardViewController viewController, int index)
        {
            viewController.Reward = _quest.Rewards[index];
            viewController.Refresh();
        }

        public int PoolCount
        {
            get { return _quest.Rewards.Count; }
        }
    }
}
