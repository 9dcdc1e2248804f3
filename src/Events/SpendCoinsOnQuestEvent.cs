/*
 * Carries the coin amount spent with the quest id and task index it went to; listeners are matched
 * by this event type.
 */
namespace Belsavel.Events
{
    /// <summary>Coins were spent on a quest task.</summary>
    public class SpendCoinsOnQuestEvent : IEvent
    {
        public SpendCoinsOnQuestEvent(int amount, int questId, int taskIndex)
        {
            Amount = amount;
            QuestId = questId;
            TaskIndex = taskIndex;
        }

        public int Amount { get; private set; }

        public int QuestId { get; private set; }

        public int TaskIndex { get; private set; }
    }
}
