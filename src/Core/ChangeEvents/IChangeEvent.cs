namespace Belsavel.Core.ChangeEvents
{
    /// <summary>A change the player made, sent to the server as a protobuf message.</summary>
    public interface IChangeEvent
    {
        ChangeEventMessage ChangeEventMessage { get; }
    }
}
