/*
 * Manages the life of one required-item cell. Present loads the prefab under the parent and
 * configures the view once it arrives. Refresh reconfigures the view from the current item.
 * Dismiss destroys the view. The owner can swap the item through OrderRequiredItem and then call
 * Refresh to redraw the same cell.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// One pooled cell of an order's required items. A tap hands the item to the selection
    /// callback when there is one (the order board shows where the item comes from).
    /// </summary>
    public class OrderBoardRequiredItemViewController : IPoolableViewController
    {
        private const string kPrefabName = "OrderBoardRequiredItemCell";

        private GameObject _parent;
        private AppOrderRequiredItem _item;
        private Action<AppOrderRequiredItem> _onSelected;
        private OrderBoardRequiredItemView _view;

        public OrderBoardRequiredItemViewController(GameObject parent, AppOrderRequiredItem item, Action<AppOrderRequiredItem> onSelected)
        {
            _parent = parent;
            _item = item;
            _onSelected = onSelected;
        }

        public AppOrderRequiredItem OrderRequiredItem
        {
            get { return _item; }
            set { _item = value; }
        }

        public bool IsSelectable
        {
            // Whether the item can be selected follows from the callback alone. A cell built
            // without a callback gets a disabled button.
            get { return _onSelected != null; }
        }

        public void Present()
        {
            // The view is only known inside the load callback, so the first Refresh happens there
            // and not in Present itself.
            PrefabLoader.InstantiateOnObject(_parent, kPrefabName, obj =>
            {
                _view = obj.GetComponent<OrderBoardRequiredItemView>();
                Refresh();
            });
        }

        public void Refresh()
        {
            // Before the prefab arrives, or after Dismiss, Refresh does nothing. An item set in
            // that gap is drawn when Present's callback runs Refresh.
            if (_view != null)
            {
                _view.Configure(this);
            }
        }

        public void Dismiss()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
                // Clearing the view makes any later Refresh or Dismiss do nothing.
                _view = null;
            }
        }

        public void OnSelected()
        {
            // With no callback a tap is ignored. The view also keeps the button disabled in that
            // case.
            if (_onSelected != null)
            {
                _onSelected(_item);
            }
        }
    }
}
