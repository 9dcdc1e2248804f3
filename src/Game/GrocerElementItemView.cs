/*
 * Displays one grocer item cell from the data that the collection controller builds. Configure
 * sets the labels and overlays, and the button reports the cell's Index back to the controller
 * named in that data. Cleanup drops the data when the collection view releases the cell.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One ingredient of a grocer: what it costs (to unlock, or to buy once unlocked), how many are
    /// stored, whether the shelf still has stock, and its lock.
    /// </summary>
    public class GrocerElementItemView : MonoBehaviour, IConfigurable<GrocerElementCollectionItemViewData>, ICollectionViewElement
    {
        [SerializeField] private Image _thumbnail;
        [SerializeField] private FontController _ownedLabel;
        [SerializeField] private FontController _priceLabel;
        [SerializeField] private GameObject _shelf;
        [SerializeField] private FontController _stockLabel;
        [SerializeField] private GameObject _lockedOverlay;
        [SerializeField] private GameObject _unlockBadge;
        [SerializeField] private Button _button;
        [SerializeField] private TweenController _jiggleTween;

        private GrocerElementCollectionItemViewData _data;

        public int Index { get; set; }

        private void Awake()
        {
            // The tap uses the data and the Index as they are when it happens, so a recycled cell
            // reports whatever it was last configured with.
            _button.onClick.AddListener(() => _data.controller.OnItemTapped(Index));
        }

        public void Configure(GrocerElementCollectionItemViewData data)
        {
            _data = data;
            AppItemMessage item = AppItemList.Instance.LoadById(data.itemId);

            _thumbnail.AsyncLoadSprite(item.CellBoardItem.thumbnail);
            _ownedLabel.text = AppStrings.Instance.StringForKey("SHOP:ITEM_QUANTITY_STORED", data.quantityOwned);
            // Before the item has been unlocked, the label shows its unlock cost; after that, it
            // shows its selling price.
            _priceLabel.text = (data.alreadyUnlocked ? item.CellBoardItem.sellingPrice : item.UnlockCost).ToString();
            _shelf.SetActive(data.showShelf);
            _stockLabel.text = data.maxStock.ToString();
            _lockedOverlay.SetActive(!data.isUnlocked);
            // The badge shows for an item that is unlocked but not yet marked alreadyUnlocked,
            // while the overlay shows for a locked item.
            _unlockBadge.SetActive(data.isUnlocked && !data.alreadyUnlocked);
            _button.interactable = data.isEnabled && data.isUnlocked;

            if (data.shouldJiggle)
            {
                _jiggleTween.PlayOneShot(_jiggleTween.ResetController);
            }
        }

        public void Cleanup()
        {
            _data = null;
        }
    }
}
