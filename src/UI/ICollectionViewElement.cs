namespace Belsavel.UI
{
    /// <summary>The component of a collection element; Index is the data index it shows.</summary>
    public interface ICollectionViewElement
    {
        int Index { get; set; }
    }
}
