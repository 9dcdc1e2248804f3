namespace Belsavel.Events
{
    /// <summary>The player has an expansion (started or finished).</summary>
    public class ExpandHaveEvent : IEvent
    {
        public ExpandHaveEvent(int expansionId)
        {
            ExpansionId = expansionId;
        }

        public int ExpansionId { get; private set; }
    }
}
