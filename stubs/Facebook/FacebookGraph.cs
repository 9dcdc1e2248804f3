// Stand-in for Facebook's Graph API picture download: records the pictures asked for; a picture
// exists only when a test put its address in Pictures. Not the service.
using System.Collections.Generic;

namespace Facebook
{
    public static class FacebookGraph
    {
        public static readonly HashSet<string> Pictures = new HashSet<string>();

        public static readonly List<string> Requested = new List<string>();

        public static bool DownloadPicture(string url)
        {
            Requested.Add(url);
            return Pictures.Contains(url);
        }
    }
}
