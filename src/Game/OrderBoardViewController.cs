/*
 * Controls the order board dialog. Present queues ShowView, which creates the dialog with the
 * currency HUD, configures the view and subscribes for dismissal. While the board is open, it
 * builds the collection controller on each show and relays animation state to the view. It keeps
 * at most one item info slider by hiding the previous one before opening another. On dismissal it
 * pops the HUD state, dequeues, hides any open slider and unsubscribes.
 */
using System.Collections.Generic;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
	public class OrderBoardViewController : IViewEventSubscriber, IViewDismissSubscriber
	{		
		#region MEMBERS
		private OrderBoardView _orderBoardView;
		/// <summary>
		/// The most recently opened slider; replaced in ShowItemInfoSlider and cleared on
		/// dismissal.
		/// </summary>
		private OrderBoardItemInfoViewController _itemInfoViewController;
		#endregion MEMBERS
		
		#region STATIC METHODS
		public static void Present(OrderBoardViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type);
		}
		#endregion STATIC METHODS
		
		#region PRIVATE METHODS
		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("OrderBoardDialog", (dialog) => {
				HUDStack.Instance.Push(HUDStack.State.Currency);
				
				_orderBoardView = dialog.GetComponent<OrderBoardView>();
				_orderBoardView.Configure(this);
				
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
	    		dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		#endregion PRIVATE METHODS

		#region IViewDismissSubscriber Interface
		public void OnViewDismiss(GameObject view)
		{
			HUDStack.Instance.Remove(HUDStack.State.Currency);
			ViewPresentationManager.Instance.Remove(ShowView);
			
			if(_itemInfoViewController!=null) {
				_itemInfoViewController.DismissSlider();
				_itemInfoViewController = null;
			}
			
			_orderBoardView.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}
		#endregion
		
		#region PUBLIC METHODS
		public void Dismiss()
		{
			// _orderBoardView stays null until the dialog's creation callback runs, so an early
			// Dismiss is ignored.
			if(_orderBoardView != null) {
				_orderBoardView.GetComponent<Dialog>().Hide();
			}
		}
		
		public void PresentCollectionViewController(OrderBoardCollectionView collectionView)
		{
			// A new collection controller is built every time the dialog begins showing.
			OrderBoardCollectionViewController collectionViewController = new OrderBoardCollectionViewController(collectionView, this);
			OrderBoardCollectionViewController.Present(collectionViewController);
		}
		
		public void OnElementAnimationStateChanged(bool isAnimating)
		{
			_orderBoardView.OnElementAnimationStateChanged(isAnimating);
		}
		
		public void ShowItemInfoSlider(AppOrderRequiredItem requiredItem)
		{
			 if(_itemInfoViewController!=null) {
			 	_itemInfoViewController.DismissSlider();
			 }
			
			_itemInfoViewController = new OrderBoardItemInfoViewController(requiredItem, this);
			OrderBoardItemInfoViewController.Present(_itemInfoViewController, ViewPresentation.Immediate);			
		}
		
		public void ShowOrderboardInfo()
		{
			OrderboardTutorialViewController.Present(new OrderboardTutorialViewController(),ViewPresentation.Immediate);
		}
		#endregion PUBLIC METHODS
	}
}
