/*
 * Carries the item id, the count spent as a long, and the quest id and task index it was spent on;
 * listeners are matched by this event type.
 */
namespace Belsavel.Events
{
    /// <summary>Items were spent on a quest task.</summary>
    public class SpendInventoryItemOnQuestEvent : IEvent
    {
        public SpendInventoryItemOnQuestEvent(int itemId, long amount, int questId, int taskIndex)
        {
            ItemId = itemId;
            Amount = amount;
            QuestId = questId;
            TaskIndex = taskIndex;
        }

        public int ItemId { get; private set; }

        public long Amount { get; private set; }

        public int QuestId { get; private set; }

        public int TaskIndex { get; private set; }
    }
}
