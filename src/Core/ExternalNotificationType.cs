namespace Belsavel.Core
{
    /// <summary>Kinds of notification passed as a local notification's priority.</summary>
    public enum ExternalNotificationType
    {
        GrocersRestockReminder = 1
    }
}
