/*
 * Controls the required-item info slider opened from the order board. Present queues ShowView,
 * which creates and configures the popup and subscribes for dismissal; OnViewDismiss dequeues and
 * unsubscribes. DismissSlider hides the popup if it was created. CookRecipe highlights the
 * appliance for the item and closes the whole order board through the parent controller.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class OrderBoardItemInfoViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		#region CONSTANTS
		/// <summary>
		/// Duration handed to the centre-and-highlight action for the item being cooked.
		/// </summary>
		private const float kCookRecipeFloatingArrowDuration = 3f;
		#endregion CONSTANTS
		
		#region MEMBER FIELDS
		private OrderBoardViewController _parentViewController;
		
		private OrderBoardItemInfoView _infoView;
		
		private AppOrderRequiredItem _requiredItem;
		#endregion MEMBER FIELDS
		
		#region CONSTRUCTORS
		public OrderBoardItemInfoViewController(AppOrderRequiredItem requiredItem, OrderBoardViewController parentViewController)
		{
			_parentViewController = parentViewController;
			_requiredItem = requiredItem;
		}
		#endregion CONSTRUCTORS
		
		#region STATIC METHODS
		public static void Present(OrderBoardItemInfoViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type);
		}
		#endregion STATIC METHODS
		
		#region PRIVATE METHODS
		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Popup>("OrderBoardItemInfoSlider", (popup) => {
				_infoView = popup.GetComponent<OrderBoardItemInfoView>();
				_infoView.Configure(new OrderBoardItemInfoViewConfig { 
					controller = this,
					recipeSourceImageUrl = _requiredItem.SourceItemThumbnail,
					recipeSourceLabel = _requiredItem.SourceItemName
				});
				
	    		popup.SubscribeToViewEvents(this);
				popup.Show();
			});
		}
		#endregion PRIVATE METHODS
		
		#region IViewDismissSubscriber Interface
		public void OnViewDismiss(GameObject view)
		{
			ViewPresentationManager.Instance.Remove(ShowView);
			view.GetComponent<Popup>().UnsubscribeToViewEvents(this);
		}
		#endregion
		
		#region PUBLIC METHODS
		public void DismissSlider()
		{
			// Null until ShowView's creation callback runs, so a dismiss requested before the
			// popup exists does nothing.
			if(_infoView != null) {
				_infoView.GetComponent<Popup>().Hide();
			}
		}
		
		public void CookRecipe()
		{
			GameActionCenterAndHighlightAssociatedAppliance action = new GameActionCenterAndHighlightAssociatedAppliance(_requiredItem.ItemId, kCookRecipeFloatingArrowDuration);
			action.Execute();
			// Dismissing the parent board also hides this slider through the board's
			// OnViewDismiss.
			_parentViewController.Dismiss();		
		}
		#endregion PUBLIC METHODS
	}
}
