// Stand-in for Soomla Profile's ProfileEvents: what the sign-in service reports.
using System;

namespace Soomla.Profile
{
    public static class ProfileEvents
    {
        public static Action<UserProfile, string> OnLoginFinished = delegate { };
        public static Action<Provider, string, string> OnLoginFailed = delegate { };
        public static Action<Provider> OnLogoutFinished = delegate { };
    }
}
