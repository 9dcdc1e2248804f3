namespace Belsavel.Game
{
    /// <summary>What the mastery dialogs show of a recipe's product: its mastery level, progress and the rewards per level.</summary>
    public interface ICraftMasteryViewData
    {
        string ItemName { get; }
        string ItemThumbnail { get; }
        string MasteryCurrentLevelIcon { get; }
        string MasteryNextLevelIcon { get; }
        int MasteryCurrentLevel { get; }
        int MasteryCurrentProgress { get; }
        int MasteryNextThreshold { get; }
        string[] MasteryRewardNames { get; }
        string[] MasteryRewardImages { get; }
        string[] MasteryRewardAmounts { get; }
        string[] MasteryRewardDescriptions { get; }
    }
}
