using System;

namespace Belsavel.Core.Initialization
{
    /// <summary>A start-up step that reports its progress (0 to 1) and its completion.</summary>
    public interface IProgressNotifier
    {
        event Action<IProgressNotifier, float> ProgressUpdatedEvent;
        event Action<IProgressNotifier> ProgressCompleteEvent;
    }
}
