/*
 * Collecting the craft on one cell: HarvestCraft loads the craft by the cell's craftId, delivers
 * its product, and only after that grants experience and unlocks a discovery recipe. A failed
 * delivery returns false before any reward is given, and leaves a code in _errorCode for callers
 * to read through ErrorCode. A missing craft or product skips delivery, but the rest of the steps
 * still run.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Game.ChangeEvents;
using Belsavel.Rewards;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Collecting a cooked craft: an ingredient goes to storage; a dish goes to the first order
    /// that still needs it (flying to the order board) or else, as its servings plus the mastered
    /// extra servings, to a free counter. The craft's experience is earned and a discovery craft
    /// teaches its recipe.
    /// </summary>
    public class HarvestCookingCraftModel : HarvestCraftModel, IHarvestCraftModel
    {
        /// <summary>
        /// Set when a dish reaches neither an order nor a free counter.
        /// </summary>
        public const int CANNOT_HARVEST_CRAFT_NO_COUNTER = 1;
        /// <summary>
        /// Set when storage refuses the ingredient.
        /// </summary>
        public const int CANNOT_HARVEST_CRAFT_INGREDIENT_NO_STORAGE = 2;

        public static event Action<int, Vector3> OrderBoardFoodFlyingStart = delegate {};

        /// <summary>
        /// Zero means no error. It is reset at the start of every HarvestCraft.
        /// </summary>
        private int _errorCode;

        public HarvestCookingCraftModel(ulong cellId) : base(cellId)
        {
        }

        public int ErrorCode()
        {
            return _errorCode;
        }

        public bool HarvestCraft()
        {
            _errorCode = 0;
            int craftId = CellMessage.BaseCell.craftId;
            AppCraftMessage craft = AppCraftList.Instance.LoadById(craftId);
            AppItemMessage product = craft != null ? craft.ProductItemMessage : null;
            // Returning here keeps the experience and the discovery from being granted for a
            // harvest that did not happen.
            if (product != null && !Deliver(craft, product))
            {
                return false;
            }
            if (craft != null && craft.BaseCraft.product != null)
            {
                new ExperienceReward(craft.BaseCraft.product.xp).Apply();
            }
            if (Singleton<DiscoveryManager>.Instance.IsDiscoveryCraft(craftId))
            {
                Singleton<DiscoveryManager>.Instance.UnlockCraftIfNecessary(craftId);
            }
            return true;
        }

        private bool Deliver(AppCraftMessage craft, AppItemMessage product)
        {
            // A yield of 0 or less still delivers one unit. For example, Yield 0 gives quantity 1.
            int quantity = Mathf.Max(1, craft.Yield);
            if (product.IsIngredient)
            {
                if (!BoardStorageManager.Instance.StoreBoardItem(product.ItemId, quantity, true))
                {
                    _errorCode = CANNOT_HARVEST_CRAFT_INGREDIENT_NO_STORAGE;
                    return false;
                }
                ChangeEventController.Instance.AddChangeEvent(new HarvestIngredientCraftChangeEventMessage(CellId, null));
                return true;
            }
            // The order path passes only the item id, so the yield and the mastery servings do not
            // apply to it. The 0 in the change event below marks that no counter was used.
            if (OrderBoardManager.Instance.AddItemToOrders(product.ItemId))
            {
                ChangeEventController.Instance.AddChangeEvent(new HarvestCookingCraftWithOrderBoardChangeEventMessage(CellId, product.ItemId, 0));
                Cell cell = Cell.GetCellWithCellId(CellId);
                // The flight starts from the cell's on-screen position when its behaviour exists,
                // and otherwise from the stored board position.
                OrderBoardFoodFlyingStart(product.ItemId, cell != null ? cell.transform.position : CellMessage.BaseCell.Position);
                return true;
            }
            CounterCellBehaviour counter = Singleton<CookingProductManager>.Instance.FreeCounter();
            if (counter == null)
            {
                _errorCode = CANNOT_HARVEST_CRAFT_NO_COUNTER;
                return false;
            }
            ChangeEventController.Instance.AddChangeEvent(new HarvestCookingCraftWithOrderBoardChangeEventMessage(CellId, product.ItemId, counter.CellId));
            // The bonus is rounded before it is added. For example, a yield of 2 with a mastery
            // bonus of 1.6 rounds to 2, which places 4 servings.
            int servings = quantity + Mathf.RoundToInt(CookingCraftModel.MasteryBonus(product.ItemId, reward => reward.ExtraServings));
            counter.PlaceFood(product.ItemId, servings);
            return true;
        }
    }
}
