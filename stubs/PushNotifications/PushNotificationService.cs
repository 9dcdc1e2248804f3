// Stand-in for the device's notification service: keeps whether the player let the game send
// notifications (no, unless a test says yes), keeps the local notifications scheduled and records
// what the game asks. Not the service.
using System.Collections.Generic;

namespace PushNotifications
{
    public static class PushNotificationService
    {
        /// <summary>A local notification waiting on the device: it fires Delay seconds after scheduling.</summary>
        public class LocalNotification
        {
            public int Id;
            public int Category;
            public int Priority;
            public int Delay;
            public string Header;
            public string Message;
            public string Summary;
        }

        public static readonly List<LocalNotification> Scheduled = new List<LocalNotification>();

        /// <summary>The device's answer to the notification permission; a test may set it.</summary>
        public static bool DeviceAccepted;

        /// <summary>What the game asked, in order.</summary>
        public static readonly List<string> Asked = new List<string>();

        public static bool IsRegisteredForNotifications()
        {
            Asked.Add("IsRegisteredForNotifications");
            return DeviceAccepted;
        }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            Asked.Add("ScheduleLocalNotification " + notification.Id);
            Scheduled.Add(notification);
        }

        public static void CancelAllLocalNotifications()
        {
            Asked.Add("CancelAllLocalNotifications");
            Scheduled.Clear();
        }

        public static void Reset()
        {
            Scheduled.Clear();
            DeviceAccepted = false;
            Asked.Clear();
        }
    }
}
