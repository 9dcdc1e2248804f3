namespace Belsavel.Quests
{
    /// <summary>One task of a quest: what it counts, its target and the player's progress.</summary>
    public interface IQuestTask
    {
        int QuestId { get; }
        int TaskIndex { get; }
        bool IsComplete { get; }

        QuestTaskType GetTaskType();
        int GetTargetAsInt();
        int GetProgressAsInt();
        QuestTaskMessage GetData();
    }
}
