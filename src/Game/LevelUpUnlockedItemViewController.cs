/*
 * Fills the level-up dialog's unlocked-item row from one item, or hides the row when the item is
 * null. The buy button is offered only when the owning dialog says the item can be bought in the
 * shop, and a press is handed back to that owner.
 */
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The unlocked-item row of the level-up dialog; with no item its section is hidden.
    /// </summary>
    public class LevelUpUnlockedItemViewController
    {
        private LevelUpViewController _owner;
        private LevelUpUnlockedItemView _view;
        private GameObject _parent;
        private AppItemMessage _item;

        public LevelUpUnlockedItemViewController(LevelUpViewController owner, LevelUpUnlockedItemView view, GameObject parent, AppItemMessage item)
        {
            _owner = owner;
            _view = view;
            _parent = parent;
            _item = item;
        }

        public void Present()
        {
            // The name, thumbnail and buy flag are set only for a real item. A hidden row keeps
            // the config's defaults.
            var config = new LevelUpUnlockedItemViewConfig { controller = this, isHidden = _item == null };
            if (_item != null)
            {
                config.itemId = _item.ItemId;
                config.itemName = _item.BaseItem.name;
                config.imageName = _item.CellBoardItem.thumbnail;
                config.buyIsShown = _owner.CanBuyInShop(_item.ItemId);
            }
            _view.Configure(config);
        }

        public void ShowParent(bool show)
        {
            // Toggles the whole section's parent object, not just the row.
            _parent.SetActive(show);
        }

        public void OnBuyButtonPressed(int itemId)
        {
            _owner.BuyUnlockedItem(itemId);
        }
    }
}
