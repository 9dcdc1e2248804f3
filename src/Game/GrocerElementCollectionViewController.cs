/*
 * Serves a grocer's item list from the owner controller's model: the count is the number of grocer
 * items, each element is configured from the item at its index, and taps go back to the owner with
 * that index. ReloadData registers this object with the view before the view reloads.
 */
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Feeds a grocer's ingredients to its collection view and hands taps to the grocer's
    /// controller.
    /// </summary>
    public class GrocerElementCollectionViewController : FixedCellCollectionViewController
    {
        private CollectionView _collectionView;
        private GrocerElementViewController _owner;

        public GrocerElementCollectionViewController(CollectionView collectionView, GrocerElementViewController owner)
            : base("GrocerItemCell", new Size(110, 130))
        {
            _collectionView = collectionView;
            _owner = owner;
        }

        public void ReloadData()
        {
            // Both hooks are set before ReloadData, so the reload asks this object for the count
            // and for the setup of each cell.
            _collectionView.ElementCallbackSubscriber = this;
            _collectionView.DataProvider = this;
            _collectionView.ReloadData();
        }

        public void OnItemTapped(int index)
        {
            _owner.OnItemTapped(index);
        }

        /// <summary>
        /// The item bought last jiggles once; the mark is cleared when it is shown.
        /// </summary>
        public override void OnSetupElement(ICollectionViewElement element)
        {
            GrocerElementInventoryModel model = _owner.Model;
            GrocerItem item = model.GrocerItems[element.Index];
            // After the index is set to -1 it matches no element, so a later setup of the same
            // slot, after a scroll or a reload, configures it without the jiggle.
            bool shouldJiggle = element.Index == model.JiggleItemIndex;
            if (shouldJiggle)
            {
                model.JiggleItemIndex = -1;
            }

            ((GrocerElementItemView)element).Configure(new GrocerElementCollectionItemViewData
            {
                controller = this,
                itemId = item.ItemId,
                quantityOwned = model.GetIngredientQuantityOwned(item),
                maxStock = model.MaxStock,
                showShelf = item.InventoryUsed < model.MaxStock,
                alreadyUnlocked = model.IsGrocerItemAlreadyUnlocked(item),
                isUnlocked = item.IsUnlocked,
                isEnabled = item.IsSelectionEnabled,
                shouldJiggle = shouldJiggle
            });
        }

        public override void OnCleanupElement(ICollectionViewElement element)
        {
            ((GrocerElementItemView)element).Cleanup();
        }

        public override int GetElementsCount()
        {
            // The count is read from the owner's model on each call, so a ReloadData after the
            // model changes picks up the new list.
            return _owner.Model.GrocerItems.Count;
        }
    }
}
