/*
 * Supplies data and element callbacks for the timed order item grid. Present hands this controller
 * to the view's Configure, which reloads the collection. Each element the collection sets up
 * receives a TimedOrderSetItemViewData whose button callbacks route through PerformAction and
 * BuyItem to the listeners set by the owner.
 */
using System;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class TimedOrderSetItemCollectionViewController :	ICollectionElementDataProvider<int>, 
																ICollectionElementCallbackSubscriber, 
																ICollectionViewDataProvider
	{
		private TimedOrderSetItemCollectionView _view = null;
		/// <summary>
		/// Listeners start as no-op delegates, and the setters turn null back into a no-op, so
		/// invoking them needs no null check.
		/// </summary>
		private Action<int> _listenerOnItemPerformAction = (a) => {};
		private Action<int> _listenerOnItemBuy = (a) => {};

		public TimedOrderSetItemCollectionViewController(TimedOrderSetItemCollectionView view)
		{
			_view = view;
		}

		public Action<int> ListenerOnItemPerformAction
		{
			set { _listenerOnItemPerformAction = value ?? ((a) => {}); }
		}

		public Action<int> ListenerOnItemBuy
		{
			set { _listenerOnItemBuy = value ?? ((a) => {}); }
		}

		public static void Present(TimedOrderSetItemCollectionViewController controller)
		{
			controller.ShowView();
		}

		private void ShowView()
		{
			_view.Configure(this);
		}

		#region ICollectionElementCallbackSubscriber

		public void OnSetupElement(ICollectionViewElement element)
		{
			// Elements are cast to TimedOrderSetItemView; the data carries only the two callbacks,
			// so its flags and labels keep their defaults.
			var view = element as TimedOrderSetItemView;
			var data = new TimedOrderSetItemViewData();
			data.PerformAction = PerformAction;
			data.BuyItem = BuyItem;
			view.Configure(data);
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
		}

		#endregion ICollectionElementCallbackSubscriber
		
		#region  ICollectionElementDataProvider

		public int GetElementsCount()
		{
			return 0;
		}

		public string GetElementName(int index)
		{
			return string.Empty;
		}

		public string GetStandinName(int index)
		{
			return "----------";
		}

		public Size GetElementSize(int index)
		{
			// Size and minimum size are both the layout's fixed cellSize, and flexible width and
			// height are 0, so elements neither grow nor shrink.
			return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
		}

		public Size GetElementMinSize(int index)
		{
			return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
		}

		public int GetElementFlexibleWidth(int index)
		{
			return 0;
		}

		public int GetElementFlexibleHeight(int index)
		{
			return 0;
		}

		public int GetElementData(int index)
		{
			return 0;
		}

		#endregion

		#region Frankenstein

		private void PerformAction(int index)
		{
			_listenerOnItemPerformAction(index);
		}

		private void BuyItem(int index)
		{
			_listenerOnItemBuy(index);
		}

		#endregion Frankenstein
	}
}
