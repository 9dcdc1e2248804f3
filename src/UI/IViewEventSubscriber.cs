namespace Belsavel.UI
{
    /// <summary>
    /// Something that listens to a view's show and hide events; it implements the event
    /// interfaces it wants.
    /// </summary>
    public interface IViewEventSubscriber
    {
    }
}
