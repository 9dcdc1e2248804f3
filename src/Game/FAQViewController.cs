/*
 * Shows the FAQ dialog through the view presentation queue. Present pushes ShowView, which creates
 * the "HelpFAQDialog", adds Android back-button hiding, subscribes this controller and shows the
 * dialog. On dismissal the controller takes ShowView back off the queue and unsubscribes from the
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsavel.UI;

namespace Belsavel.Game
{
public class FAQViewController : IViewEventSubscriber, IViewDismissSubscriber
{
    public FAQViewController()
    {
    }

    public static void Present(FAQViewController controller, ViewPresentation type)
    {
        Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    }

    void ShowView()
    {
        ViewManagerRegistry.MainViewManager.Create<Dialog>("HelpFAQDialog", (dialog) =>
        {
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
