namespace Belsavel.QuestActions
{
    /// <summary>Which action wins when two share a command: the game's own over a shared one.</summary>
    public enum QuestActionPriority
    {
        GameSpecific,
        Shared
    }
}
