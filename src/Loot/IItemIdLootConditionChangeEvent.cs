using Belsavel.Core.ChangeEvents;

namespace Belsavel.Loot
{
    /// <summary>A loot-dropping change event whose loot depends on the items involved.</summary>
    public interface IItemIdLootConditionChangeEvent : IChangeEvent, ILootDropChangeEvent
    {
        int ItemId { get; }

        int SecondaryItemId { get; }
    }
}
