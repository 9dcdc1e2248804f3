/*
 * Queues a message dialog offering the Facebook connection gems. Its Collect button calls
 * AwardLoginIncentive, and dismissing it takes the entry off the presentation queue.
 */
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Social
{
    /// <summary>Offers the Facebook connection reward in a message dialog; Collect gives it.</summary>
    public class FBLoginRewardViewController
    {
        public static void Present(FBLoginRewardViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            // The body string receives the gem count, kLoginIncentiveFavorPoints.
            var message = new MessageViewController(AppStrings.Instance.StringForKey("FB:LOGIN_REWARD:TITLE"),
                    AppStrings.Instance.StringForKey("FB:LOGIN_REWARD:BODY", FacebookHelper.kLoginIncentiveFavorPoints),
                    "MessageDialog", AppStrings.Instance.StringForKey("FB:LOGIN_REWARD:COLLECT"), null,
                    FacebookHelper.Instance.AwardLoginIncentive, null);
            message.SetPostDismissCallback(() => ViewPresentationManager.Instance.Remove(ShowView));
            // ShowView already runs from the queue, so the dialog inside it is shown immediately
            // instead of being queued again.
            MessageViewController.Present(message, ViewPresentation.Immediate);
        }
    }
}
