using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Tells the player that social play is not available on this platform yet.
    /// </summary>
    public class SocialComingSoonViewController : NoticeViewController
    {
        public SocialComingSoonViewController() : base("SocialComingSoonDialog")
        {
        }

        public static void Present(SocialComingSoonViewController controller, ViewPresentation type)
        {
            Push(controller, type);
        }
    }
}
