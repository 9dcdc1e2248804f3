/*
 * Controls the timed order set popup. Present queues ShowView with the ViewPresentationManager.
 * ShowView reuses or creates the TimedOrderPopup view, pushes the XP/currency HUD state, and
 * configures the TimedOrderSetView with this controller as its data source. It subscribes to the
 * view's events before showing it. On dismissal, OnViewDismiss reverses the HUD push, the queued
 * presentation, the back-button component and the event subscription. Buy-all and send-order
 * presses go to the listeners set by the owner.
 */
using System;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
	public class TimedOrderSetViewController : ITimedOrderSetDataSource, IViewEventSubscriber, IViewDismissSubscriber
	{
		private TimedOrderSetView _view = null;
		private ReusableView _reusableView;
		private TimedOrderSetItemCollectionViewController _itemCollectionViewController = null;

		/// <summary>
		/// Listener setters replace null with a no-op, so these fields can always be invoked.
		/// </summary>
		private Action _listenerOnSendOrder = () => {};
		private Action _listenerOnBuyAll = () => {};
		private Action _listenerOnUpgrade = () => {};

		public TimedOrderSetViewController()
		{
		}

		public Action ListenerOnSendOrder
		{
			set { _listenerOnSendOrder = value ?? (() => {}); }
		}

		public Action ListenerOnBuyAll
		{
			set { _listenerOnBuyAll = value ?? (() => {}); }
		}

		public Action ListenerOnUpgrade
		{
			set { _listenerOnUpgrade = value ?? (() => {}); }
		}

		#region Static Interface

		public static void Present(TimedOrderSetViewController controller, ViewPresentation type)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}

		#endregion

		public void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("TimedOrderPopup", (popup) =>
			{
				_reusableView = popup;

				Singleton<HUDStack>.Instance.Push(HUDStack.State.XPCurrency);

				_view = popup.GetComponent<TimedOrderSetView>();
				_view.Configure(this);

				// GetOrAdd keeps a reused popup from gaining a second back-button behaviour;
				// OnViewDismiss removes the behaviour again.
				popup.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

				popup.SubscribeToViewEvents(this);
				popup.Show();
			});
		}

		private void Dismiss()
		{
			// The reference is null before the popup is shown and after OnViewDismiss, so a close
			// press at those times does nothing.
			if (_reusableView != null)
			{
				_reusableView.Hide();
			}
		}
		
		public void OnViewDismiss(GameObject view)
		{
			Singleton<HUDStack>.Instance.Remove(HUDStack.State.XPCurrency);
			Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
			view.RemoveComponent<AndroidBackDefaultHideBehavior>();

			_reusableView.UnsubscribeToViewEvents(this);
			// Clearing the reference makes a later Dismiss skip Hide until ShowView runs again.
			_reusableView = null;
		}

		public void PresentItemCollectionView(TimedOrderSetItemCollectionView collectionView)
		{
			_itemCollectionViewController = new TimedOrderSetItemCollectionViewController(collectionView);
			TimedOrderSetItemCollectionViewController.Present(_itemCollectionViewController);
		}

		public void ClosePressed()
		{
			Dismiss();
		}

		public void ShowPrizes()
		{
		}

		public void BuyAll()
		{
			_listenerOnBuyAll();
		}

		public void SendOrders()
		{
			_listenerOnSendOrder();
		}

		public void Upgrade()
		{
		}
	}
}
