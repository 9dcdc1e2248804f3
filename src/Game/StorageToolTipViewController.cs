/*
 * Shows the info popup for one stored item, with its name and thumbnail read through the
 * collection controller when the popup is built. DismissToolTip hides the popup. OnViewDismiss
 * then unsubscribes and runs the callback, which StorageCollectionViewController uses to clear its
 * tooltip and replay a queued selection.
 */
using System;

using UnityEngine;

using Belsavel.UI;

namespace Belsavel.Game
{
	public class StorageToolTipViewController : IViewEventSubscriber, IViewDismissSubscriber
	{		
		private ItemToolTipView _view;

		private int _itemId;
		private StorageCollectionViewController _collectionController;
		private Action _onDismissAction;

		public StorageToolTipViewController(int itemId, RectTransform followTarget, StorageCollectionViewController inController, Action onDismissAction)
		{
			_itemId = itemId;
			_collectionController = inController;
			_onDismissAction = onDismissAction;
		}

		public string ItemThumbnail
		{
			get { return _collectionController.GetMoreItemThumbnail(_itemId); }
		}

		public string ItemName
		{
			get { return _collectionController.GetMoreItemName(_itemId); }
		}


		#region Presentation

		public static void Present(StorageToolTipViewController controller)
		{
			controller.ShowView();
		}

		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Popup>("StorageItemInfoView", delegate (Popup popup)
			{
				_view = popup.GetComponent<ItemToolTipView>();
				_view.Configure(new ItemToolTipViewConfig
				{
					itemName = ItemName,
					itemThumbnail = ItemThumbnail,
				});
				
				popup.SubscribeToViewEvents(this);
				popup.Show();
			});
		}

		public void OnViewDismiss(GameObject view)
		{
			view.GetComponent<Popup>().UnsubscribeToViewEvents(this);

			_onDismissAction();
		}
		#endregion

		#region Interface

		public void DismissToolTip()
		{
			// _view is set only once the popup has been created, so a dismiss requested before
			// then does nothing.
			if (_view != null)
			{
				_view.GetComponent<Popup>().Hide();
			}
		}

		#endregion
	}
}
