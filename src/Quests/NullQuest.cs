/*
 * Answers every IQuest query with an empty or negative result: id -1, all state flags false, no
 * tasks, no rewards and no completion.
 */
using System.Collections.Generic;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
    /// <summary>No quest: no tasks, no rewards, never started; stands where a quest is missing.</summary>
    public class NullQuest : IQuest
    {
        /// <summary>
        /// All instances share this one message, so every caller of GetData gets the same object.
        /// </summary>
        private static readonly QuestMessage s_data = new QuestMessage { id = -1, title = "" };

        public int Id { get { return s_data.id; } }

        public bool IsNew { get { return false; } set { } }

        public bool IsExpired { get { return false; } }

        public bool IsVisible { get { return false; } }

        public bool IsComplete { get { return false; } }

        public bool HasExpiredView { get { return false; } }

        /// <summary>
        /// Each read makes a new empty list, so a caller that adds to it changes nothing here.
        /// </summary>
        public List<IQuestTask> Tasks { get { return new List<IQuestTask>(); } }

        public IList<IReward> Rewards { get { return new List<IReward>(); } }

        public QuestMessage GetData()
        {
            return s_data;
        }

        public bool CanComplete()
        {
            return false;
        }
    }
}
