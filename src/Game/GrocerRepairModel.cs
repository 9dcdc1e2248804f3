/*
 * Models the repair of a grocer cell. The constructor resolves the board cell and the grocer item,
 * then builds a part list from the item's parts plus a cash part for its cost. BuyAllParts pays
 * favor points to grant every part; RepairItem consumes the parts, ends the constructable state,
 * starts the build timer, raises OnRepairDelegate and broadcasts a GainItemEvent; FertilizeRepair
 * pays a prorated favor-point price to end the timer at once. The cell's startTime holds the
 * moment the build finishes, so TimeLeft is startTime minus now. Each action queues a change event
 * message before changing currency or cell state locally.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.JalneLio;

namespace Belsavel.Game
{
    //!===================================================================
    //! @brief   Will hold all the information with regard to repairing a grocer.
    //!===================================================================
    public class GrocerRepairModel
    {
        #region Events
        //! @brief Event called every time the grocer has been repaired.
        public event System.Action OnRepairDelegate = delegate{};
        #endregion

        #region Construction/Destruction
        //! @brief Constructor for when the building is initialized.
        public GrocerRepairModel(ulong cellId, int itemId)
        {
            _cellId = cellId;
            _grocerCell = Singleton<AppBoard>.Instance.GetCellById(_cellId);
            _grocerInventoryItem = Singleton<AppItemList>.Instance.LoadById(itemId);

            _partsForRepair = new ConstructablePartList();

            // With no item or board data the part list stays empty; the properties below that read
            // the item still expect it to be present.
            if (_grocerInventoryItem != null && _grocerInventoryItem.CellBoardItem != null)
            {
                _partsForRepair.AppendParts(_grocerInventoryItem.CellBoardItem.Parts);
                _partsForRepair.AppendCurrencyPart(Currency.CurrencyManager.CurrencyType.CASH, _grocerInventoryItem.CellBoardItem.cost);
            }
        }
        #endregion

        #region Properties
        // @brief Returns the store id of the grocer item
        public int StoreId { get { return _grocerInventoryItem.ItemId;} }

        //!-----------------------------------------
        //! BUILDMATURITY
        //!-----------------------------------------
        //! @brief Returns the total cost for fertilizing the grocer.
        public int BuildFertilizeCost { get { return _grocerInventoryItem.CellBoardItem.buildFertilizeCost; } }
        /// <summary>
        /// The factory gets total build time, full fertilize cost and remaining time, with the
        /// longs cast to int. Example of the timer behind it: BuildMaturity 3600 and startTime 900
        /// seconds ahead give TimeLeft 900 and TimeProgress 0.75.
        /// </summary>
        public int ProratedFertilizeCost { get { return CurrencyConverterFactory.GetFactory().ProratedFertilizeCost((int)BuildMaturity, BuildFertilizeCost, (int)TimeLeft, 1); } }

        //! @brief Returns the total time that it takes to repair the grocer.
        public long BuildMaturity { get { return _grocerInventoryItem.CellBoardItem.buildMaturity; } }

        //! @brief Returns the percentage of the process finished; a repair that takes no time is done.
        public float TimeProgress { get { return BuildMaturity > 0 ? (float)(BuildMaturity - TimeLeft) / BuildMaturity : 1f; } }

        //! @brief The time left before the repair has finished.
        public long TimeLeft { get { return _grocerCell.BaseCell.startTime - Core.TimeUtils.Now; } }

        //!-----------------------------------------
        //! UNLOCKED CONDITIONS
        //!-----------------------------------------
        public bool IsUnlocked { get { return IsLevelRequirementMet && IsExpansionRequirementMet; } }
        /// <summary>
        /// Both the item's own unlock check and the expansion count must pass for IsUnlocked.
        /// </summary>
        public bool IsLevelRequirementMet { get { return _grocerInventoryItem.IsUnlocked; } }
        /// <summary>
        /// Example: MinExpansion 3 with 2 user expansions leaves the grocer locked until a third
        /// expansion exists.
        /// </summary>
        public bool IsExpansionRequirementMet { get { return UserExpansionCount >= MinExpansion; } }

        public string ItemName { get { return _grocerInventoryItem.BaseItem.name; } }
        public int MinLevel { get { return _grocerInventoryItem.MinLevel; } }

        /// <summary>
        /// Formatting with "{0}" returns the file name as a string, and an empty string when it is
        /// null.
        /// </summary>
        public string GuideThumbnail { get { return string.Format("{0}", _grocerInventoryItem.GrocerItem.NpcFullFileName); } }
        public string GuideName { get { return _grocerInventoryItem.GrocerItem.GuideName; } }
        public string GuideJobName { get { return _grocerInventoryItem.GrocerItem.GuideJob; } }
        public string LockedMessageHeader { get { return _grocerInventoryItem.GrocerItem.LockedMessageHeader; } }
        public string LockedMessage { get { return _grocerInventoryItem.GrocerItem.LockedMessageDescription; } }

        public int MinExpansion { get { return _grocerInventoryItem.GrocerItem.MinExpansionCount; } }
        public int UserExpansionCount
        {
            get
            {
                // The number of expansion records the user owns on the shared board.
                return SharedBoard.Instance.UserExpansions.data.Count;
            }
        }

        public int BuyAllCost { get { return PartsForRepair.BuyAllCost; } }
        public bool NeedsParts { get { return PartsForRepair.NeedsParts; } }
        public ConstructablePartList PartsForRepair { get { return _partsForRepair; } }
        #endregion


        #region Methods
        /// <summary>
        /// Tag written into the purchase tracking data when the not-enough-gems view is opened from
        /// a fertilize attempt.
        /// </summary>
        private const string kTrackingViewDetail = "GemItems";

        bool CanFertilizeBuilding()
        {
            // The cell must still be building, and there must be a fertilize price, except that a
            // zero-length build may be fertilized even at zero cost.
            return _grocerCell.BaseCell.IsBeingBuilt() && (BuildFertilizeCost > 0 || BuildMaturity == 0);
        }

        bool CanFertilizeRepair()
        {
            // Has a UI side effect: when the user is short of favor points it opens the
            // not-enough-gems view with the missing amount before returning false.
            if (!CanFertilizeBuilding()) return false;

            if (!CurrencyManager.Instance.CheckIfUserCanAfford(ProratedFertilizeCost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                int gemsNeeded = CurrencyManager.Instance.CurrencyMissing(ProratedFertilizeCost, CurrencyManager.CurrencyType.FAVORPOINTS);
                // The tracking data may be null; the view is still presented, just without the
                // tracking tags.
                Belsavel.JalneLio.JalneLioIAPTrackData iapTrackData = Belsavel.JalneLio.S8Logger.Instance.GetTrackDataWithCategory<Belsavel.JalneLio.JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
                if(iapTrackData != null) {
                    iapTrackData.ViewDetail = kTrackingViewDetail;
                    iapTrackData.TargetItemId = StoreId;
                }
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(gemsNeeded, iapTrackData), Belsavel.UI.ViewPresentation.Immediate);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The prorated cost is read once, so the queued message and the amount spent match even
        /// though TimeLeft keeps moving. Setting startTime to now makes TimeLeft zero, which
        /// finishes the build.
        /// </summary>
        public bool FertilizeRepair()
        {
            if (!CanFertilizeRepair()) return false;

            int prorateCost = ProratedFertilizeCost;

            var msg = new FertilizeBuildingChangeEventMessage(_cellId, prorateCost);
            ChangeEventController.Instance.AddChangeEvent(msg);
            CurrencyManager.Instance.SpendCurrency(prorateCost, CurrencyManager.CurrencyType.FAVORPOINTS);

            _grocerCell.BaseCell.startTime = TimeUtils.Now;

            return true;
        }

        bool CanBuyAllParts()
        {
            // Unlike the fertilize check, a failure here opens no view; the caller can read
            // BuyAllPartsCurrencyMissing to report the shortfall.
            if (!PartsForRepair.AllPartsUnlocked) return false;

            int cost = BuyAllCost;
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
                return false;

            return true;
        }

        public bool BuyAllParts()
        {
            if (!CanBuyAllParts()) return false;

            // The repair source with item id 0 marks the purchase as a repair rather than an
            // upgrade.
            var msg = PartsForRepair.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.GROCER_REPAIR, 0);
            ChangeEventController.Instance.AddChangeEvent(msg);
            CurrencyManager.Instance.SpendCurrency(BuyAllCost, CurrencyManager.CurrencyType.FAVORPOINTS);

            // Parts are granted only after the message is queued and the currency spent, so a
            // failed check leaves both untouched.
            PartsForRepair.GrantAll();

            return true;
        }

        /// <summary>
        /// How many favor points the user lacks for BuyAllCost, for the caller to show.
        /// </summary>
        public int BuyAllPartsCurrencyMissing { get { return CurrencyManager.Instance.CurrencyMissing(BuyAllCost, CurrencyManager.CurrencyType.FAVORPOINTS); } }

        bool CanRepairItem()
        {
            // Repair needs every part present and the cell still under construction; otherwise
            // nothing is queued or spent.
            if (NeedsParts) return false;
            if (!_grocerCell.BaseCell.IsUnderConstruction()) return false;

            return true;
        }

        /// <summary>
        /// Order matters: the message is queued, parts are consumed, the cell leaves the
        /// constructable state and its finish time is set before listeners hear of the repair.
        /// Example: BuildMaturity 600 sets startTime to now + 600, so TimeLeft counts down from
        /// 600; a zero maturity sets it to now and the build is done at once.
        /// </summary>
        public bool RepairItem()
        {
            if (!CanRepairItem()) return false;

            var msg = new ChangeEvents.BuildConstructableChangeEventMessage(_cellId);
            ChangeEventController.Instance.AddChangeEvent(msg);

            PartsForRepair.SpendAll();

            _grocerCell.BaseCell.IsConstructable = false;
            if (BuildMaturity > 0)
            {
                _grocerCell.BaseCell.startTime = TimeUtils.Now + BuildMaturity;
            }
            else
            {
                _grocerCell.BaseCell.startTime = TimeUtils.Now;
            }

            // OnRepairDelegate handlers run before the GainItemEvent broadcast, so they see the
            // cell already in its new state.
            OnRepairDelegate();

            Events.EventManager.BroadcastEvent(new Events.GainItemEvent(_grocerCell.BaseCell.itemId, 1));

            return true;
        }
        #endregion

        #region Private Members
        //! @brief The unique id corresponding to the cell id on the map
        private ulong _cellId;
        //! @brief Necessary for several transactions involved with repairing the grocer.
        private AppCellMessage _grocerCell;
        //! @brief The base message.
        private AppItemMessage _grocerInventoryItem;
        //! @brief Holds all the static data and user data for the parts involved in repairing the grocer.
        private ConstructablePartList _partsForRepair;
        #endregion
    }
}
