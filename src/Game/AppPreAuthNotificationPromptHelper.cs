/*
 * Shows the push notification pre-authorization prompt only when device notifications are not yet
 * accepted and enough time has passed since the prompt last surfaced, then records the new surface
 * time. Each Prompt method stores its onDismiss callback in one shared field, so a later call
 * replaces an earlier one. When no prompt is shown, the callback runs at once and the method
 * returns false. The view's accept and close handlers run that callback and log a track event. In
 * the settings variants, acceptance instead opens a settings view, and closing that view runs the
 * callback.
 */
using System;
using Belsavel.Game.UI;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.JalneLio;

namespace Belsavel.Game
{
    public class AppPreAuthNotificationPromptHelper
    {
        const string kTrackGame = "Bakery2";
        const string kTrackViewNameDefault = "PreAuthDefault";
        const string kTrackStatusClickYes = "clickYes";
        const string kTrackStatusClickLater = "clickLater";

        /// <summary>
        /// Starts as a no-op so it can be called before any prompt; a null onDismiss passed to a
        /// Prompt method throws NullReferenceException when it is invoked.
        /// </summary>
        private Action _onDismiss = () => { };

        public AppPreAuthNotificationPromptHelper() {
        }

        public bool PromptPreAuthWithSettings(Action onDismiss) {
            _onDismiss = onDismiss;

            if (ShouldShowPreAuthNotificationPrompt())
            {
                PreAuthorizationViewController.Present(
                    new PreAuthorizationViewController(),
                    ViewPresentation.Background,
                    OnAcceptPreAuthForSettings,
                    OnClosePreAuth);

                PushNotificationManager.Instance.SetLastSurfaceNotificationPrompt();
                return true;
            }
            else
            {
                _onDismiss();
                return false;
            }
        }

        /// <summary>
        /// Same check as the other prompts, but acceptance calls onDismiss directly and logs
        /// clickYes instead of opening the settings view.
        /// </summary>
        public bool PromptPreAuthWithoutViewPresentation(Action onDismiss) {
            _onDismiss = onDismiss;

            if (ShouldShowPreAuthNotificationPrompt())
            {
                PreAuthorizationViewController.PresentWithoutViewPresentation(
                    new PreAuthorizationViewController(),
                    OnAcceptPreAuth,
                    OnClosePreAuth);

                PushNotificationManager.Instance.SetLastSurfaceNotificationPrompt();
                return true;
            }
            else
            {
                _onDismiss();
                return false;
            }
        }

        public bool PromptPreAuthWithSettingsWithoutViewPresentation(Action onDismiss)
        {
            _onDismiss = onDismiss;

            if (ShouldShowPreAuthNotificationPrompt())
            {
                PreAuthorizationViewController.PresentWithoutViewPresentation(
                    new PreAuthorizationViewController(),
                    OnAcceptPreAuthForSettings,
                    OnClosePreAuth);

                PushNotificationManager.Instance.SetLastSurfaceNotificationPrompt();
                return true;
            }
            else
            {
                _onDismiss();
                return false;
            }
        }

        public void LogTrackEvent(string viewName, string status)
        {
            // If the logger returns no track data for the category, nothing is sent.
            JalneLio.LogPreAuthNotificationTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<LogPreAuthNotificationTrackData>(LogPreAuthNotificationTracker.CAT_PRE_AUTH_NOTIFICATION);

            if (trackData == null)
            {
                return;
            }

            trackData.Game = kTrackGame;
            trackData.ViewName = viewName;
            trackData.ChannelContext = DeviceUtils.Instance.OSName;
            trackData.Status = status;
            trackData.Level = UserInfo.Instance.Level;
            trackData.Send();
        }

        private void OnAcceptPreAuth() {
            _onDismiss();
            LogTrackEvent(kTrackViewNameDefault, kTrackStatusClickYes);
        }

        private void OnClosePreAuth() {
            _onDismiss();
            LogTrackEvent(kTrackViewNameDefault, kTrackStatusClickLater);
        }

        /// <summary>
        /// Logs no track event; onDismiss runs only when the settings view closes.
        /// </summary>
        private void OnAcceptPreAuthForSettings()
        {
            PreAuthorizationSettingViewController.Present(
                new PreAuthorizationSettingViewController(
                    OnClosePreAuthSettings));
        }

        private void OnClosePreAuthSettings()
        {
            _onDismiss();
        }

        private bool ShouldShowPreAuthNotificationPrompt() {
            if (PushNotificationManager.Instance.DidAcceptDeviceNotifications()) {
                return false;
            }

            if (!IsLastSurfaceNotificationPromptReady()) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The comparison is strictly greater. With an elapsed constant of 100 and a last surface
        /// at 1000, a current time of 1100 gives a difference of exactly 100, so the prompt is not
        /// ready; at 1101 it is.
        /// </summary>
        private bool IsLastSurfaceNotificationPromptReady() {
            long lastSurfaceTime = PushNotificationManager.Instance.LastSurfaceNotificationPromptTime();
            return TimeUtils.Now - lastSurfaceTime > AppConstants.Instance.PreAuthNotificationSurfaceElapsed;
        }
    }
}
