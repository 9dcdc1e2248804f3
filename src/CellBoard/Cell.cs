using System;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A board cell's object: it stands on its record's square, holds the item's art in its item
    /// child, and tells listeners when the art loads, the cell moves or it is about to go.
    /// </summary>
    public class Cell : MonoBehaviour
    {
        public Transform pivot;

        private ICellMessage _cellInfo;
        private CellItem _item;
        private BoxCollider _boundingVolume;

        public event Action<Cell> CellItemLoaded;
        public event Action<Cell, TransformData, TransformData> CellTransformDidChange;
        public event Action<Cell> CellWillBeDestroyed;

        public ICellMessage CellInfo
        {
            get { return _cellInfo; }
        }

        public ulong CellId
        {
            get { return _cellInfo.BaseCell.cellId; }
        }

        public int ItemId
        {
            get { return _cellInfo.BaseCell.itemId; }
        }

        /// <summary>The point highlights and the camera aim at.</summary>
        public Transform Anchor
        {
            get { return pivot; }
        }

        public CellItem item
        {
            get
            {
                if (_item == null)
                {
                    _item = new GameObject("Item").AddComponent<CellItem>();
                    _item.transform.SetParent(transform, false);
                    _item.CellItemLoaded += HandleItemLoaded;
                }
                return _item;
            }
        }

        /// <summary>
        /// Gives the cell its record (before its object is activated): it takes the record's square
        /// and rotation, and its item child loads the record's item once started.
        /// </summary>
        public void Setup(ICellMessage cellInfo)
        {
            _cellInfo = cellInfo;
            name = "Cell " + cellInfo.BaseCell.cellId + " (" + cellInfo.BaseCell.itemId + ")";
            transform.localPosition = cellInfo.BaseCell.Position;
            transform.localRotation = Quaternion.Euler(0f, cellInfo.BaseCell.rotation, 0f);
            if (pivot == null)
            {
                pivot = new GameObject("Pivot").transform;
                pivot.SetParent(transform, false);
            }
            item.SetItemId(cellInfo.BaseCell.itemId);
            if (cellInfo.BaseCell.cellId != 0)
            {
                CellRegistry.Instance.Register(this);
            }
        }

        public virtual bool IsFullyBuilt()
        {
            return _cellInfo.BaseCell.IsReady();
        }

        /// <summary>The cell takes taps over the item's volume.</summary>
        public void SetItemBoundingVolume(BoxCollider volume)
        {
            if (_boundingVolume == null)
            {
                _boundingVolume = gameObject.GetOrAddComponent<BoxCollider>();
            }
            _boundingVolume.center = volume.center;
            _boundingVolume.size = volume.size;
        }

        /// <summary>Moves the cell to a square and rotation and records it.</summary>
        public void MoveTo(int x, int z, int rotation)
        {
            TransformData from = new TransformData(transform);
            CellMessage record = _cellInfo.BaseCell;
            record.x = x;
            record.z = z;
            record.rotation = rotation;
            transform.localPosition = record.Position;
            transform.localRotation = Quaternion.Euler(0f, rotation, 0f);
            BoardModel.Instance.ClearBoundingRectCache();
            if (CellTransformDidChange != null)
            {
                CellTransformDidChange(this, from, new TransformData(transform));
            }
        }

        /// <summary>
        /// Turns the cell's item into the upgraded one when the data source allows it; the delegate
        /// hears before and after.
        /// </summary>
        public bool Upgrade(ICellBoardItemUpgradeDataSource dataSource, ICellBoardItemUpgradeDelegate upgradeDelegate)
        {
            if (!dataSource.CanUpgrade(this))
            {
                return false;
            }
            int upgradedItemId = dataSource.UpgradedItemId(this);
            upgradeDelegate.CellItemWillUpgrade(this);
            _cellInfo.BaseCell.itemId = upgradedItemId;
            item.Load(upgradedItemId);
            upgradeDelegate.CellItemUpgraded(this);
            return true;
        }

        /// <summary>Tells listeners the cell is going; the board then destroys it.</summary>
        public void WillBeDestroyed()
        {
            if (CellWillBeDestroyed != null)
            {
                CellWillBeDestroyed(this);
            }
        }

        private void HandleItemLoaded()
        {
            if (CellItemLoaded != null)
            {
                CellItemLoaded(this);
            }
        }

        #region Lookups

        public static Cell GetCellWithCellId(ulong cellId)
        {
            return CellRegistry.Instance.GetCellById(cellId);
        }

        public static Cell GetCellWithItemId(int itemId)
        {
            foreach (Cell cell in CellRegistry.Instance.Cells)
            {
                if (cell.ItemId == itemId)
                {
                    return cell;
                }
            }
            return null;
        }

        /// <summary>The first cell whose item is of the category and subcategory.</summary>
        public static Cell GetCellWithCategory(int category, int subCategory)
        {
            foreach (Cell cell in CellRegistry.Instance.Cells)
            {
                ICellBoardItemMessage info = cell.item.ItemInfo;
                if (info != null && info.CellBoardItem.category == category
                    && info.CellBoardItem.subCategory == subCategory)
                {
                    return cell;
                }
            }
            return null;
        }

        #endregion
    }
}
