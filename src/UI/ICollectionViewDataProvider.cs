namespace Belsavel.UI
{
    /// <summary>What a collection view shows: how many elements, and each one's prefab and size.</summary>
    public interface ICollectionViewDataProvider
    {
        int GetElementsCount();

        /// <summary>The element's prefab name.</summary>
        string GetElementName(int index);

        /// <summary>The text shown in the element's place while it loads.</summary>
        string GetStandinName(int index);

        Size GetElementSize(int index);

        Size GetElementMinSize(int index);

        int GetElementFlexibleWidth(int index);

        int GetElementFlexibleHeight(int index);
    }
}
