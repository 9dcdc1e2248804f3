using System.Collections.Generic;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
    /// <summary>A quest: its data, the player's progress on its tasks and its state.</summary>
    public interface IQuest
    {
        int Id { get; }
        bool IsNew { get; set; }
        bool IsExpired { get; }
        bool IsVisible { get; }
        bool IsComplete { get; }
        bool HasExpiredView { get; }
        List<IQuestTask> Tasks { get; }
        IList<IReward> Rewards { get; }

        QuestMessage GetData();
        bool CanComplete();
    }
}
