namespace Belsavel.Events
{
    /// <summary>A loot customer's call to action was tapped.</summary>
    public class TapLootCustomerCTATimesEvent : IEvent
    {
        public TapLootCustomerCTATimesEvent(int customerItemId)
        {
            CustomerItemId = customerItemId;
        }

        public int CustomerItemId { get; private set; }
    }
}
