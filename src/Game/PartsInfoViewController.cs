using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Explains where build and upgrade parts come from.
    /// </summary>
    public class PartsInfoViewController : NoticeViewController
    {
        public PartsInfoViewController() : base("PartsInfoDialog")
        {
        }

        public static void Present(PartsInfoViewController controller, ViewPresentation type)
        {
            Push(controller, type);
        }
    }
}
