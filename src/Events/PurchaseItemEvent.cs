/*
 * Carries the bought item's id; listeners are matched by this event type.
 */
namespace Belsavel.Events
{
    /// <summary>An item was bought.</summary>
    public class PurchaseItemEvent : IEvent
    {
        public PurchaseItemEvent(int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get; private set; }
    }
}
