/*
 * Carries the id of a discovered recipe craft; the static shared instance serves only as the
 * attach key, since EventManager matches listeners by event type.
 */
namespace Belsavel.Events
{
    /// <summary>A recipe was discovered.</summary>
    public class DiscoveryEvent : IEvent
    {
        private static readonly DiscoveryEvent s_shared = new DiscoveryEvent(0);

        /// <summary>The instance listeners attach with.</summary>
        public static IEvent GetSharedEvent()
        {
            return s_shared;
        }

        public DiscoveryEvent(int discoveryCraftId)
        {
            DiscoveryCraftId = discoveryCraftId;
        }

        public int DiscoveryCraftId { get; private set; }
    }
}
