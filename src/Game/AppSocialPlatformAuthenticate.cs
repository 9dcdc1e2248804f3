/*
 * Asks the social platform to authenticate after the level-up dialog is dismissed. It only does
 * this from a minimum level, and no more often than a configured interval, measured from a
 * timestamp kept in PlayerPrefs.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Social;

namespace Belsavel.Game
{
public class AppSocialPlatformAuthenticate : MonoBehaviour 
{
    bool DidSocialPlatformAuthenticateElapse(int level)
    {
        if (level < Singleton<AppConstants>.Instance.SocialPlatformAuthenticateMinLevel)
        {
            return false;
        }

        var lastAchievementPopup = PlayerPrefsX.GetLong("LastAchievementAuthorizeElapse");
        var now = TimeUtils.Now;
        return now - lastAchievementPopup > AppConstants.Instance.AndroidAuthenticateElapse;
    }

    void SetLastAchievementAuthorizeElapse()
    {
        PlayerPrefsX.SetLong("LastAchievementAuthorizeElapse", TimeUtils.Now);        
    }

    void Awake()
    {
        LevelUpViewController.OnLevelUpDismiss += OnLevelUpDialogDismissed;
    }

    void OnDestroy()
    {
        LevelUpViewController.OnLevelUpDismiss -= OnLevelUpDialogDismissed;
    }

    void OnLevelUpDialogDismissed()
    {
        if (DidSocialPlatformAuthenticateElapse(UserInfo.Instance.Level))
        {
            SocialPlatformUtils.Instance.Authenticate();
            // Stamping the time after the call restarts the interval, so later dismissals inside
            // it do nothing.
            SetLastAchievementAuthorizeElapse();
        }
    }
}
}
