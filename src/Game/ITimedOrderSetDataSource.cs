namespace Belsavel.Game
{
    /// <summary>
    /// What the timed order popup shows and does.
    /// </summary>
    public interface ITimedOrderSetDataSource
    {
        void PresentItemCollectionView(TimedOrderSetItemCollectionView collectionView);
        void ClosePressed();
        void ShowPrizes();
        void BuyAll();
        void SendOrders();
        void Upgrade();
    }
}
