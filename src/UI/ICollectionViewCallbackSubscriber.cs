namespace Belsavel.UI
{
    /// <summary>A component beside a collection view, told when the view has laid out its elements.</summary>
    public interface ICollectionViewCallbackSubscriber
    {
        void OnCollectionLayoutComplete(ICollectionView collectionView);
    }
}
