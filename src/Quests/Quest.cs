/*
 * Joins one quest's game data with the player's record of it, which is null until Start creates
 * one. Its QuestTask objects are built once, in the constructor, and each holds a reference to
 * this quest. Progress, state and the new flag live in the record, and QuestManager changes them
 * through Start, SetState and AddProgress. Rewards asks the reward factory once, using this quest
 * as the descriptor.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
    /// <summary>
    /// A quest of the game data with the player's record of it (null until it starts); it is its
    /// own reward descriptor, so its rewards come from the reward factory.
    /// </summary>
    public class Quest : IQuest, IRewardDescriptor
    {
        private readonly QuestMessage _data;
        private readonly List<IQuestTask> _tasks = new List<IQuestTask>();
        private UserQuestMessage _user;
        private IList<IReward> _rewards;

        public Quest(QuestMessage data, UserQuestMessage user)
        {
            _data = data;
            _user = user;
            // One QuestTask for each entry of data.tasks, using the same index as the progress
            // list.
            for (int i = 0; i < data.tasks.Length; i++)
            {
                _tasks.Add(new QuestTask(this, i, data.tasks[i]));
            }
        }

        #region IQuest

        public int Id
        {
            get { return _data.id; }
        }

        public bool IsNew
        {
            get { return _user != null && _user.isNew; }
            // Before the quest starts there is no record to hold the flag, so the value is
            // dropped.
            set
            {
                if (_user != null)
                {
                    _user.isNew = value;
                }
            }
        }

        public bool IsExpired
        {
            // Only an active quest can expire, and a duration of 0 or less never expires. With
            // startTime 1000 and duration 3600, the quest expires once TimeUtils.Now reaches 4600.
            get { return IsActive && _data.duration > 0 && TimeUtils.Now >= _user.startTime + _data.duration; }
        }

        public bool IsVisible
        {
            get { return !_data.hidden; }
        }

        public bool IsComplete
        {
            get { return _user != null && _user.state == UserQuestState.Complete; }
        }

        public bool HasExpiredView
        {
            get { return _data.expirationView != null; }
        }

        public List<IQuestTask> Tasks
        {
            get { return _tasks; }
        }

        public IList<IReward> Rewards
        {
            get
            {
                if (_rewards == null)
                {
                    // The list is built once for each Quest object; a rebuild in QuestManager
                    // makes new Quest objects, and so new lists.
                    _rewards = RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(this);
                }
                return _rewards;
            }
        }

        public QuestMessage GetData()
        {
            return _data;
        }

        /// <summary>Started, not expired, and every task done.</summary>
        public bool CanComplete()
        {
            // TrueForAll is true for an empty list, so a quest with no tasks can complete as soon
            // as it is active and unexpired.
            return IsActive && !IsExpired && _tasks.TrueForAll(task => task.IsComplete);
        }

        #endregion

        #region State

        public bool IsStarted
        {
            get { return _user != null; }
        }

        /// <summary>Started and neither complete nor closed (it may have expired).</summary>
        public bool IsActive
        {
            get { return _user != null && _user.state == UserQuestState.Active; }
        }

        /// <summary>Starts the quest now as new, with no progress, and returns the player's record.</summary>
        public UserQuestMessage Start()
        {
            // Replaces any earlier record. QuestManager adds the returned record to the player's
            // quest list.
            _user = new UserQuestMessage { questId = Id, state = UserQuestState.Active, startTime = TimeUtils.Now, isNew = true };
            return _user;
        }

        public void SetState(UserQuestState state)
        {
            // Needs a started quest, because _user is used without a null check.
            _user.state = state;
        }

        public long GetProgress(int taskIndex)
        {
            // A task beyond the stored list, or any task before the quest starts, reads as 0.
            return _user != null && taskIndex < _user.progress.Count ? _user.progress[taskIndex] : 0;
        }

        /// <summary>Adds to a task's progress, up to its target.</summary>
        public void AddProgress(int taskIndex, long amount)
        {
            // Needs a started quest; pads the list with zeros up to taskIndex. With target 10,
            // progress 8 and amount 5, the stored value becomes min(10, 13) = 10.
            while (_user.progress.Count <= taskIndex)
            {
                _user.progress.Add(0);
            }
            _user.progress[taskIndex] = System.Math.Min(_data.tasks[taskIndex].value, _user.progress[taskIndex] + amount);
        }

        #endregion

        #region IRewardDescriptor

        /// <summary>
        /// Cash, experience, one item, and the craft and expansion unlocks come from the data;
        /// every other reward kind is 0.
        /// </summary>
        public int Cash { get { return _data.rewardCash; } }

        public int Cash2 { get { return 0; } }

        public int Experience { get { return _data.rewardExperience; } }

        public int FavorPoints { get { return 0; } }

        public int Food { get { return 0; } }

        public int Stars { get { return 0; } }

        public int Energy { get { return 0; } }

        public int ItemId { get { return _data.rewardItemId; } }

        public int ItemQuantity { get { return _data.rewardItemQuantity; } }

        public int UnlockItemId { get { return 0; } }

        public int UnlockCraftId { get { return _data.rewardUnlockCraftId; } }

        public int UnlockExpansionId { get { return _data.rewardUnlockExpansionId; } }

        public bool CheckStorageCapacity { get { return false; } }

        public bool ApplyItemReward { get { return true; } }

        #endregion
    }
}
