namespace Belsavel.Crafting
{
    /// <summary>An entry of the craft list.</summary>
    public interface ICraftMessage
    {
        CraftMessage BaseCraft { get; }
    }
}
