using System.Collections.Generic;

namespace Belsavel.Game
{
    /// <summary>
    /// Something that wants local notifications scheduled for what it has going on.
    /// </summary>
    public interface IAppNotificationDataSource
    {
        List<AppScheduleLocalNotification> GetScheduledNotification();
    }
}
