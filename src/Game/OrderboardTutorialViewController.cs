/*
 * Shows the order board help dialog with no configuration. Present queues ShowView with the
 * presentation manager. ShowView creates the dialog, adds hiding on the Android back button and
 * subscribes for dismissal. OnViewDismiss dequeues ShowView and unsubscribes.
 */
using System.Collections.Generic;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
	public class OrderboardTutorialViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		#region STATIC METHODS
		public static void Present(OrderboardTutorialViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type);
		}
		#endregion STATIC METHODS
		
		#region PRIVATE METHODS
		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("OrderBoardTutorialDialog", (dialog) => {
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
	    		dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		#endregion PRIVATE METHODS

		#region IViewDismissSubscriber Interface
		public void OnViewDismiss(GameObject view)
		{
			ViewPresentationManager.Instance.Remove(ShowView);
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}
		#endregion
	}
}
