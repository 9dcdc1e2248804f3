/*
 * Drives the settings dialog. Present queues ShowView, which pauses behind a canvas snapshot,
 * hides the HUD, subscribes to profile login and logout events, copies the notification flag and
 * configures the SettingsView. The music and effects toggles write UserInfo at once, while the
 * notification toggle only changes a local copy that OnViewDismiss writes back on close.
 * OnViewDismiss also removes the subscriptions and the HUD state.
 */
using UnityEngine;
using Belsavel.Audio;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Social;
using Soomla.Profile;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;

namespace Belsavel.Game
{
public class SettingsViewController : IViewEventSubscriber, IViewDismissSubscriber
{
    SettingsView _settingsView;
    /// <summary>
    /// Working copy of the notification setting while the dialog is open, committed to UserInfo
    /// only on dismissal.
    /// </summary>
    bool _notificationEnabled;
    /// <summary>
    /// Selects the Facebook button and name texts; it is refreshed from FacebookHelper each time
    /// the dialog opens and updated by the login callbacks.
    /// </summary>
    bool _facebookLoggedIn = false;

    public SettingsViewController()
    {
    }

    public static void Present(SettingsViewController controller, ViewPresentation type)
    {
        Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    }

    void ShowView()
    {
        MainCanvasSnapshotter.PauseAndDisplay();

        ViewManagerRegistry.MainViewManager.Create<Dialog>("SettingsDialog", (dialog) =>
        {
            // Read before Configure so the button and name texts show the current connection.
            _facebookLoggedIn = FacebookHelper.Instance.IsConnected;
            Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
            // These handlers call Configure on _settingsView, which is assigned just below;
            // OnViewDismiss removes them.
            ProfileEvents.OnLoginFinished += FBLoggedIn;
            ProfileEvents.OnLogoutFinished += FBLoggedOut;

            _notificationEnabled = UserInfo.Instance.AllLocalNotificationEnabled;

            _settingsView = dialog.GetComponent<SettingsView>();
            _settingsView.Configure(this);

            dialog.gameObject.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
            dialog.gameObject.GetOrAddComponent<SnapshotRemovalBehavior>();

            dialog.SubscribeToViewEvents(this);
            dialog.Show();
        });
    }

    public void OnViewDismiss(GameObject view)
    {
        ProfileEvents.OnLoginFinished -= FBLoggedIn;
        ProfileEvents.OnLogoutFinished -= FBLoggedOut;
        Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
        Singleton<ViewPresentationManager>.Instance.Remove(ShowView);

        // Writes back only when the toggle changed the value, so an unchanged setting is not
        // reassigned.
        if (UserInfo.Instance.AllLocalNotificationEnabled != _notificationEnabled)
        {
            UserInfo.Instance.AllLocalNotificationEnabled = _notificationEnabled;
        }

        view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }

    #region Init Volume

    public bool IsMusicOn()
    {
        return UserInfo.Instance.MusicSoundEnabled;
    }

    public bool IsSFXOn()
    {
        return UserInfo.Instance.EffectsSoundEnabled;
    }

    #endregion Init Volume

    #region UI controls

    public bool IsAllLocalNotificationOn()
    {
        return _notificationEnabled;
    }

    public void ToggleMusicButton()
    {
        // Reads the toggle's new isOn from the view and applies the volume right away.
        UserInfo.Instance.MusicSoundEnabled = _settingsView.musicToggle.isOn;
        AudioController.Instance.UpdateMusicVolumeWithUserSettings();
    }

    public void ToggleSFXButton()
    {
        UserInfo.Instance.EffectsSoundEnabled = _settingsView.sfxToggle.isOn;
        AudioController.Instance.UpdateSFXVolumeWithUserSettings();
    }

    public void ToggleAllLocalNotificationButton()
    {
        // Deferred: UserInfo is not touched until the dialog is dismissed.
        _notificationEnabled = _settingsView.allLocalNotificationToggle.isOn;
    }

    public void OpenAchievements()
    {
        // When not authenticated, this press only starts authentication and does not open the
        // achievements UI.
        if (SocialPlatformUtils.Instance.Authenticated())
        {
            SocialPlatformUtils.Instance.ShowAchievementUI();
        }
        else
        {
            SocialPlatformUtils.Instance.Authenticate();
        }
    }

    public void CloseDialog()
    {
        _settingsView.GetComponent<Dialog>().Hide();
    }

    public void ShowHelpDialog()
    {
        FAQViewController.Present(new FAQViewController(), ViewPresentation.Immediate);
    }

    public void PressFBConnectButton()
    {
        // Three outcomes: a connected user is logged out; if Facebook is not supported, a
        // coming-soon dialog appears; otherwise login starts with success and failure callbacks.
        if (FacebookHelper.Instance.IsConnected)
        {
            FacebookHelper.Instance.Logout();
        }
        else if (!AppConstants.Instance.IsFacebookSupported)
        {
            SocialComingSoonViewController.Present(new SocialComingSoonViewController(), ViewPresentation.Immediate);
        }
        else
        {
            FacebookHelper.Instance.Login(FBLoginSuccess, FBLoginFailed);
        }
    }

    /// <summary>
    /// Only sets the flag; the view is refreshed by the FBLoggedIn profile event, not here.
    /// </summary>
    void FBLoginSuccess(FBUserProfile profile)
    {
        _facebookLoggedIn = true;
    }

    void FBLoginFailed(string message)
    {
        _facebookLoggedIn = false;
        FBLoginFailureViewController.Present(new FBLoginFailureViewController(), ViewPresentation.Immediate);
    }

    void FBLoggedIn(UserProfile profile, string payload)
    {
        _facebookLoggedIn = true;
        _settingsView.Configure(this);
    }

    void FBLoggedOut(Provider provider = null)
    {
        _facebookLoggedIn = false;
        _settingsView.Configure(this);
    }
    #endregion UI controls

    /// <summary>
    /// Formats the user's mobId with the shared support-id format string.
    /// </summary>
    public string SupportId { get { return string.Format(AppSharedStrings.MobId, AppUserInfo.Instance.UserInfo.mobId); } }

    public string FBConnectButtonText 
    { 
        get 
        {
            if (_facebookLoggedIn == true)
            {
                return AppSharedStrings.FBLogoutButtonString;
            }
            else
            {
                return AppSharedStrings.FBConnectButtonString;
            }
        }
    }

    public string FBConnectNameText
    {
        get
        {
            // Reads the full name from the cached Facebook profile, so it needs that profile to be
            // present whenever the flag is true.
            if(_facebookLoggedIn == true)
            {
                return FacebookHelper.Instance.MyFBProfile.Fullname;
            }
            else
            {
                return AppSharedStrings.FBConnectInfoString;
            }
        }
    }
    public string AppVersionNumber { get { return Belsavel.Core.Initialization.AppConfig.Instance.Version.ToString(); } }
}
}
