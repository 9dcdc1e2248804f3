namespace Belsavel.UI
{
    /// <summary>A provider for a paging view that wraps around a fixed set of allocated elements.</summary>
    public interface ICollectionWrapViewDataProvider : ICollectionViewDataProvider
    {
        int GetAllocatedElementsCount();

        int GetStartingElementIndex();

        bool IsPagingAvailable();
    }
}
