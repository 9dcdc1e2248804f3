/*
 * Subscribes to the static QuestManager.OnQuestComplete event and appends each completed quest's
 * id, in order, until stopped. The ids already recorded are kept after stopping.
 */
using System.Collections.Generic;

namespace Belsavel.Quests
{
    /// <summary>Records the ids of the quests completed while it listens.</summary>
    public class QuestCompletionTracker
    {
        private readonly List<int> _completedQuestIds = new List<int>();

        public IEnumerable<int> CompletedQuestIds
        {
            get { return _completedQuestIds; }
        }

        public void StartListeningForQuestCompletion()
        {
            // Removing first means that a repeated start does not subscribe twice, which would
            // record each completion twice.
            QuestManager.OnQuestComplete -= HandleQuestComplete;
            QuestManager.OnQuestComplete += HandleQuestComplete;
        }

        public void StopListeningForQuestCompletion()
        {
            QuestManager.OnQuestComplete -= HandleQuestComplete;
        }

        private void HandleQuestComplete(IQuest quest)
        {
            _completedQuestIds.Add(quest.Id);
        }
    }
}
