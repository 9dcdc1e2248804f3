/*
 * Drives the confirm-discard dialog for one item and amount. The constructor snapshots the name
 * and thumbnail, and Present queues ShowView, which creates the dialog and binds
 * StorageDiscardView. Confirming discards through the collection controller and hides the dialog
 * only on success. Dismissal removes ShowView from the presentation queue and unsubscribes.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public class StorageDiscardViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		private StorageCollectionViewController _collectionController;
		private StorageDiscardView _view;

		private string _itemName;
		private string _thumbnail;
		private int _amount;
		private int _itemId;

		public StorageDiscardViewController(StorageCollectionViewController inController, int itemId, int amount)
		{
			_collectionController = inController;
			_itemName = inController.GetItemName(itemId);
			_thumbnail = inController.GetItemThumbnail(itemId);
			_itemId = itemId;
			_amount = amount;
		}

		public string ItemName
		{
			get{ return _itemName;}
		}

		public string Thumbnail
		{
			get{ return _thumbnail;}
		}

		public int Amount
		{
			get{ return _amount;}
		}

		#region Presentation

		public static void Present(StorageDiscardViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type);
		}

		public void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("StorageConfirmDiscardDialog", delegate(Dialog dialog)
			{
				_view = dialog.GetComponent<StorageDiscardView>();
				_view.Configure(this);
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}

		public void OnViewDismiss(GameObject view)
		{
			// Removes the same ShowView delegate that Present pushed, pairing each push with one
			// removal.
			ViewPresentationManager.Instance.Remove(ShowView);
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}
		#endregion
		public void OnDiscardTapped()
		{

			// If the discard fails the dialog stays open, and it can still be closed with the
			// close button.
			if(_collectionController.DiscardItem(_itemId, _amount))
			{
				OnClosedTapped();
			}
		}
		public void OnClosedTapped()
		{
			_view.GetComponent<Dialog>().Hide();
		}
	}
}
