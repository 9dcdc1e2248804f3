using Belsavel.Core;
using PushNotifications;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// When the game goes to the background, schedules on the device the local notifications the
    /// game's parts ask for (each IAppNotificationDataSource), unless the player turned them off;
    /// back in the game, the waiting ones are cancelled.
    /// </summary>
    public class LocalNotificationScheduler : MonoBehaviour
    {
        void OnApplicationPause(bool paused)
        {
            PushNotificationService.CancelAllLocalNotifications();
            if (!paused || !UserInfo.Instance.AllLocalNotificationEnabled)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                IAppNotificationDataSource source = behaviour as IAppNotificationDataSource;
                if (source == null)
                {
                    continue;
                }
                foreach (ILocalNotification notification in source.GetScheduledNotification())
                {
                    PushNotificationService.ScheduleLocalNotification(new PushNotificationService.LocalNotification
                    {
                        Id = notification.Id, Category = notification.Category, Priority = notification.Priority,
                        Delay = notification.TimeRemaining, Header = notification.Header,
                        Message = notification.NotificationMessage, Summary = notification.SummaryText
                    });
                }
            }
        }
    }
}
