namespace Belsavel.UI
{
    /// <summary>Fills a collection element when it is set up and clears it when it is recycled.</summary>
    public interface ICollectionElementCallbackSubscriber
    {
        void OnSetupElement(ICollectionViewElement element);

        void OnCleanupElement(ICollectionViewElement element);
    }
}
