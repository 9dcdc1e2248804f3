using System;
using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Game.ChangeEvents;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A counter: the servings of one dish (its record's secondaryItemId and quantity), which
    /// customers take one at a time and tip for, and which can be sold all at once for gems or
    /// social points (earning their income) or thrown away. While it holds food, selecting it
    /// shows the counter slider.
    /// </summary>
    [RequireComponent(typeof(Cell))]
    public class CounterCellBehaviour : MonoBehaviour
    {
        private Cell _cell;
        private GameObject _food;
        private int _foodItemId;
        private bool _hasSlider;

        private void Awake()
        {
            _cell = GetComponent<Cell>();
            Singleton<CookingProductManager>.Instance.AddCounter(this);
        }

        private void Start()
        {
            Refresh();
        }

        private void OnDestroy()
        {
            if (CookingProductManager.Exists)
            {
                CookingProductManager.Instance.RemoveCounter(this);
            }
        }

        public ulong CellId
        {
            get { return _cell.CellId; }
        }

        private AppCellMessage Record
        {
            get { return Singleton<AppBoard>.Instance.GetCellById(CellId); }
        }

        /// <summary>On the board and built.</summary>
        public bool IsReady
        {
            get { return Record != null && _cell.IsFullyBuilt(); }
        }

        public int SecondaryItemId
        {
            get { return Record != null ? Record.BaseCell.secondaryItemId : 0; }
        }

        public int TotalOrderQuantity
        {
            get { return Record != null ? Record.quantity : 0; }
        }

        public AppItemMessage GetSecondaryItem()
        {
            return AppItemList.Instance.LoadById(SecondaryItemId);
        }

        /// <summary>The income of that many servings (all of them by default).</summary>
        public int IncomeFromServingQuantity(int quantity = int.MaxValue)
        {
            AppItemMessage item = GetSecondaryItem();
            return item != null ? Math.Min(quantity, TotalOrderQuantity) * item.CellBoardItem.Income : 0;
        }

        /// <summary>Puts the servings of the dish on the empty counter.</summary>
        public void PlaceFood(int itemId, int servings)
        {
            Record.BaseCell.secondaryItemId = itemId;
            Record.quantity = servings;
            Refresh();
        }

        /// <summary>A customer takes servings.</summary>
        public bool ServeFood(int quantity)
        {
            if (quantity <= 0 || quantity > TotalOrderQuantity)
            {
                return false;
            }
            ChangeEventController.Instance.AddChangeEvent(new ServeFoodChangeEventMessage(IncomeFromServingQuantity(quantity), quantity, SecondaryItemId, CellId));
            TakeServings(quantity);
            return true;
        }

        /// <summary>The gems of selling the servings now: the recipe's speed-up cost for a full batch, scaled by the servings left.</summary>
        public int FertilizeCost()
        {
            AppCraftMessage craft = CookingProductManager.CraftMaking(SecondaryItemId);
            if (craft == null || TotalOrderQuantity == 0)
            {
                return 0;
            }
            return CurrencyConverterFactory.GetFactory().ProratedFertilizeCost(Mathf.Max(1, craft.Yield), craft.BaseCraft.fertilizeCost, TotalOrderQuantity, 1);
        }

        public int FertilizeCurrencyMissing
        {
            get { return CurrencyManager.Instance.CurrencyMissing(FertilizeCost(), CurrencyManager.CurrencyType.FAVORPOINTS); }
        }

        /// <summary>Sells every serving for gems.</summary>
        public bool Fertilize()
        {
            int cost = FertilizeCost();
            if (TotalOrderQuantity == 0 || !CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }
            ChangeEventController.Instance.AddChangeEvent(new FertilizeServingCraftChangeEventMessage(cost, CellId));
            CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS);
            SellAll();
            return true;
        }

        /// <summary>The sale's gems in social points.</summary>
        public int FertilizeSocialCost()
        {
            return AppCurrencyConverter.QuickServeAmountForGem(FertilizeCost());
        }

        /// <summary>Serves every serving at once (quick serve) for social points.</summary>
        public bool FertilizeSocial()
        {
            int cost = FertilizeSocialCost();
            if (TotalOrderQuantity == 0 || AppUserInfo.Instance.SocialPoint < cost)
            {
                return false;
            }
            ChangeEventController.Instance.AddChangeEvent(new FertilizeSocialServingCraftChangeEventMessage(cost, CellId));
            AppUserInfo.Instance.SocialPoint -= cost;
            SellAll();
            return true;
        }

        /// <summary>Throws the servings away.</summary>
        public bool Discard()
        {
            if (TotalOrderQuantity == 0)
            {
                return false;
            }
            ChangeEventController.Instance.AddChangeEvent(new DiscardServingCraftChangeEventMessage(CellId));
            TakeServings(TotalOrderQuantity);
            return true;
        }

        private void SellAll()
        {
            CurrencyManager.Instance.AddCurrency(IncomeFromServingQuantity(), CurrencyManager.CurrencyType.CASH);
            TakeServings(TotalOrderQuantity);
        }

        private void TakeServings(int quantity)
        {
            Record.quantity -= quantity;
            if (Record.quantity <= 0)
            {
                Record.quantity = 0;
                Record.BaseCell.secondaryItemId = 0;
            }
            Refresh();
        }

        /// <summary>Shows the dish and the slider while the counter holds food.</summary>
        private void Refresh()
        {
            int itemId = TotalOrderQuantity > 0 ? SecondaryItemId : 0;
            if (itemId != _foodItemId)
            {
                if (_food != null)
                {
                    Destroy(_food);
                }
                _food = itemId != 0 ? CookingProductManager.ShowFood(this, itemId) : null;
                _foodItemId = itemId;
            }
            if (itemId != 0 && !_hasSlider)
            {
                ContextualCellBehaviour.AddContextualCellBehaviour<CounterProgressViewController>(this);
            }
            else if (itemId == 0 && _hasSlider)
            {
                ContextualCellBehaviour.RemoveContextualCellBehaviour<CounterProgressViewController>(this);
            }
            _hasSlider = itemId != 0;
        }
    }
}
