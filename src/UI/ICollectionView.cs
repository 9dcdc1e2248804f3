namespace Belsavel.UI
{
    /// <summary>A view that makes one element per index of its data provider.</summary>
    public interface ICollectionView
    {
        ICollectionElementCallbackSubscriber ElementCallbackSubscriber { set; }

        ICollectionViewDataProvider DataProvider { set; }

        void ReloadData();
    }
}
