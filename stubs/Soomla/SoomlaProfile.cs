// Stand-in for Soomla Profile, the social sign-in service (Facebook): reachable, but nobody signs in
// unless a test set AvailableAccount; records what it is asked. Not the service.
using System.Collections.Generic;

namespace Soomla.Profile
{
    public static class SoomlaProfile
    {
        /// <summary>The account a login signs in (null: the player does not sign in).</summary>
        public static UserProfile AvailableAccount;

        /// <summary>The account's friends, as the service would list them.</summary>
        public static readonly List<UserProfile> Contacts = new List<UserProfile>();

        /// <summary>What the game asked, in order ("Login facebook", "Invite facebook id1,id2", …).</summary>
        public static readonly List<string> Asked = new List<string>();

        private static UserProfile s_loggedIn;

        public static void Login(Provider provider, string payload = "")
        {
            Asked.Add("Login " + provider);
            if (AvailableAccount == null)
            {
                ProfileEvents.OnLoginFailed(provider, "No account signed in", payload);
                return;
            }
            s_loggedIn = AvailableAccount;
            ProfileEvents.OnLoginFinished(s_loggedIn, payload);
        }

        public static void Logout(Provider provider)
        {
            Asked.Add("Logout " + provider);
            s_loggedIn = null;
            ProfileEvents.OnLogoutFinished(provider);
        }

        public static bool IsLoggedIn(Provider provider)
        {
            return s_loggedIn != null;
        }

        public static UserProfile GetStoredUserProfile(Provider provider)
        {
            return s_loggedIn;
        }

        /// <summary>The signed-in account's friends; none when nobody is signed in.</summary>
        public static List<UserProfile> GetContacts(Provider provider)
        {
            Asked.Add("GetContacts " + provider);
            return s_loggedIn != null ? new List<UserProfile>(Contacts) : new List<UserProfile>();
        }

        public static bool Invite(Provider provider, string inviteMessage, string dialogTitle, IEnumerable<string> profileIds)
        {
            Asked.Add("Invite " + provider + " " + string.Join(",", profileIds));
            return s_loggedIn != null;
        }

        public static void Reset()
        {
            AvailableAccount = null;
            s_loggedIn = null;
            Contacts.Clear();
            Asked.Clear();
        }
    }
}
