using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The editable side of a board cell: its square is its position rounded to whole units, its
    /// rotation a multiple of 90 degrees. A cell without a cell id is a new item, placed by AddItem.
    /// </summary>
    [RequireComponent(typeof(Cell))]
    public class EditableCellItem : MonoBehaviour, IEditableItem
    {
        private Cell Cell
        {
            get { return GetComponent<Cell>(); }
        }

        public int ItemId
        {
            get { return Cell.ItemId; }
        }

        public Transform ObjectTransform
        {
            get { return transform; }
        }

        public MeshMergeController MeshMergeController
        {
            get { return GetComponent<MeshMergeController>(); }
        }

        public bool IsPlacedInWorld()
        {
            return Cell.CellId != 0;
        }

        public void ResetPosition()
        {
            CellMessage record = Cell.CellInfo.BaseCell;
            transform.position = record.Position;
            transform.rotation = Quaternion.Euler(0f, record.rotation, 0f);
            WallBlock.AttachDecoration(Cell);
        }

        public void RemoveItem()
        {
            if (IsPlacedInWorld())
            {
                BoardManager.Instance.RemoveCell(Cell);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void CommitPosition()
        {
            Cell.MoveTo(SquareX, SquareZ, Rotation);
            WallBlock.AttachDecoration(Cell);
        }

        /// <summary>
        /// On a free square, a new item is taken from storage when one is stored, else bought with
        /// its currency; it then joins the board at its square.
        /// </summary>
        public bool AddItem()
        {
            if (IsPlacedInWorld() || !IsItemPlacementValid())
            {
                return false;
            }
            if (!BoardStorageManager.Instance.RemoveBoardItem(ItemId, 1))
            {
                ICellBoardItemMessage item = CellBoardItemList.Instance.LoadById(ItemId);
                int cost = item.CellBoardItem.GetCurrencyCost();
                CurrencyManager.CurrencyType currency = item.GetCurrencyType();
                if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, currency))
                {
                    return false;
                }
                CurrencyManager.Instance.SpendCurrency(cost, currency);
            }
            CellMessage record = Cell.CellInfo.BaseCell;
            record.x = SquareX;
            record.z = SquareZ;
            record.rotation = Rotation;
            BoardManager.Instance.AddCell(Cell);
            return true;
        }

        /// <summary>While it may be turned, when its item is one that turns.</summary>
        public bool CanRotateEditableItem()
        {
            AppItemMessage item = AppItemList.Instance.LoadById(ItemId);
            return GetComponent<RotatableCell>() != null && item != null && item.IsRotatable;
        }

        public void RotateEditableItem()
        {
            GetComponent<RotatableCell>().Rotate();
        }

        /// <summary>Valid on a square no other cell stands on (a wall decoration may share a wall's).</summary>
        public bool IsItemPlacementValid()
        {
            bool isDecoration = AppItemMessage.LoadById(ItemId).IsWallDeco;
            foreach (Cell other in CellRegistry.Instance.Cells)
            {
                if (other != Cell && other.CellInfo.BaseCell.x == SquareX && other.CellInfo.BaseCell.z == SquareZ
                    && !(isDecoration && other.GetComponent<WallBlock>() != null))
                {
                    return false;
                }
            }
            return true;
        }

        private int SquareX
        {
            get { return Mathf.RoundToInt(transform.position.x); }
        }

        private int SquareZ
        {
            get { return Mathf.RoundToInt(transform.position.z); }
        }

        private int Rotation
        {
            get { return (Mathf.RoundToInt(transform.rotation.eulerAngles.y / 90f) * 90 % 360 + 360) % 360; }
        }
    }
}
