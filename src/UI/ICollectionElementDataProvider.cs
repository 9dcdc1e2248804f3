namespace Belsavel.UI
{
    /// <summary>The data behind each index of a collection.</summary>
    public interface ICollectionElementDataProvider<T>
    {
        T GetElementData(int index);
    }
}
