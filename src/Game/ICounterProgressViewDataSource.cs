namespace Belsavel.Game
{
    /// <summary>
    /// What the counter slider shows of the dish on a counter, and its buttons.
    /// </summary>
    public interface ICounterProgressViewDataSource
    {
        string ItemName { get; }
        int ItemCount { get; }
        string ItemThumbnail { get; }
        int FertilizeCost { get; }
        int QuickServeCost { get; }
        void OnSellTapped();
        void OnQuickserveTapped();
        void OnDiscardTapped();
    }
}
