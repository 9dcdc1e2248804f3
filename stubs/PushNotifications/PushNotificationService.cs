// Stand-in for the device's push notification service: keeps whether the player let the game send
// notifications (no, unless a test says yes) and records what the game asks. Not the service.
using System.Collections.Generic;

namespace PushNotifications
{
    public static class PushNotificationService
    {
        /// <summary>The device's answer to the notification permission; a test may set it.</summary>
        public static bool DeviceAccepted;

        /// <summary>What the game asked, in order.</summary>
        public static readonly List<string> Asked = new List<string>();

        public static bool IsRegisteredForNotifications()
        {
            Asked.Add("IsRegisteredForNotifications");
            return DeviceAccepted;
        }

        public static void Reset()
        {
            DeviceAccepted = false;
            Asked.Clear();
        }
    }
}
