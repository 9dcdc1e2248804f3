/*
 * Receives EventManager broadcasts through OnEventReceived.
 */
namespace Belsavel.Events
{
    public interface IEventListener
    {
        void AttachToEvents();
        void OnEventReceived(IEvent e);
        void DetachFromEvents();
    }
}
