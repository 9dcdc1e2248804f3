namespace Belsavel.Events
{
    /// <summary>An expansion of the restaurant was started.</summary>
    public class ExpandBlockEvent : IEvent
    {
        private static readonly ExpandBlockEvent s_shared = new ExpandBlockEvent(0);

        /// <summary>The instance listeners attach with.</summary>
        public static IEvent GetSharedEvent()
        {
            return s_shared;
        }

        public ExpandBlockEvent(int expansionId)
        {
            ExpansionId = expansionId;
        }

        public int ExpansionId { get; private set; }
    }
}
