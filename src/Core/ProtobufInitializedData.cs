namespace Belsavel.Core
{
    /// <summary>Values shared with the server's data.</summary>
    public static class ProtobufInitializedData
    {
        /// <summary>The category of a local notification.</summary>
        public enum NotificationCategory
        {
            NOTIFICATION_COOKING_COMPLETED = 0,
            NOTIFICATION_GROCERY_ARRIVED = 1,
            NOTIFICATION_CONSTRUCTION_COMPLETED = 2,
            NOTIFICATION_EXPANSION_COMPLETED = 3,
            NOTIFICATION_SPECIALCUST_WAITING = 4
        }
    }
}
