namespace Belsavel.Items
{
    /// <summary>An entry of the item catalogue.</summary>
    public interface IItemMessage
    {
        ItemMessage BaseItem { get; }
    }
}
