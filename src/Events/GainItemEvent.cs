/*
 * Carries the gained item's id and quantity; listeners are matched by this event type.
 */
namespace Belsavel.Events
{
    /// <summary>The player gained items.</summary>
    public class GainItemEvent : IEvent
    {
        public GainItemEvent(int itemId, int quantity)
        {
            ItemId = itemId;
            Quantity = quantity;
        }

        public int ItemId { get; private set; }

        public int Quantity { get; private set; }
    }
}
