using System;
using System.Collections;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The item on a cell: its id and data, and its art, loaded the frame after the cell starts
    /// (so the cell's behaviours can listen first) and again when the item changes.
    /// </summary>
    public class CellItem : MonoBehaviour
    {
        public event Action CellItemLoaded;
        public event Action<GameObject> CellItemFullyLoaded;

        public int ItemId { get; private set; }

        public GameObject LoadedItem { get; private set; }

        public ICellBoardItemMessage ItemInfo
        {
            get { return CellBoardItemList.Instance.ContainsKey(ItemId) ? CellBoardItemList.Instance.LoadById(ItemId) : null; }
        }

        public string Name
        {
            get { return ItemInfo != null ? ItemInfo.BaseItem.name : string.Empty; }
        }

        internal void SetItemId(int itemId)
        {
            ItemId = itemId;
        }

        private void Start()
        {
            StartCoroutine(LoadAfterStart());
        }

        private IEnumerator LoadAfterStart()
        {
            yield return null;
            if (LoadedItem == null)
            {
                Load(ItemId);
            }
        }

        /// <summary>Shows the item's art in place of the old one.</summary>
        public void Load(int itemId)
        {
            ItemId = itemId;
            if (LoadedItem != null)
            {
                Destroy(LoadedItem);
            }
            LoadedItem = ItemInstantiator.MakeItem(itemId, transform);
            if (CellItemLoaded != null)
            {
                CellItemLoaded();
            }
            if (CellItemFullyLoaded != null)
            {
                CellItemFullyLoaded(LoadedItem);
            }
        }
    }
}
