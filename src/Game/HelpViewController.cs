/*
 * Queues and shows the "HelpDialog". Present pushes ShowView to the presentation manager, and
 * ShowView builds the dialog with Android back-button hiding and this controller as its event
 * subscriber. OnViewDismiss removes ShowView from the queue and drops the subscription.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsavel.UI;

namespace Belsavel.Game
{
public class HelpViewController : IViewEventSubscriber, IViewDismissSubscriber
{
    public HelpViewController()
    {
    }

    public static void Present(HelpViewController controller, ViewPresentation type)
    {
        Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    }

    void ShowView()
    {
        ViewManagerRegistry.MainViewManager.Create<Dialog>("HelpDialog", dialog => {
            dialog.gameObject.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
            dialog.SubscribeToViewEvents(this);
            dialog.Show();
        });
    }

    public void OnViewDismiss(GameObject view)
    {
        Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
        view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }
}
}
