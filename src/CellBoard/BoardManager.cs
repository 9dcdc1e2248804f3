using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.InputHandling;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Makes the board's cell objects under itself from the records of SharedBoard, adds and
    /// removes cells, and tells listeners. A cell object is the prefab of its item's category and
    /// subcategory ("Cell_&lt;category&gt;_&lt;subCategory&gt;"), else of its category
    /// ("Cell_&lt;category&gt;"), else "Cell"; every cell is tappable and editable.
    /// </summary>
    public class BoardManager : Singleton<BoardManager>
    {
        private const string kCellPrefab = "Cell";

        public static event Action<IEnumerable<Cell>> OnInitialCellsAddedToBoard;
        public static event Action<Cell> OnCellAddedToBoard;
        public static event Action<Cell> OnCellRemovedFromBoard;

        private Transform _staging;

        /// <summary>Builds one cell object per record, in place of the cells there were.</summary>
        public void BuildBoard()
        {
            foreach (Cell old in CellRegistry.Instance.Cells.ToArray())
            {
                CellRegistry.Instance.Unregister(old);
                Destroy(old.gameObject);
            }
            List<Cell> cells = SharedBoard.Instance.Cells.Select(MakeCell).ToList();
            BoardModel.Instance.ClearBoundingRectCache();
            cells.ForEach(WallBlock.AttachDecoration);
            if (OnInitialCellsAddedToBoard != null)
            {
                OnInitialCellsAddedToBoard(cells);
            }
        }

        /// <summary>A cell of the item, not yet on the board (to be placed by the player).</summary>
        public Cell CreateItem(int itemId)
        {
            return MakeCell(new CellMessage { itemId = itemId });
        }

        /// <summary>Puts a created cell on the board under a new cell id.</summary>
        public void AddCell(Cell cell)
        {
            cell.CellInfo.BaseCell.cellId = SharedBoard.Instance.NextCellId();
            SharedBoard.Instance.AddCell(cell.CellInfo);
            CellRegistry.Instance.Register(cell);
            BoardModel.Instance.ClearBoundingRectCache();
            WallBlock.AttachDecoration(cell);
            if (OnCellAddedToBoard != null)
            {
                OnCellAddedToBoard(cell);
            }
        }

        public void RemoveCell(Cell cell)
        {
            cell.WillBeDestroyed();
            SharedBoard.Instance.RemoveCell(cell.CellId);
            CellRegistry.Instance.Unregister(cell);
            BoardModel.Instance.ClearBoundingRectCache();
            if (OnCellRemovedFromBoard != null)
            {
                OnCellRemovedFromBoard(cell);
            }
            Destroy(cell.gameObject);
        }

        /// <summary>
        /// The cell's object is made under an inactive parent and given its record, so its
        /// components wake up knowing their cell.
        /// </summary>
        private Cell MakeCell(ICellMessage record)
        {
            if (_staging == null)
            {
                _staging = new GameObject("Staging").transform;
                _staging.SetParent(transform, false);
                _staging.gameObject.SetActive(false);
            }
            GameObject prefab = CellPrefab(record.BaseCell.itemId);
            GameObject cellObject = prefab != null ? Instantiate(prefab, _staging) : new GameObject();
            if (prefab == null)
            {
                cellObject.transform.SetParent(_staging, false);
                cellObject.AddComponent<Cell>();
            }
            Cell cell = cellObject.GetComponent<Cell>();
            cell.Setup(record);
            cellObject.GetOrAddComponent<TappableObject>();
            cellObject.GetOrAddComponent<EditableCellItem>();
            cellObject.transform.SetParent(transform, false);
            return cell;
        }

        private static GameObject CellPrefab(int itemId)
        {
            if (CellBoardItemList.Instance.ContainsKey(itemId))
            {
                CellBoardItemMessage item = CellBoardItemList.Instance.LoadById(itemId).CellBoardItem;
                GameObject prefab = Resources.Load<GameObject>(kCellPrefab + "_" + item.category + "_" + item.subCategory)
                    ?? Resources.Load<GameObject>(kCellPrefab + "_" + item.category);
                if (prefab != null)
                {
                    return prefab;
                }
            }
            return Resources.Load<GameObject>(kCellPrefab);
        }
    }
}
