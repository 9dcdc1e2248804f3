using Belsavel.UI;

namespace Belsavel.Social
{
    /// <summary>The provider and row callbacks a social collection view is wired to.</summary>
    public interface ISocialItemCollectionViewDataSource
    {
        ICollectionViewDataProvider CollectionViewDataProvider { get; }
        ICollectionElementCallbackSubscriber CollectionElementCallbackSubscriber { get; }
    }
}
