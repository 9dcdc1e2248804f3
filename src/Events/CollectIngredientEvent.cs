namespace Belsavel.Events
{
    /// <summary>An ingredient was collected from a grocer.</summary>
    public class CollectIngredientEvent : IEvent
    {
        public CollectIngredientEvent(int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get; private set; }
    }
}
