namespace Belsavel.Events
{
    /// <summary>A game event; listeners attach to an event type through its shared instance.</summary>
    public interface IEvent
    {
    }
}
