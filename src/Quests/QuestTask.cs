/*
 * Wraps one task message of a quest together with its index in that quest. The target, type and
 * criteria come from the task message, while progress is asked of the owning quest by this task's
 * index, so completion follows whatever the quest currently records.
 */
namespace Belsavel.Quests
{
    /// <summary>A task of a quest; its progress is kept in the quest's player record.</summary>
    public class QuestTask : IQuestTask
    {
        private readonly Quest _quest;
        private readonly int _index;
        private readonly QuestTaskMessage _data;

        public QuestTask(Quest quest, int index, QuestTaskMessage data)
        {
            _quest = quest;
            _index = index;
            _data = data;
        }

        public int QuestId
        {
            get { return _quest.Id; }
        }

        public int TaskIndex
        {
            get { return _index; }
        }

        public bool IsComplete
        {
            // A task is complete once progress reaches the target: with value 5, progress 5 or 6
            // counts as complete and progress 4 does not.
            get { return _quest.GetProgress(_index) >= _data.value; }
        }

        public QuestTaskType GetTaskType()
        {
            return _data.type;
        }

        public int GetTargetAsInt()
        {
            return (int)_data.value;
        }

        public int GetProgressAsInt()
        {
            return (int)_quest.GetProgress(_index);
        }

        public QuestTaskMessage GetData()
        {
            return _data;
        }

        /// <summary>True when the task counts this item or craft (a task with no criteria counts all).</summary>
        public bool Counts(int itemId, int craftId)
        {
            // An empty criteria list counts every item and craft; otherwise one matching criterion
            // is enough, and the first match ends the search.
            if (_data.criteria.Length == 0)
            {
                return true;
            }
            foreach (QuestTaskCriteriaMessage criterion in _data.criteria)
            {
                if (criterion.Matches(itemId, craftId))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
