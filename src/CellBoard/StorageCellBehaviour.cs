/*
 * Fronts a storage model for one storage cell: every public member forwards to a model that
 * ModelFactory builds on first use, from the item's subcategory, the cell id and the item id. The
 * behaviour subscribes to BoardStorageManager.StorageChanged in Awake and unsubscribes in
 * OnDestroy. On each change it refreshes the model only if one has been built, so a cell that is
 * never read never gets a model. ModelFactory must be assigned before any member is read, or
 * invoking the null delegate throws.
 */
using System;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A storage cell: its storage type is its item's subcategory, and all it shows and does goes
    /// through its model, made by ModelFactory (storage type, cell id, item id) and refreshed when
    /// the stored items change.
    /// </summary>
    [RequireComponent(typeof(Cell))]
    public class StorageCellBehaviour : MonoBehaviour
    {
        /// <summary>Makes the app's storage model; the start sets it.</summary>
        public static Func<int, ulong, int, StorageModel> ModelFactory;

        /// <summary>
        /// Stays null until Model is first read; HandleStorageChanged relies on this to skip cells
        /// that have no model yet.
        /// </summary>
        private StorageModel _model;

        public Cell Cell
        {
            // Looked up on each read; RequireComponent keeps a Cell on the same object.
            get { return GetComponent<Cell>(); }
        }

        public int StorageTypeId
        {
            // Read through the cell's item record, so the item must be set before the model is
            // built.
            get { return Cell.item.ItemInfo.CellBoardItem.subCategory; }
        }

        /// <summary>
        /// Built once per behaviour, so the model keeps the ids it was made with even if the cell's
        /// ids change later.
        /// </summary>
        private StorageModel Model
        {
            get
            {
                if (_model == null)
                {
                    _model = ModelFactory(StorageTypeId, Cell.CellId, Cell.ItemId);
                }
                return _model;
            }
        }

        private void Awake()
        {
            // Pairing this with the removal in OnDestroy stops the static event from holding a
            // destroyed cell.
            BoardStorageManager.StorageChanged += HandleStorageChanged;
        }

        private void OnDestroy()
        {
            BoardStorageManager.StorageChanged -= HandleStorageChanged;
        }

        private void HandleStorageChanged()
        {
            if (_model != null)
            {
                _model.Refresh();
            }
        }

        /// <summary>
        /// Each member below reads Model, so whichever is called first builds the model.
        /// </summary>
        public int CurrentStorageCount { get { return Model.CurrentStorageCount; } }
        public int CurrentTotalItemCount { get { return Model.CurrentTotalItemCount; } }
        public bool IsDiscardingEnabled { get { return Model.IsDiscardingEnabled; } }
        public bool NeedsParts { get { return Model.NeedsParts; } }
        public ConstructablePartList PartsForUpgrade { get { return Model.PartsForUpgrade; } }
        public int BuyAllCost { get { return Model.BuyAllCost; } }
        public int BuyAllPartsCurrencyMissing { get { return Model.BuyAllPartsCurrencyMissing; } }
        public bool HasUpgrade { get { return Model.HasUpgrade; } }
        public int UpgradeCapacity { get { return Model.UpgradeCapacity; } }

        public int GetCapacity() { return Model.GetCapacity(); }
        public int GetNumberInStorage(int itemId) { return Model.GetNumberInStorage(itemId); }
        public int GetItemIdFromIndex(int index) { return Model.GetItemIdFromIndex(index); }
        public bool DiscardItem(int itemId, int amount) { return Model.DiscardItem(itemId, amount); }
        public bool BuyAllParts() { return Model.BuyAllParts(); }
        public bool UpgradeStorage() { return Model.UpgradeStorage(); }
        public string GetItemThumbnail(int itemId) { return Model.GetItemThumbnail(itemId); }
        public string GetItemName(int itemId) { return Model.GetItemName(itemId); }
        public string GetMoreItemThumbnail(int itemId) { return Model.GetMoreItemThumbnail(itemId); }
        public string GetMoreItemName(int itemId) { return Model.GetMoreItemName(itemId); }
        public int GetMoreItemId(int ingredientId) { return Model.GetMoreItemId(ingredientId); }
    }
}
