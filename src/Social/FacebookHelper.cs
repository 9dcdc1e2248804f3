using System;
using System.Collections;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.UI;
using Facebook;
using Soomla.Profile;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's Facebook connection through the sign-in service: login and logout, the signed-in
    /// profile, friends' pictures, and the one-time gem reward for connecting.
    /// </summary>
    public class FacebookHelper : Singleton<FacebookHelper>
    {
        public const int kLoginIncentiveFavorPoints = 10;
        private const string kLoginIncentiveKey = "FB:LOGIN_INCENTIVE";

        private Action<FBUserProfile> _onLoginSuccess;
        private Action<string> _onLoginFailure;

        void Awake()
        {
            ProfileEvents.OnLoginFinished += HandleLoginFinished;
            ProfileEvents.OnLoginFailed += HandleLoginFailed;
        }

        protected override void OnDestroy()
        {
            ProfileEvents.OnLoginFinished -= HandleLoginFinished;
            ProfileEvents.OnLoginFailed -= HandleLoginFailed;
            base.OnDestroy();
        }

        public bool IsConnected
        {
            get { return SoomlaProfile.IsLoggedIn(Provider.FACEBOOK); }
        }

        /// <summary>The signed-in account, or null.</summary>
        public FBUserProfile MyFBProfile
        {
            get
            {
                UserProfile profile = SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK);
                return profile == null ? null : new FBUserProfile((profile.FirstName + " " + profile.LastName).Trim());
            }
        }

        /// <summary>Signs in; on success the account is linked to the game server, then onSuccess runs.</summary>
        public void Login(Action<FBUserProfile> onSuccess, Action<string> onFailure)
        {
            _onLoginSuccess = onSuccess;
            _onLoginFailure = onFailure;
            SoomlaProfile.Login(Provider.FACEBOOK);
        }

        public void Logout()
        {
            SoomlaProfile.Logout(Provider.FACEBOOK);
        }

        /// <summary>True while connected and the connection reward has not been given.</summary>
        public bool ShouldAwardLoginIncentive()
        {
            return IsConnected && !UserInfo.Instance.HasUnlockedItem(kLoginIncentiveKey);
        }

        /// <summary>Gives the connection reward once.</summary>
        public void AwardLoginIncentive()
        {
            if (ShouldAwardLoginIncentive())
            {
                UserInfo.Instance.UnlockItem(kLoginIncentiveKey);
                CurrencyManager.Instance.AddCurrency(kLoginIncentiveFavorPoints, CurrencyManager.CurrencyType.FAVORPOINTS);
            }
        }

        /// <summary>Shows the picture at url in target once downloaded, or the fallback sprite.</summary>
        public IEnumerator DownloadProfileImage(string url, Image target, string fallbackSprite)
        {
            bool downloaded = IsConnected && FacebookGraph.DownloadPicture(url);
            yield return null;
            if (downloaded)
            {
                target.sprite = new Sprite { name = url };
            }
            else
            {
                target.AsyncLoadSprite(fallbackSprite);
            }
        }

        private void HandleLoginFinished(UserProfile profile, string payload)
        {
            FBLoginLinker.LinkAccount(profile.ProfileId);
            Action<FBUserProfile> onSuccess = _onLoginSuccess;
            ClearCallbacks();
            if (onSuccess != null)
            {
                onSuccess(MyFBProfile);
            }
        }

        private void HandleLoginFailed(Provider provider, string message, string payload)
        {
            Action<string> onFailure = _onLoginFailure;
            ClearCallbacks();
            if (onFailure != null)
            {
                onFailure(message);
            }
        }

        private void ClearCallbacks()
        {
            _onLoginSuccess = null;
            _onLoginFailure = null;
        }
    }
}
