namespace Belsavel.Game.Mastery
{
    /// <summary>An item's mastery: the level reached, the harvests counted and the harvests the next level takes (the last level's at the top).</summary>
    public class ItemMasteryInfo
    {
        public ItemMasteryInfo(int level, int progress, int threshold)
        {
            MasteryLevel = level;
            MasteryProgress = progress;
            MasteryThreshold = threshold;
        }

        public int MasteryLevel { get; private set; }

        public int MasteryProgress { get; private set; }

        public int MasteryThreshold { get; private set; }
    }
}
