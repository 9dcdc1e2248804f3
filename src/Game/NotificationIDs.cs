namespace Belsavel.Game
{
    /// <summary>
    /// Priorities of the game's local notifications.
    /// </summary>
    public enum NotificationIDs
    {
        NT_COOKING = 1,
    }
}
