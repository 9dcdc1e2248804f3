using PushNotifications;

namespace Belsavel.Core
{
    /// <summary>
    /// The game's side of push notifications: whether the device accepted them (asked of the push
    /// service) and when the game last asked the player (kept on the device).
    /// </summary>
    public class PushNotificationManager : Singleton<PushNotificationManager>
    {
        private const string kLastSurfacePromptKey = "LastSurfaceNotificationPromptTime";

        public bool DidAcceptDeviceNotifications()
        {
            return PushNotificationService.IsRegisteredForNotifications();
        }

        public long LastSurfaceNotificationPromptTime()
        {
            return PlayerPrefsX.GetLong(kLastSurfacePromptKey);
        }

        public void SetLastSurfaceNotificationPrompt()
        {
            PlayerPrefsX.SetLong(kLastSurfacePromptKey, TimeUtils.Now);
        }
    }
}
