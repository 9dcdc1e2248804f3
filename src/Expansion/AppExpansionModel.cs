/*
 * Tracks one board expansion for the player: whether it may start, which parts its linked quest
 * asks for, buying those parts with favor points, and the tap that finishes a matured expansion.
 * The constructor looks up the quest whose reward unlocks this expansion and subscribes to quest
 * completion, so CleanUp must run to drop that subscription. Starting creates a user expansion in
 * the NeedClick state. It is committed to the change-event queue at once if the expansion key is
 * already unlocked, or later when the matching quest completes. The part list is built from the
 * quest's tasks on first read and cached until Reset.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.Expansion
{
    public class AppExpansionModel : ExpansionModel
    {
        /// <summary>
        /// Cached result of ConstructPartList; null means the next ExpansionItems read rebuilds it.
        /// </summary>
        ConstructablePartList _partsNeeded;

        /// <summary>
        /// Holds a placeholder until the constructor asks the datasource for the quest tied to this
        /// expansion.
        /// </summary>
        protected IQuest ExpansionQuest = new NullQuest();

        public AppExpansionModel(IExpansionMessage expansionMessage, IExpansionFeatureDatasource datasource)
            : base(expansionMessage, datasource)
        {
            // Registers on QuestManager's static completion event; until CleanUp removes it, the
            // event keeps this model alive and calling back.
            QuestManager.OnQuestComplete += HandleQuestComplete;
            ExpansionQuest = AppDatasource.QuestForExpansion(ExpansionId);
        }

        bool IsExpansionUnlocked
        {
            get
            {
                // The expansion counts as unlocked when the user has unlocked the item keyed by
                // ExpansionKey.
                return Singleton<UserInfo>.Instance.HasUnlockedItem(ExpansionMessage.ExpansionKey);
            }
        }

        public override void CleanUp()
        {
            QuestManager.OnQuestComplete -= HandleQuestComplete;
        }
            
        /// <summary>
        /// Drops the cache so the next read rebuilds the list from the quest's current task
        /// progress.
        /// </summary>
        public void Reset()
        {
            _partsNeeded = null;
        }

        public override bool CanStartUserExpansion()
        {
            var canExpand = base.CanStartUserExpansion();

            if(!canExpand)
            {
                return false;
            }

            // Outstanding parts block the start even when the base checks pass.
            if(ExpansionItems.NeedsParts)
            {
                return false;
            }

            return true;
        }

        public override void StartUserExpansion()
        {
            // Maturity is a duration added to the current time, giving the absolute moment the
            // expansion matures.
            var mature = ExpansionMessage.maturity + TimeUtils.Now;
            _userExpansion = new UserExpansionMessage(ExpansionId, mature);

            SetupNewUserExpansion(_userExpansion);
            _datasource.AddUserExpansion(_userExpansion);

            // While the key is still locked, committing waits for HandleQuestComplete.
            if (IsExpansionUnlocked)
            {
                CommitUserExpansion();
            }
        }

        protected void CommitUserExpansion()
        {
            var changeEvent = new AddExpansionChangeEventMessage(ExpansionId, false);
            // Subtracting the maturity again stamps the event with the start time; for example,
            // matureTime 1000 and maturity 300 give 700.
            changeEvent.ChangeEventMessage.time = _userExpansion.matureTime - ExpansionMessage.maturity;
            Singleton<ChangeEventController>.Instance.AddChangeEvent(changeEvent);
            EventManager.BroadcastEvent(new ExpandBlockEvent(ExpansionId));
            EventManager.BroadcastEvent(new ExpandHaveEvent(ExpansionId));
        }

        #region Quest

        /// <summary>
        /// Runs for every completed quest, but only a quest that rewards this expansion id matters.
        /// </summary>
        void HandleQuestComplete(IQuest quest)
        {
            // A model whose expansion the player has not started has nothing to commit yet.
            if (quest.GetData().rewardUnlockExpansionId == ExpansionId && _userExpansion != null)
            {
                CommitUserExpansion();
            }
        }

        #endregion

        /// <summary>
        /// Every user expansion set up here starts out waiting for the finishing tap.
        /// </summary>
        protected override void SetupNewUserExpansion(UserExpansionMessage newUserExpansion)
        {
            newUserExpansion.ExpansionState = UserExpansionMessage.UserExpansionState.NeedClick;
            base.SetupNewUserExpansion(newUserExpansion);
        }

        public ConstructablePartList ExpansionItems
        {
            get 
            { 
                // Built on first read, so quest progress is captured then and not refreshed until
                // Reset.
                if(_partsNeeded == null){
                    _partsNeeded = ConstructPartList();
                }

                return _partsNeeded;
            }
        }

        public int BuyAllMissingPartsFavorCost
        {
            get
            {
                return ExpansionItems.BuyAllCost;
            }
        }

        public bool ExpansionNeedsClick
        {
            get 
            {
                // With no user expansion yet, the expansion reports that it needs a click.
                if (_userExpansion == null)
                {
                    return true;
                }

                return _userExpansion.ExpansionState == UserExpansionMessage.UserExpansionState.NeedClick;
            }
        }

        public IAppExpansionFeatureDatasource AppDatasource
        {
            get { return (IAppExpansionFeatureDatasource)_datasource; }
        }

        bool CanTapToFinishExpansion()
        {
            if (_userExpansion == null)
            {
                return false;
            }

            return _userExpansion.IsMature && _userExpansion.ExpansionState == UserExpansionMessage.UserExpansionState.NeedClick;
        }


        /// <summary>
        /// Returns false and changes nothing unless the expansion is mature and still waiting for
        /// its tap.
        /// </summary>
        public bool TapToFinishExpansion()
        {
            if (!CanTapToFinishExpansion())
            {
                return false;
            }

            // Update local
            _userExpansion.ExpansionState = UserExpansionMessage.UserExpansionState.Complete;

            // Update server
            var changeEvent = new ClickToFinishExpansionChangeEventMessage(ExpansionId);
            Singleton<ChangeEventController>.Instance.AddChangeEvent(changeEvent);

            EventManager.BroadcastEvent(new ExpandHaveEvent(ExpansionId));

            return true;
        }

        public bool BuyAllMissingParts()
        {
            // Parts that are still locked cannot be bought, so the purchase is refused.
            if (!ExpansionItems.AllPartsUnlocked)
            {
                return false;
            }

            int favorCost = BuyAllMissingPartsFavorCost;

            if (!CurrencyManager.Instance.CheckIfUserCanAfford(favorCost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }

            // The change event is queued before the favor points are spent and the parts granted.
            var changeEvent = ExpansionItems.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.EXPANSION, ExpansionId);
            Singleton<ChangeEventController>.Instance.AddChangeEvent(changeEvent);
            CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyManager.CurrencyType.FAVORPOINTS);

            ExpansionItems.GrantAll();
            return true;
        }


        public int BuyAllMissingPartsCurrencyMissing
        {
            get
            {
                return CurrencyManager.Instance.CurrencyMissing(BuyAllMissingPartsFavorCost, CurrencyManager.CurrencyType.FAVORPOINTS);
            }
        }
            
        /// <summary>
        /// Turns each quest task into a part. Item-spend tasks become item parts keyed by the first
        /// criterion's item id, coin-spend tasks become cash parts, and other task types are
        /// skipped.
        /// </summary>
        ConstructablePartList ConstructPartList()
        {
            var parts = new ConstructablePartList();
            var questComplete = ExpansionQuest.IsComplete;

            foreach (var task in ExpansionQuest.Tasks)
            {
                var target = task.GetTargetAsInt();
                var progress = task.GetProgressAsInt();

                if (questComplete)
                {
                    // A completed quest counts every task as fully progressed; for example, target
                    // 5 with stored progress 2 is recorded as 5.
                    progress = target;
                }

                if (task.GetTaskType() == QuestTaskType.QuestTaskSpendInventoryItems)
                {
                    var data = task.GetData();
                    int itemId = 0;
                    if (data.criteria.Length > 0)
                    {
                        itemId = (int)data.criteria[0].itemId;
                    }

                    // A task with no criteria, or with an item id of zero or below, adds no part.
                    if (itemId > 0)
                    {
                        parts.AppendPart(itemId, target, progress);
                    }
                }
                else if (task.GetTaskType() == QuestTaskType.QuestTaskSpendCoins)
                {
                    parts.AppendCurrencyPart(CurrencyManager.CurrencyType.CASH, target, progress);
                }

            }

            return parts;
        }
    }
}
