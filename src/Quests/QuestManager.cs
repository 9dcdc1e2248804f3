/*
 * Keeps one Quest for each QuestList entry, paired with the player's record of it, and rebuilds
 * them lazily whenever either context's version changes. Game events and the craft, harvest and
 * level callbacks feed CountForTasks or CreditTask, which raise progress through Advance. Advance
 * completes a quest once all its tasks are done; completion pays the rewards and starts whatever
 * the level and chains now allow. Expired quests stay active until CompleteExpiredQuest closes
 * them, and it can sell their rewards for favor points. Revision and the static events signal each
 * change.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
    /// <summary>
    /// The quests of the game data (QuestList) with the player's records of them (context key
    /// "Quests"). Starts quests as the level and chains allow, advances their tasks from the game's
    /// events, completes a quest when its tasks are done and pays its rewards, and closes expired
    /// quests, with or without the paid last-chance reward.
    /// </summary>
    public class QuestManager : Singleton<QuestManager>, IEventListener
    {
        public delegate void QuestTaskDelegate(IQuestTask task);
        public delegate void QuestDelegate(IQuest quest);

        public static event QuestTaskDelegate OnQuestTaskProgress;
        public static event QuestDelegate OnQuestComplete;
        public static event QuestDelegate OnQuestStarted;
        public static event QuestDelegate OnExpiredQuestComplete;

        /// <summary>
        /// Every value is a Quest built by Refresh, which is why this class casts values to Quest.
        /// Each QuestChain reads this same dictionary.
        /// </summary>
        private readonly Dictionary<int, IQuest> _questMap = new Dictionary<int, IQuest>();
        private readonly List<QuestChain> _chains = new List<QuestChain>();
        /// <summary>
        /// Quest objects hold references to records in this list, and StartAvailableQuests appends
        /// new records to it.
        /// </summary>
        private UserQuestListMessage _userQuests;
        /// <summary>
        /// The context versions last loaded; Refresh rebuilds only when either one differs.
        /// </summary>
        private int _dataVersion = -1;
        private int _userVersion = -1;
        /// <summary>
        /// Raised on every load, every batch of starts, every completion and every expired close.
        /// It only grows, so comparing two values shows whether anything changed.
        /// </summary>
        private int _revision;

        /// <summary>
        /// The listeners stay attached for this object's lifetime and are detached again in
        /// OnDestroy.
        /// </summary>
        void Awake()
        {
            AttachToEvents();
        }

        protected override void OnDestroy()
        {
            DetachFromEvents();
            base.OnDestroy();
        }

        #region Lookups

        public Dictionary<int, IQuest> QuestMap
        {
            get
            {
                // Every lookup passes through here, so reads see the latest game data and player
                // records.
                Refresh();
                return _questMap;
            }
        }

        /// <summary>Changes whenever quests are loaded, started, completed or closed.</summary>
        public int Revision
        {
            get
            {
                // Reading Revision can itself trigger a rebuild and so raise the value.
                Refresh();
                return _revision;
            }
        }

        /// <summary>The quests started and neither complete nor closed.</summary>
        public List<IQuest> ActiveQuests
        {
            get
            {
                // A new list is built on each read, so a caller may complete quests while
                // iterating it.
                List<IQuest> active = new List<IQuest>();
                foreach (IQuest quest in QuestMap.Values)
                {
                    if (((Quest)quest).IsActive)
                    {
                        active.Add(quest);
                    }
                }
                return active;
            }
        }

        /// <summary>The quest with this id, or null.</summary>
        public IQuest LoadQuestById(int questId)
        {
            IQuest quest;
            return QuestMap.TryGetValue(questId, out quest) ? quest : null;
        }

        #endregion

        #region Chains

        public bool IsChainQuest(IQuest quest)
        {
            return FindQuestChain(quest) != null;
        }

        public QuestChain FindQuestChain(IQuest quest)
        {
            Refresh();
            // Returns the first chain that holds the quest, or null when no chain does.
            return _chains.Find(chain => chain.IndexInChainQuest(quest) >= 0);
        }

        /// <summary>The last-chance cost: the final quest's for a chain quest, else the quest's own.</summary>
        public int GetFinalChainExpirationRewardFavorCost(IQuest quest)
        {
            QuestChain chain = FindQuestChain(quest);
            // For chain [7, 8, 9] and quest 8, the cost is quest 9's expirationRewardFavorCost.
            return (chain != null ? chain.FinalQuest : quest).GetData().expirationRewardFavorCost;
        }

        #endregion

        #region Expired quests

        /// <summary>
        /// Closes the expired quest (for a chain quest, what is left of its chain). With buyReward
        /// the last-chance cost is paid in gems and the (final) quest's rewards are given; false
        /// when nothing has expired or the gems are short.
        /// </summary>
        public bool CompleteExpiredQuest(int questId, bool buyReward)
        {
            IQuest quest = LoadQuestById(questId);
            if (quest == null)
            {
                return false;
            }
            QuestChain chain = FindQuestChain(quest);
            // A chain quest closes its whole chain; a quest outside any chain closes only itself.
            IEnumerable<IQuest> closing = chain != null ? chain.Quests : new[] { quest };
            IQuest expired = null;
            // Keeps the last expired quest in chain order, which is the one passed to
            // OnExpiredQuestComplete.
            foreach (IQuest candidate in closing)
            {
                if (candidate.IsExpired)
                {
                    expired = candidate;
                }
            }
            if (expired == null)
            {
                return false;
            }
            if (buyReward)
            {
                int favorCost = GetFinalChainExpirationRewardFavorCost(quest);
                // Payment comes before any state change, so a failed affordability check or spend
                // returns false and leaves every quest as it was.
                if (!CurrencyManager.Instance.CheckIfUserCanAfford(favorCost, CurrencyManager.CurrencyType.FAVORPOINTS)
                    || !CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyManager.CurrencyType.FAVORPOINTS))
                {
                    return false;
                }
            }
            foreach (IQuest closed in closing)
            {
                // Only active quests close; complete quests and quests never started keep their
                // state. For example, chain [7, 8, 9] with 7 complete and 8 expired closes only 8,
                // and with buyReward it pays quest 9's rewards at quest 9's cost.
                if (((Quest)closed).IsActive)
                {
                    ((Quest)closed).SetState(UserQuestState.Closed);
                }
            }
            if (buyReward)
            {
                ApplyRewards(chain != null ? chain.FinalQuest : quest);
            }
            _revision++;
            if (OnExpiredQuestComplete != null)
            {
                OnExpiredQuestComplete(expired);
            }
            return true;
        }

        #endregion

        #region Loading and starting

        /// <summary>Rebuilds the quests when the game data or the player's quests were updated.</summary>
        private void Refresh()
        {
            // The stored versions are compared with the current ones so that the rebuild below
            // runs only after either context changes.
            int dataVersion = GameContextController.Version(QuestList.kContextKey);
            int userVersion = GameContextController.Version(UserQuestListMessage.kContextKey);
            if (dataVersion == _dataVersion && userVersion == _userVersion)
            {
                return;
            }
            _dataVersion = dataVersion;
            _userVersion = userVersion;

            // A missing context loads as an empty message, which leaves no quests and no chains.
            QuestList data = GameContextController.Load<QuestList>(QuestList.kContextKey) ?? new QuestList();
            _userQuests = GameContextController.Load<UserQuestListMessage>(UserQuestListMessage.kContextKey) ?? new UserQuestListMessage();
            _questMap.Clear();
            foreach (QuestMessage message in data.quests)
            {
                // Find returns null for a quest with no record, and Quest treats that as not
                // started. If the data repeats an id, the later quest replaces the earlier one.
                _questMap[message.id] = new Quest(message, _userQuests.quests.Find(user => user.questId == message.id));
            }
            _chains.Clear();
            foreach (QuestChainMessage chain in data.chains)
            {
                // The chains share _questMap, so their lookups see the quests built just above.
                _chains.Add(new QuestChain(chain, _questMap));
            }
            _revision++;
            // Because every rebuild ends here, each rebuild also starts the quests that the level
            // and chains now allow.
            StartAvailableQuests();
        }

        /// <summary>Starts every quest not yet started whose level is reached and whose chain allows it.</summary>
        private void StartAvailableQuests()
        {
            List<IQuest> started = new List<IQuest>();
            foreach (IQuest quest in _questMap.Values)
            {
                Quest candidate = (Quest)quest;
                if (!candidate.IsStarted && CanStart(candidate))
                {
                    // Only the user list grows here; _questMap, which is being iterated, is not
                    // changed.
                    _userQuests.quests.Add(candidate.Start());
                    started.Add(candidate);
                }
            }
            if (started.Count == 0)
            {
                return;
            }
            // Revision moves once per batch, and the started events fire only after every quest in
            // the batch has its record.
            _revision++;
            foreach (IQuest quest in started)
            {
                if (OnQuestStarted != null)
                {
                    OnQuestStarted(quest);
                }
            }
        }

        private bool CanStart(Quest quest)
        {
            if (UserInfo.Instance.Level < quest.GetData().minLevel)
            {
                return false;
            }
            QuestChain chain = _chains.Find(c => c.IndexInChainQuest(quest) >= 0);
            if (chain == null)
            {
                return true;
            }
            // For the first quest of a chain the index is -1, QuestAt returns null, and the quest
            // may start. In chain [7, 8, 9], quest 8 waits until quest 7 is complete.
            IQuest previous = chain.QuestAt(chain.IndexInChainQuest(quest) - 1);
            return previous == null || previous.IsComplete;
        }

        private void HandleUserLevelChanged(int level)
        {
            // Refresh returns early when no version has changed, so this explicit call is what
            // starts the quests the new level unlocks.
            Refresh();
            StartAvailableQuests();
        }

        #endregion

        #region Progress and completion

        private void CountForTasks(QuestTaskType type, int itemId, int craftId, long amount)
        {
            // Only active quests are counted, and expired quests are skipped even though they are
            // still active.
            foreach (IQuest quest in ActiveQuests)
            {
                if (quest.IsExpired)
                {
                    continue;
                }
                foreach (IQuestTask task in quest.Tasks)
                {
                    // A task moves only when its type matches, it is incomplete, and Counts
                    // accepts the item and craft ids.
                    if (task.GetTaskType() == type && !task.IsComplete && ((QuestTask)task).Counts(itemId, craftId))
                    {
                        Advance(task, amount);
                    }
                }
            }
        }

        /// <summary>
        /// Credits a spend reported for one task of one quest, once what the task still lacks is
        /// taken from the wallet (coins) or the pantry (items).
        /// </summary>
        private void CreditTask(int questId, int taskIndex, QuestTaskType type, int itemId, long amount)
        {
            Quest quest = LoadQuestById(questId) as Quest;
            // Ignores unknown, inactive or expired quests, and task indexes outside the task list.
            if (quest == null || !quest.IsActive || quest.IsExpired || taskIndex < 0 || taskIndex >= quest.Tasks.Count)
            {
                return;
            }
            IQuestTask task = quest.Tasks[taskIndex];
            // Only what the task still lacks is taken: target 50, progress 30 and amount 40 give
            // spent 20.
            int spent = (int)System.Math.Min(amount, task.GetTargetAsInt() - task.GetProgressAsInt());
            // The && order means nothing is spent unless the type matches and the task is
            // incomplete, and progress moves only when the spend succeeds.
            if (task.GetTaskType() == type && !task.IsComplete && Spend(type, itemId, spent))
            {
                Advance(task, spent);
            }
        }

        private static bool Spend(QuestTaskType type, int itemId, int amount)
        {
            // The SpendCoins type takes cash from the wallet; any other type removes board items
            // of itemId.
            return type == QuestTaskType.QuestTaskSpendCoins
                ? CurrencyManager.Instance.SpendCurrency(amount, CurrencyManager.CurrencyType.CASH)
                : BoardStorageManager.Instance.RemoveBoardItem(itemId, amount);
        }

        private void Advance(IQuestTask task, long amount)
        {
            Quest quest = (Quest)LoadQuestById(task.QuestId);
            // AddProgress caps progress at the target, so any overshoot is dropped.
            quest.AddProgress(task.TaskIndex, amount);
            if (OnQuestTaskProgress != null)
            {
                OnQuestTaskProgress(task);
            }
            // Completion is checked after each advance. CanComplete turns false once the state
            // leaves Active, so a quest completes at most once.
            if (quest.CanComplete())
            {
                CompleteQuest(quest);
            }
        }

        private void CompleteQuest(Quest quest)
        {
            // The state is set first so that when StartAvailableQuests runs below, CanStart sees
            // this quest as complete and the next quest of its chain can start.
            quest.SetState(UserQuestState.Complete);
            ApplyRewards(quest);
            _revision++;
            if (OnQuestComplete != null)
            {
                OnQuestComplete(quest);
            }
            StartAvailableQuests();
        }

        private static void ApplyRewards(IQuest quest)
        {
            // Quest builds and caches Rewards on its first read.
            foreach (IReward reward in quest.Rewards)
            {
                reward.Apply();
            }
        }

        #endregion

        #region IEventListener

        /// <summary>
        /// Each subscription here has a matching removal in DetachFromEvents, so keep the two
        /// methods in step.
        /// </summary>
        public void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(new GainItemEvent(0, 0), this);
            EventManager.AttachListenerToEvent(new PurchaseItemEvent(0), this);
            EventManager.AttachListenerToEvent(new CollectIngredientEvent(0), this);
            EventManager.AttachListenerToEvent(new SpendCoinsOnQuestEvent(0, 0, 0), this);
            EventManager.AttachListenerToEvent(new SpendInventoryItemOnQuestEvent(0, 0, 0, 0), this);
            CraftModel.OnCellCraftStarted += HandleCraftStarted;
            HarvestCraftModel.CellHarvested += HandleCellHarvested;
            UserLevelManager.OnUserLevelChanged += HandleUserLevelChanged;
        }

        public void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(new GainItemEvent(0, 0), this);
            EventManager.DetachListenerForEvent(new PurchaseItemEvent(0), this);
            EventManager.DetachListenerForEvent(new CollectIngredientEvent(0), this);
            EventManager.DetachListenerForEvent(new SpendCoinsOnQuestEvent(0, 0, 0), this);
            EventManager.DetachListenerForEvent(new SpendInventoryItemOnQuestEvent(0, 0, 0, 0), this);
            CraftModel.OnCellCraftStarted -= HandleCraftStarted;
            HarvestCraftModel.CellHarvested -= HandleCellHarvested;
            UserLevelManager.OnUserLevelChanged -= HandleUserLevelChanged;
        }

        public void OnEventReceived(IEvent e)
        {
            switch (e)
            {
                case GainItemEvent gain:
                    // Gain events count by their quantity, while purchases and collections count 1
                    // per event.
                    CountForTasks(QuestTaskType.QuestTaskGainItems, gain.ItemId, 0, gain.Quantity);
                    break;
                case PurchaseItemEvent purchase:
                    CountForTasks(QuestTaskType.QuestTaskPurchaseItems, purchase.ItemId, 0, 1);
                    break;
                case CollectIngredientEvent collect:
                    CountForTasks(QuestTaskType.QuestTaskCollectIngredients, collect.ItemId, 0, 1);
                    break;
                case SpendCoinsOnQuestEvent coins:
                    // Spend events name one quest and one task, so they go to CreditTask instead
                    // of to every matching task.
                    CreditTask(coins.QuestId, coins.TaskIndex, QuestTaskType.QuestTaskSpendCoins, 0, coins.Amount);
                    break;
                case SpendInventoryItemOnQuestEvent items:
                    CreditTask(items.QuestId, items.TaskIndex, QuestTaskType.QuestTaskSpendInventoryItems, items.ItemId, items.Amount);
                    break;
            }
        }

        private void HandleCraftStarted(ulong cellId, int craftId)
        {
            CountForTasks(QuestTaskType.QuestTaskStartCrafts, 0, craftId, 1);
        }

        private void HandleCellHarvested(ulong cellId, int craftId, int productItemId)
        {
            // A harvest passes both the product item id and the craft id to the task match.
            CountForTasks(QuestTaskType.QuestTaskHarvestItems, productItemId, craftId, 1);
        }

        #endregion
    }
}
