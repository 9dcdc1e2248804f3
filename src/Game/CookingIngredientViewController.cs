/*
 * Owns one ingredient cell. It instantiates the prefab under the given parent, configures it from
 * the CraftPartMessage and live storage counts, and manages that ingredient's tooltip. A select
 * opens a tooltip when none is open. A select arriving while one is still open is remembered and
 * replayed once that tooltip reports dismissal, so each controller has at most one tooltip.
 */
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.CellBoard;
using Belsavel.Crafting;
using Belsavel.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game {
public class CookingIngredientViewController : IPoolableViewController
{
    private GameObject _parentObject;
    private CraftPartMessage _partMessage;
    private CookingIngredientView _view;
    private CookingIngredientToolTipViewController _tooltipController;
    /// <summary>
    /// Set when a select arrives while a tooltip is still open, asking OnStorageToolTipDismissed to
    /// reopen one.
    /// </summary>
    private bool _deselectAndSelect;
    private RectTransform _selectedElementTransform;

    public CookingIngredientViewController(GameObject inParent, CraftPartMessage inPartMessage)
    {
        _parentObject = inParent;
        _partMessage = inPartMessage;
    }

    /// <summary>
    /// Replacing the part does not update the cell; Refresh must be called for that.
    /// </summary>
    public CraftPartMessage Part
    {
        get { return _partMessage; }
        set { _partMessage = value; }
    }

    public void Present()
    {
        ShowView();
    }

    void ShowView()
    {
        // Instantiation is asynchronous. _view is set only inside this callback, so Refresh needs
        // the load to have finished.
        PrefabLoader.InstantiateOnObject(_parentObject, "CookingIngredientCell", obj =>
        {
            _view = obj.GetComponent<CookingIngredientView>();
            Refresh();
        });
    }

    #region IPoolableViewController implementation
    
    /// <summary>
    /// Owned count, needed count and thumbnail are re-read on every call.
    /// </summary>
    public void Refresh()
    {
        _view.Configure(new CookingIngredientViewConfig {
			quantityNeeded = QuantityNeeded,
			quantityOwned = QuantityOwned,
			imageName = Thumbnail,
			controller = this,
		});
    }

    /// <summary>
    /// Deselects first so the tooltip is asked to hide before the cell is destroyed.
    /// </summary>
    public void Dismiss()
    {
        OnDeselect();
        if (_view != null)
        {
            MonoBehaviour.Destroy(_view.gameObject);
            _view = null;
        }
    }

    #endregion

    /// <summary>
    /// Flow example: the first select opens a tooltip and clears the flag. A second select while
    /// that tooltip is open only sets the flag. When the tooltip's dismissal callback fires, a new
    /// tooltip opens. elementTransform is only stored, never used to position anything.
    /// </summary>
    public void OnSelect(RectTransform elementTransform)
    {
        if (_tooltipController == null) {
            _tooltipController = new CookingIngredientToolTipViewController(_partMessage.itemId, OnStorageToolTipDismissed);
            CookingIngredientToolTipViewController.Present(_tooltipController);
            _deselectAndSelect = false;
        }
        else {
            _deselectAndSelect = true;
            _selectedElementTransform = elementTransform;
        }
    }

    /// <summary>
    /// The controller reference is cleared before replaying, so the replayed OnSelect takes the
    /// create branch, which also resets the flag.
    /// </summary>
    private void OnStorageToolTipDismissed() {
        _tooltipController = null;
        if (_deselectAndSelect) {
            OnSelect(_selectedElementTransform);
        }
    }

    public void OnDeselect()
    {
        if (_tooltipController != null) {
            _tooltipController.DismissToolTip();
        }
    }

    /// <summary>
    /// Uses the same storage query as AppCraftMessage.HasIngredients, so the cell and the craft
    /// check agree.
    /// </summary>
    public int QuantityOwned
    {
        get { return BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(_partMessage.itemId); }
    }
    
    public int QuantityNeeded
    {
        get { return _partMessage.quantity; }
    }

    public string Thumbnail
    {
        get
        {
            // Looks the item up through the AppItemList indexer.
            var itemMsg = AppItemList.Instance[_partMessage.itemId];
            return itemMsg.CellBoardItem.thumbnail;
        }
    }
}
}
