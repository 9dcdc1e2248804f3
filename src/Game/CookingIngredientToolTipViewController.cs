/*
 * Shows a popup with the name and thumbnail of an ingredient's source item, resolved once in the
 * constructor. The ingredient id is first mapped through the default storage cell's GetMoreItemId,
 * and the resulting item supplies the text and image. The controller subscribes to the popup's
 * events. On dismissal it unsubscribes and invokes the callback passed in, which is how its owner
 * learns the tooltip is gone.
 */
using UnityEngine;
using System;
using Belsavel.UI;
using Belsavel.CellBoard;
using Belsavel.Game;
using UnityEngine.UI;

namespace Belsavel.Game {
public class CookingIngredientToolTipViewController : IViewEventSubscriber, IViewDismissSubscriber {

	private ItemToolTipView _view;

    int _itemId;
    Action _onDismissAction;

    string _itemThumbnail;
    string _itemName;

    public CookingIngredientToolTipViewController(int itemId, Action onDismissAction) {
        _itemId = itemId;
        _onDismissAction = onDismissAction;
        // Fills name and thumbnail before any Present. If there is no default storage cell, both
        // stay null.
        FindItemSourceInfo();
    }

    public string ItemThumbnail { 
        get {
            return _itemThumbnail;
        }
    }

    public string ItemName { 
        get {
            return _itemName;
        }
    }

    /// <summary>
    /// The displayed item is whatever GetMoreItemId returns for the ingredient, which may be a
    /// different id from the ingredient itself.
    /// </summary>
    void FindItemSourceInfo() {
        StorageCellBehaviour storage = BoardStorageManager.Instance.GetDefaultStorageCell();
        if (storage == null) {
            return;
        }
        int groceryItemId = storage.GetMoreItemId(_itemId);
        
        AppItemMessage itemMsg = AppItemList.Instance.LoadById(groceryItemId);
        
        _itemName = itemMsg.BaseItem.name;
        _itemThumbnail = itemMsg.CellBoardItem.thumbnail;
    }

    public static void Present(CookingIngredientToolTipViewController controller)
    {
        controller.ShowView();
    }

    void ShowView()
    {
        // The popup is created asynchronously, so _view stays null until this callback runs. A
        // DismissToolTip before then does nothing.
        ViewManagerExtensions.Create<Popup>(ViewManagerRegistry.MainViewManager, "StorageItemInfoView", (Popup popup)=>{
            _view = popup.GetComponent<ItemToolTipView>();
            _view.Configure(new ItemToolTipViewConfig {
                itemName = _itemName,
                itemThumbnail = _itemThumbnail
            });

            popup.SubscribeToViewEvents(this);
            popup.Show();
        });
    }

    #region IViewDismissSubscriber implementation

    /// <summary>
    /// Unsubscribes before running the owner's callback. The callback passed to the constructor
    /// must be non-null.
    /// </summary>
    public void OnViewDismiss(GameObject view)
    {
        view.GetComponent<Popup>().UnsubscribeToViewEvents(this);
        _onDismissAction();
    }

    #endregion

    /// <summary>
    /// _view is never cleared, so later calls act on the same popup again.
    /// </summary>
    public void DismissToolTip()
    {
        if (_view != null) {
            _view.GetComponent<Popup>().Hide();
        }
    }
}
}
