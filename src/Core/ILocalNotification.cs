namespace Belsavel.Core
{
    /// <summary>A local notification to schedule: when it fires, its texts, category and priority.</summary>
    public interface ILocalNotification
    {
        int Category { get; }
        int Priority { get; }
        int Id { get; }
        int TimeRemaining { get; }
        string SummaryText { get; }
        string NotificationMessage { get; }
        string Header { get; }
        int Type { get; set; }
    }
}
