using System.Collections;
using Belsavel.Actions;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Points the player at an appliance of the kind that makes the item (or of the appliance's
    /// own kind): the camera centers on it and an arrow shows it, for the given seconds (or the
    /// arrow's own time). With no such appliance on the board, the market shows one to buy.
    /// </summary>
    public class GameActionCenterAndHighlightAssociatedAppliance
    {
        private readonly int _itemId;
        private readonly float _duration;

        public GameActionCenterAndHighlightAssociatedAppliance(int itemId, float duration = 0f)
        {
            _itemId = itemId;
            _duration = duration;
        }

        public void Execute()
        {
            AppItemMessage[] appliances = AppCraftMessageUtil.GetCraftSourceApplianceItems(_itemId);
            if (appliances == null)
            {
                return;
            }
            foreach (AppItemMessage appliance in appliances)
            {
                Cell cell = Cell.GetCellWithItemId(appliance.ItemId);
                if (cell != null)
                {
                    GameActionHighlightTransform highlight = new GameActionHighlightTransform(cell.Anchor, _duration <= 0f);
                    highlight.Execute();
                    new GameActionCenterCameraOnTransform(cell.Anchor).Execute();
                    if (_duration > 0f)
                    {
                        cell.StartCoroutine(UndoAfter(highlight));
                    }
                    return;
                }
            }
            new GameActionHighlightItemInMarket(AppCraftMessageUtil.GetFirstNonFavorItem(appliances).ItemId).Execute();
        }

        private IEnumerator UndoAfter(GameActionHighlightTransform highlight)
        {
            yield return new WaitForSeconds(_duration);
            highlight.Undo();
        }
    }
}
