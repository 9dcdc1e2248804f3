namespace Belsavel.Crafting
{
    /// <summary>Collecting a finished craft of one cell, for its CraftCellBehaviour.</summary>
    public interface IHarvestCraftModel
    {
        /// <summary>
        /// Delivers the finished craft (product, rewards, change event) before the behaviour clears
        /// the record; false, with ErrorCode set, when it cannot.
        /// </summary>
        bool HarvestCraft();

        /// <summary>Why the last harvest failed.</summary>
        int ErrorCode();
    }
}
