/*
 * Settings dialog view that copies its labels and toggle states from a SettingsViewController and
 * forwards each button press back to it. Configure may be called again when the Facebook login
 * state changes, and then re-reads every value from the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Soomla.Profile;
using Belsavel.Audio;
using Belsavel.UI;

namespace Belsavel.Game
{
public class SettingsView : MonoBehaviour, IConfigurable<SettingsViewController>
{
    SettingsViewController _controller;

    [SerializeField] FontController _userIdLabel;
    [SerializeField] FontController _supportIdLabel;
    [SerializeField] FontController _versionLabel;
    [SerializeField] FontController _fbUserName;
    [SerializeField] FontController _fbConnectButtonText;
    /// <summary>
    /// Public so the controller can read isOn directly when a toggle is pressed.
    /// </summary>
    [SerializeField] public Toggle musicToggle;
    [SerializeField] public Toggle sfxToggle;
    [SerializeField] public Toggle allLocalNotificationToggle;
    [SerializeField] GameObject _socialAchievementGameCenter;
    [SerializeField] GameObject _socialAchievementGooglePlay;

    public void Configure(SettingsViewController controller)
    {
        _controller = controller;

        _supportIdLabel.text = controller.SupportId;
        _versionLabel.text = string.Format(AppSharedStrings.AppVersionFormat, controller.AppVersionNumber);
        _fbUserName.text = controller.FBConnectNameText;
        _fbConnectButtonText.text = controller.FBConnectButtonText;
        musicToggle.SetIsOn(controller.IsMusicOn());
        sfxToggle.SetIsOn(controller.IsSFXOn());
        allLocalNotificationToggle.SetIsOn(controller.IsAllLocalNotificationOn());

        // The Game Center achievement button is always hidden here and the Google Play one shown,
        // whatever the platform.
        _socialAchievementGameCenter.SetActive(false);
        _socialAchievementGooglePlay.SetActive(true);

        // Reapplies the stored volume settings to the audio controller on every Configure.
        AudioController.Instance.UpdateMusicVolumeWithUserSettings();
        AudioController.Instance.UpdateSFXVolumeWithUserSettings();
    }

    /// <summary>
    /// The press handlers call into _controller, so they rely on Configure having run first.
    /// </summary>
    public void OnMusicPressed()
    {
        _controller.ToggleMusicButton();
    }

    public void OnSFXPressed()
    {
        _controller.ToggleSFXButton();
    }

    public void OnNotificationPressed()
    {
        _controller.ToggleAllLocalNotificationButton();
    }

    public void OnClosePressed()
    {
        _controller.CloseDialog();
    }

    public void OnHelpPressed()
    {
        _controller.ShowHelpDialog();
    }

    public void OnFBConnectPressed()
    {
        _controller.PressFBConnectButton();
    }

    public void OnOpenAchievements()
    {
        _controller.OpenAchievements();
    }

}
}
