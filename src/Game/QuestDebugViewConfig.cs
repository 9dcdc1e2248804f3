namespace Belsavel.Game
{
    /// <summary>
    /// Data for the quest debug overlay.
    /// </summary>
    public class QuestDebugViewConfig
    {
        public int questId;
    }
}
