/*
 * Runs the dialog that confirms deleting an order board slot. Present queues ShowView. ShowView
 * creates the dialog, pushes the hidden HUD state and configures the view, and OnViewDismiss
 * reverses those steps and drops the delete callback. The controller is also the pool delegate
 * that builds one required-item view per requirement of the slot.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Game.OrderBoard;
using System;

namespace Belsavel.Game
{
	public class OrderBoardDeleteConfirmViewController : IViewControllerPoolDelegate<OrderBoardRequiredItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
	{
		#region MEMBER FIELDS
		private OrderBoardDeleteConfirmView _confirmView;
		
		/// <summary>
		/// Replaced by the constructor argument and set to null on dismissal, so DeleteOrder is
		/// only meaningful while the dialog is up.
		/// </summary>
		private Action _deleteConfirmDelegate = () => {};
		
		private RectTransform _recipeContainer;
		private ViewControllerPool<OrderBoardRequiredItemViewController> _recipeViewControllers;
		
		private int _index;
		#endregion MEMBER FIELDS
		
		#region Constructor
		public OrderBoardDeleteConfirmViewController(Action deleteConfirmDelegate, AppOrderSlot orderSlot)
		{
			_deleteConfirmDelegate = deleteConfirmDelegate;
			_recipeViewControllers = new ViewControllerPool<OrderBoardRequiredItemViewController>(this);
			this.OrderSlot = orderSlot;
		}
		#endregion Constructor
		
		#region PUBLIC PROPERTIES
		/// <summary>
		/// Only the slot id is stored. The getter reads the slot from OrderBoardManager on every
		/// access, so the pool sees the slot's current requirements rather than a snapshot taken at
		/// construction.
		/// </summary>
		public AppOrderSlot OrderSlot
		{
			get { return OrderBoardManager.Instance.GetOrderSlotForIndex(_index); }
			set { _index = value.Id; }
		}
		#endregion PUBLIC PROPERTIES
		
		#region STATIC METHODS
		public static void Present(OrderBoardDeleteConfirmViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type);
		}
		#endregion STATIC METHODS
		
		#region PRIVATE METHODS
		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("OrderBoardDeleteConfirmDialog", (dialog) => {
				HUDStack.Instance.Push(HUDStack.State.Hidden);
				
				_confirmView = dialog.GetComponent<OrderBoardDeleteConfirmView>();
				_confirmView.Configure(new OrderBoardDeleteConfirmConfig { controller = this });
				
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
	    		dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		#endregion PRIVATE METHODS
		
		#region IViewDismissSubscriber Interface
		public void OnViewDismiss(GameObject view)
		{
			HUDStack.Instance.Remove(HUDStack.State.Hidden);
			// Removing by ShowView matches the delegate pushed in Present, because delegates for
			// the same method and target compare equal.
			ViewPresentationManager.Instance.Remove(ShowView);
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
			
			_deleteConfirmDelegate = null;
		}
		#endregion
		
		#region IViewControllerPoolDelegate methods
		public OrderBoardRequiredItemViewController MakePoolableViewController(int index)
		{
			// Uses the container last passed to RefreshRecipeViewControllers, which sets it before
			// refreshing the pool.
			return new OrderBoardRequiredItemViewController(_recipeContainer.gameObject, OrderSlot.ItemRequirements[index], null);
		}
		
		public void RefreshPoolableViewController(OrderBoardRequiredItemViewController viewController, int index)
		{
			viewController.OrderRequiredItem = OrderSlot.ItemRequirements[index];
			viewController.Refresh();
		}
		
		public int PoolCount
		{
			get { return OrderSlot.ItemRequirements.Count; }
		}
		#endregion	
		
		#region PUBLIC PROPERTIES
		public string DeleteConfirmationText
		{
			// The cooldown is cast to int, dropping any fraction, before it is formatted into the
			// confirmation template.
			get { return String.Format(AppSharedStrings.OrderboardDeleteConfirmationMessage, TimeUtils.FormatLongTimeString((int)AppConstants.Instance.OrderBoardDiscardSlotCooldown) ); }
		}
		#endregion PUBLIC PROPERTIES
		
		#region PUBLIC METHODS
		public void RefreshRecipeViewControllers(RectTransform recipeContainer)
		{
			_recipeContainer = recipeContainer;
			_recipeViewControllers.Refresh();
		}
		
		public void DeleteOrder()
		{
			_deleteConfirmDelegate();
		}
		#endregion PUBLIC METHODS
	}
}
