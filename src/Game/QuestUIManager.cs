/*
 * Coordinates which quest dialogs appear and when: intro, completion, expired and last-chance
 * views, plus the quest list itself. Setup has two phases. PreInitializeSetup starts a completion
 * tracker so early completions are collected. Initialize stops the tracker, subscribes to
 * QuestManager's progress, completion and start events, queues intros for new mandatory quests,
 * replays completion views for tracked ids, and returns a disposable that removes the three
 * handlers. A single last-seen quest id, set when an intro starts showing, is used to clear a
 * quest's new flag once another quest is selected.
 */
using System;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Game.InteractiveReward;
using Belsavel.Game;
using Belsavel.Quests;
using Belsavel.Rewards;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class QuestUIManager : Singleton<QuestUIManager>
    {
        /// <summary>
        /// Sentinel for "no quest seen yet" and, as PresentQuestViewController's default, for "no
        /// quest preselected".
        /// </summary>
        const int kNullQuestId = -1;
        /// <summary>
        /// Only one id is kept; each SetQuestToSeen call replaces the previous value.
        /// </summary>
        int _lastSeenQuestId;
        QuestArrowModel _questArrowModel;
        QuestCompletionTracker _questCompleteTracker = new QuestCompletionTracker();

        protected QuestUIManager()
        {
            _questArrowModel = new QuestArrowModel();
            _lastSeenQuestId = kNullQuestId;
        }

        public QuestArrowModel QuestArrowModel
        {
            get
            {
                return _questArrowModel;
            }
        }

        public void PreInitializeSetup()
        {
            _questCompleteTracker.StartListeningForQuestCompletion();
        }

        public IDisposable Initialize ()
        {
            // The tracker is stopped before the handlers are added; from here on completions are
            // handled by OnQuestCompleted.
            _questCompleteTracker.StopListeningForQuestCompletion();
            AddListeners();

            foreach(var quest in VisibleQuestList.Instance.QuestList)
            {
                if(HasNewIncompleteMandatoryIntroView(quest))
                {
                    ShowIntroView(quest, true, ViewPresentation.Background);
                }
            }

            // Replays completion views for quests the tracker collected since PreInitializeSetup;
            // ShowQuestCompleted still skips null and invisible quests.
            foreach(int questId in _questCompleteTracker.CompletedQuestIds)
            {
                IQuest quest = QuestManager.Instance.LoadQuestById(questId);
                ShowQuestCompleted(quest);
            }

            // Removing a delegate built from the same method and target matches the one added in
            // AddListeners, so disposing undoes the subscription.
            return new Unsubscriber(OnQuestProgress, OnQuestCompleted, OnQuestStarted);
        }

        public void PresentQuestViewController(int selectedQuestId = kNullQuestId)
        {
            // when showing the quest list, clear the arrows because
            // by seeing the list view, the user knows they have new quests.
            _questArrowModel.Clear();
            // A new preselected quest triggers a re-sort of the visible list before the list view
            // opens.
            if (selectedQuestId != kNullQuestId)
            {
                IQuest quest = QuestManager.Instance.LoadQuestById(selectedQuestId);
                if (quest.IsNew)
                {
                    OnQuestUIStatusUpdate();
                }
            }

            QuestViewController.Present(new QuestViewController(selectedQuestId), ViewPresentation.Immediate);
        }

        public bool CanAffordCompleteExpiredQuest(int questId)
        {
            var quest = QuestManager.Instance.LoadQuestById(questId);
            // The cost comes from QuestManager's final-chain expiration lookup for this quest.
            var favorCost = QuestManager.Instance.GetFinalChainExpirationRewardFavorCost(quest);
            return CurrencyManager.Instance.CheckIfUserCanAfford (favorCost, CurrencyManager.CurrencyType.FAVORPOINTS);
        }

        public int GetFinalChainExpirationCostMissing(int questId)
        {
            var quest = QuestManager.Instance.LoadQuestById(questId);
            var favorCost = QuestManager.Instance.GetFinalChainExpirationRewardFavorCost(quest);
            return CurrencyManager.Instance.CurrencyMissing (favorCost, CurrencyManager.CurrencyType.FAVORPOINTS);
        }
        public bool CompleteExpiredQuest(int questId, bool buyReward = true)
        {
            // buyReward false is the path taken when the player declines the last chance; the
            // visible list is refreshed only when QuestManager reports success.
            if(QuestManager.Instance.CompleteExpiredQuest(questId, buyReward))
            {
                VisibleQuestList.Instance.UpdateQuestList();
                return true;
            }
            return false;
        }

        public void OnNewQuestSelected (IQuest quest)
        {
            // MarkQuestSeen clears the new flag on the previously seen quest, not this one.
            // Example: selecting A shows its intro, which records A; selecting B later clears A's
            // flag and shows B's intro, which records B. A quest without an intro view is never
            // recorded.
            if (!IsQuestSeen(quest.Id))
            {
                MarkQuestSeen();

                if (HasIntroView(quest))
                {
                    ShowIntroView(quest, false, ViewPresentation.Immediate);
                }
            }
        }

        public void OnExpiredQuestSelected (IQuest quest, Action onPossibleLastChancePurchase)
        {
            // Quests that are not expired or have no expired view are ignored.
            if (!quest.IsExpired || !HasExpireView (quest))
                return;

            // For a chain quest, the chain's final quest decides between last-chance and expired
            // views and is the one shown.
            if (QuestManager.Instance.IsChainQuest (quest))
            {
                QuestChain chain = QuestManager.Instance.FindQuestChain (quest);
                quest = chain.FinalQuest;
            }

            if (HasLastChanceView(quest))
            {
                ShowQuestLastChanceView(quest, onPossibleLastChancePurchase, ViewPresentation.Immediate);
            }
            else
            {
                ShowQuestExpiredView (quest, ViewPresentation.Immediate);
            }
        }

        public void OnQuestUIStatusUpdate()
        {
            VisibleQuestList.Instance.SortCurrentQuestList();
        }

        private void AddListeners()
        {
            QuestManager.OnQuestTaskProgress  += OnQuestProgress;
            QuestManager.OnQuestComplete      += OnQuestCompleted;
            QuestManager.OnQuestStarted       += OnQuestStarted;
        }

        void OnQuestProgress (IQuestTask task)
        {
        }

        void OnQuestStarted(IQuest quest)
        {
            if(HasNewIncompleteMandatoryIntroView(quest))
            {
                ShowIntroView(quest, true, ViewPresentation.Background);
            }
        }

        void OnQuestCompleted(IQuest quest)
        {
            ShowQuestCompleted(quest);
        }

        bool CanShowQuestCompleted(IQuest quest)
        {
            // A completion view needs a non-null, visible quest.
            if(quest == null)
            {
                return false;
            }

            if(!quest.IsVisible)
            {
                return false;
            }

            return true;
        }

        bool ShowQuestCompleted(IQuest quest)
        {
            if(!CanShowQuestCompleted(quest))
            {
                return false;
            }

            QuestCompleteViewController.Present(new QuestCompleteViewController(quest), ViewPresentation.Background);
            return true;
        }

        void ShowIntroView(IQuest quest, bool openQuestViewOnHide, ViewPresentation presentationType)
        {
            QuestIntroViewController.Present(new QuestIntroViewController(quest, openQuestViewOnHide), presentationType);
        }

        void ShowQuestExpiredView(IQuest quest, ViewPresentation presentationType)
        {
            QuestExpiredViewController.Present(new QuestExpiredViewController(quest), presentationType);
        }

        void ShowQuestLastChanceView(IQuest quest, Action onPossibleLastChancePurchase, ViewPresentation presentationType)
        {
            var controller = new QuestLastChanceViewController(quest);
            controller.SetOnSuccessfulPurchaseLastChance (onPossibleLastChancePurchase);
            QuestLastChanceViewController.Present(controller, presentationType);
        }

        bool HasNewIncompleteMandatoryIntroView(IQuest quest)
        {
            // True only for a quest that is new, has an intro message, cannot yet be completed,
            // and has an intro marked mandatory.
            if (quest.IsNew && HasIntroView(quest))
            {
                QuestMessage data = quest.GetData();
                IntroViewMessage introViewMessage = data.introView;

                if(!quest.CanComplete() &&
                        introViewMessage.mandatory)
                {
                    return true;
                }
            }

            return false;
        }

        bool HasIntroView (IQuest quest)
        {
            // Null-safe for both the quest and its data.
            if (quest != null)
            {
                QuestMessage data = quest.GetData();
                if (data != null)
                {
                    return data.introView != null;
                }
            }
            return false;
        }

        bool HasExpireView (IQuest quest)
        {
            return quest != null && quest.HasExpiredView;
        }

        bool HasLastChanceView (IQuest quest)
        {
            if (quest != null)
            {
                QuestMessage data = quest.GetData ();
                // Example: cost 50 with reward item 7 at quantity 0 and no unlock craft gives
                // false; the same cost with unlock craft 3 gives true.
                bool hasRewardItem = data.rewardItemId > 0 && data.rewardItemQuantity > 0;
                bool hasUnlockCraft = data.rewardUnlockCraftId > 0;
                return (data.expirationRewardFavorCost > 0 && (hasRewardItem || hasUnlockCraft));
            }
            return false;
        }

        public void MarkQuestSeen()
        {
            // Does nothing while no quest has been recorded.
            if(_lastSeenQuestId != kNullQuestId)
            {
                IQuest quest = QuestManager.Instance.LoadQuestById(_lastSeenQuestId);
                quest.IsNew = false;
            }
        }

        public void SetQuestToSeen(int questId)
        {
            _lastSeenQuestId = questId;
        }

        public bool IsQuestSeen(int questId)
        {
            return _lastSeenQuestId == questId;
        }

        private class Unsubscriber : IDisposable
        {
            private QuestManager.QuestTaskDelegate _onQuestProgress;
            private QuestManager.QuestDelegate _onQuestCompleted;
            private QuestManager.QuestDelegate _onQuestStarted;

            public Unsubscriber(QuestManager.QuestTaskDelegate progress, QuestManager.QuestDelegate completed, QuestManager.QuestDelegate started)
            {
                _onQuestProgress = progress;
                _onQuestCompleted = completed;
                _onQuestStarted = started;
            }

            public void Dispose ()
            {
                QuestManager.OnQuestTaskProgress -= _onQuestProgress;
                QuestManager.OnQuestComplete -= _onQuestCompleted;
                QuestManager.OnQuestStarted -= _onQuestStarted;
            }
        }
    }
}
