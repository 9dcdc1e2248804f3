namespace Belsavel.CellBoard
{
    /// <summary>A stored item and the item the player gets more of it from (0 for none).</summary>
    public class StorageSourceItem
    {
        public int itemId;
        public int sourceItemId;
    }
}
