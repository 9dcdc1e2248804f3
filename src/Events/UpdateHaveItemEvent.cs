namespace Belsavel.Events
{
    /// <summary>The player now has a (built) item.</summary>
    public class UpdateHaveItemEvent : IEvent
    {
        private static readonly UpdateHaveItemEvent s_shared = new UpdateHaveItemEvent(0);

        /// <summary>The instance listeners attach with.</summary>
        public static IEvent GetSharedEvent()
        {
            return s_shared;
        }

        public UpdateHaveItemEvent(int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get; private set; }
    }
}
