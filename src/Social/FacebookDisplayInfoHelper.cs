namespace Belsavel.Social
{
    /// <summary>How a Facebook friend is shown: picture address and name.</summary>
    public static class FacebookDisplayInfoHelper
    {
        private const string kProfileImageFormat = "https://graph.facebook.com/{0}/picture?type=square";
        private const string kDefaultFriendName = "Friend";

        /// <summary>The friend's picture address; empty without an id.</summary>
        public static string GetProfileImageLink(string fbuid)
        {
            return string.IsNullOrEmpty(fbuid) ? string.Empty : string.Format(kProfileImageFormat, fbuid);
        }

        public static string GetFriendNameOrDefault(string name)
        {
            return string.IsNullOrEmpty(name) ? kDefaultFriendName : name;
        }
    }
}
