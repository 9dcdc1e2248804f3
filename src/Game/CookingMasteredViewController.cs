/*
 * Shows the recipe-mastered dialog for one item through the shared presentation queue. Present
 * pushes ShowView. ShowView creates the dialog, configures its view with mastery data for the item
 * id and subscribes this controller to the dialog's events. On dismiss, the controller takes
 * ShowView off the queue and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {	
	public class CookingMasteredViewController : IViewEventSubscriber, IViewDismissSubscriber {
		private CookingMasteredView _masteredView;
		private	CraftMasteryViewData _craftDataSource;
		
		public CookingMasteredViewController(int itemId) {
			_craftDataSource = new CraftMasteryViewData (itemId);
		}
		
		public static void Present(CookingMasteredViewController controller, ViewPresentation type) {
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type, 0f);
		}
		
		void ShowView() {
			ViewManagerRegistry.MainViewManager.Create<Dialog>("CookingRecipeMasteredDialog", (dialog) => {
				_masteredView = dialog.GetComponent<CookingMasteredView>();
				_masteredView.Configure(_craftDataSource);
				
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		
		public void OnViewDismiss(GameObject view) {
			// Removes the same instance method that Present pushed, matched as a delegate on this
			// controller.
			Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);			 
		}
		
	}
}
