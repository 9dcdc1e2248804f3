/*
 * Drives the cooking dialog for one board cell. It filters and orders the recipe list, tracks
 * which recipe is selected, and answers the CookingView's questions about cost, discovery, mastery
 * and loot for that selection. Presentation goes through ViewPresentationManager to ShowView,
 * which configures the reused view and registers for show and dismiss callbacks; OnViewDismiss
 * undoes that setup. A pool of ingredient controllers is fed from the selected recipe's parts, and
 * a parallel ConstructablePartList is kept for buy-now costs and for finding missing parts.
 * Cooking and learning are reported through static events. Buying parts spends favor points, and
 * hunting a missing ingredient may open the grocer, show a message, or dismiss the dialog and
 * later steer the camera to a source cell.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Belsavel.Crafting;
using Belsavel.Game.Mastery;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.JalneLio;
using Belsavel.UI;
using Belsavel.Actions;

using Part = Belsavel.Items.ConstructablePart;
using Target = Belsavel.CellBoard.Cell;

namespace Belsavel.Game {
/// <summary>
/// Acts as the data source for the ingredient pool (PoolCount, MakePoolableViewController,
/// RefreshPoolableViewController) and receives show and dismiss callbacks from the reused view it
/// configures.
/// </summary>
public class CookingViewController : IViewControllerPoolDelegate<CookingIngredientViewController>, IViewEventSubscriber, IViewShowBeginSubscriber, IViewDismissSubscriber {
    /// <summary>
    /// Sent as the view detail of IAP tracking data when the player cannot afford to buy the
    /// missing parts.
    /// </summary>
    const string kTrackingViewDetail = "InstantBuy";

    /// <summary>
    /// Set in the ShowView callback and cleared on dismiss, so Refresh and DismissDialog only work
    /// while the dialog is up.
    /// </summary>
    CookingView _cookingView;
    /// <summary>
    /// Parent object for every pooled ingredient controller; PresentIngredientViewControllers must
    /// set it before the pool builds any controllers.
    /// </summary>
    RectTransform _ingredientContainer;

    /// <summary>
    /// Created in PresentCollectionViewController; it stays null until the view asks for it.
    /// </summary>
    private CookingCollectionViewController _collectionViewController;

    ViewControllerPool<CookingIngredientViewController> _ingredientViewControllerPool;

    /// <summary>
    /// The caller's list itself, filtered and sorted in place by the constructor;
    /// SelectedCraftIndex indexes into it.
    /// </summary>
    List<AppCraftMessage> _craftList;
    /// <summary>
    /// One constructable part per ingredient of the selected recipe, in the same order as the
    /// recipe's parts, so an index found here also matches the ingredient pool.
    /// </summary>
    ConstructablePartList _partsForCooking;

    /** The CellId of the cell from which cooking was initiated. */
    ulong _cellId;

    /** If we should show missing item source after moving back to cooking target. */
    bool _showMissingIngredientSource;
    /// <summary>
    /// Cell that the camera centers on after the undo-zoom finishes, set together with
    /// _showMissingIngredientSource.
    /// </summary>
    Transform  _sourceCellTransform;
    /// <summary>
    /// Grocer cell remembered by OpenGrocerDialogForItem so that the repair message's primary
    /// action can move to it.
    /// </summary>
    Transform _sourceGrocerCellTransform;

    /** The applicance type. */
    ApplianceItemMessage _applianceItemMessage;

    /// <summary>
    /// Source item id found for an ingredient that has no appliance on the board;
    /// HighlightToMarketAppliance only acts when it is above zero.
    /// </summary>
    int _missingIngredientApplianceId = -1;

    /// <summary>
    /// An initialIndex of -1 means that no recipe is selected. Recipes above the player's visible
    /// level and expired recipes are dropped before sorting.
    /// </summary>
    public CookingViewController(List<AppCraftMessage> craftList, ulong cellId, ApplianceItemMessage applianceItemMessage, int initialIndex = -1, bool shouldShowCloseButton = true) {
        _craftList = craftList;
        _craftList.RemoveAll(IsRecipeInvisible);
        _craftList.RemoveAll(msg => msg.IsExpired());
        // Orders the recipes as follows: active limited-time recipes first, expired limited-time
        // recipes last, unlocked before locked, then by ascending minLevel and finally by craftId.
        // For example, two unlocked regular recipes with minLevel 3 and 1 come out as the level 1
        // recipe first.
        _craftList.Sort((AppCraftMessage a, AppCraftMessage b) => {
            // The discovery craft for a recipe decides the limited-time checks, and the recipe
            // itself stands in when there is none.
            var discoveryCraftA = Singleton<DiscoveryManager>.Instance.DiscoveryCraftForRecipe(a.BaseCraft.craftId) ?? a;
            var discoveryCraftB = Singleton<DiscoveryManager>.Instance.DiscoveryCraftForRecipe(b.BaseCraft.craftId) ?? b;

            var isActiveLimitedTimeA = discoveryCraftA.IsLimitedTimeCraft && !discoveryCraftA.IsExpired();
            var isActiveLimitedTimeB = discoveryCraftB.IsLimitedTimeCraft && !discoveryCraftB.IsExpired();

            if (isActiveLimitedTimeA != isActiveLimitedTimeB) {
                // The operands are reversed so that true sorts before false and active
                // limited-time recipes lead.
                return isActiveLimitedTimeB.CompareTo(isActiveLimitedTimeA);
            }

            // put all discovery recipes at the back
            if (discoveryCraftA.IsLimitedTimeCraft != discoveryCraftB.IsLimitedTimeCraft) {
                return discoveryCraftA.IsLimitedTimeCraft.CompareTo(discoveryCraftB.IsLimitedTimeCraft);
            }

            if (a.IsUnlocked() != b.IsUnlocked()) {
                return (b.IsUnlocked().CompareTo(a.IsUnlocked()));
            }

            if (a.BaseCraft.minLevel != b.BaseCraft.minLevel) {
                return a.BaseCraft.minLevel.CompareTo(b.BaseCraft.minLevel);
            }

            return a.BaseCraft.craftId.CompareTo(b.BaseCraft.craftId);
        });

        _cellId = cellId;
        SelectedCraftIndex = initialIndex;
        ShouldShowCloseButton = shouldShowCloseButton;

        _applianceItemMessage = applianceItemMessage;

        _partsForCooking = new ConstructablePartList();
        _ingredientViewControllerPool = new ViewControllerPool<CookingIngredientViewController>(this);
        // The handler removes itself after its first call, so the camera reacts only to the first
        // undo-zoom that finishes after construction.
        GameActionZoomToPosition.CameraUndoZoomedToPositionFinished += this.CameraUndoZoomedToPositionFinished;

    }

    /* Events */

    public static event Action<ulong, int> CraftStarted = (cellId, craftId) => {};
    /// <summary>
    /// The Action argument is DismissDialog, which lets a handler close the dialog when it is done.
    /// </summary>
    public static event Action<ulong, int, Action> CraftLearned = (cellId, craftId, dismissOverlay) => {};
    public static event Action<ulong> ViewWasDismissed = (cellId) => {};

    /* Properties */
    public Boolean ShouldShowCloseButton
    {
        get; private set;
    }

    public Boolean IsViewShown
    {
        get; private set;
    }

    public Boolean IsViewDismissed
    {
        get; private set;
    }

    public int SelectedCraftIndex
    {
        get; private set;
    }

    /// <summary>
    /// Indexes the list directly, so callers must first make sure a craft is selected; an index of
    /// -1 throws.
    /// </summary>
    int SelectedCraftId
    {
        get
        {
            return _craftList[SelectedCraftIndex].BaseCraft.craftId;
        }
    }

    public bool IsCraftSelected {
        get {
            return (SelectedCraftIndex != -1);
        }
    }

    /// <summary>
    /// Used with RemoveAll; a recipe is hidden while its minVisibleLevel is above the player's
    /// current level.
    /// </summary>
    bool IsRecipeInvisible(AppCraftMessage msg) {
        return msg.BaseCraft.minVisibleLevel > Singleton<UserInfo>.Instance.Level;
    }

    //must not be called on a null view
    public static void Present(CookingViewController controller, ViewPresentation type)
    {
        ViewPresentationManager.Instance.Push(controller.ShowView, type);
    }

    /// <summary>
    /// Builds or reuses the "CookingDialog" view, pushes the currency HUD state and registers the
    /// grocer listener; OnViewDismiss reverses each of these steps.
    /// </summary>
    private void ShowView()
    {
        ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("CookingDialog",
            (view) => {
                HUDStack.Instance.Push(HUDStack.State.Currency);
                _cookingView = view.GetComponent<CookingView>();
                _cookingView.Configure(this);
                AddListeners();

                // The view is reused, so the back-button behavior that does not apply is removed:
                // with a close button, the Android back key hides the dialog, and without one it
                // does nothing.
                if (ShouldShowCloseButton)
                {
                    view.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                    view.RemoveComponent<AndroidBackNoOpBehavior>();
                    _cookingView.ShowCloseButton();
                }
                else
                {
                    view.GetOrAddComponent<AndroidBackNoOpBehavior>();
                    view.RemoveComponent<AndroidBackDefaultHideBehavior>();
                    _cookingView.HideCloseButton();
                }

                view.SubscribeToViewEvents(this);
                view.Show();
            }
        );
    }

    /// <summary>
    /// Parts are rebuilt before the view is configured and the pool refreshed, so that costs and
    /// missing-part checks read the current selection.
    /// </summary>
    private void Refresh()
    {
        RebuildPartsForCooking();
        _cookingView.Configure(this);
        _ingredientViewControllerPool.Refresh();
    }

    /* IViewShowBeginSubscriber Callbacks */
    public void OnViewShowBegin(GameObject view)
    {
        IsViewShown = true;
        IsViewDismissed = false;

        // NPC navigation stays paused while the dialog is open and resumes in OnViewDismiss.
        NPCEventManager.PauseNavigation();
    }

    /* IViewDismissSubscriber Callbacks */
    public void OnViewDismiss(GameObject view)
    {
        _ingredientViewControllerPool.Clear();

        HUDStack.Instance.Remove(HUDStack.State.Currency);
        // Removes the ShowView entry that Present pushed, so the presentation manager does not
        // show this dialog again.
        ViewPresentationManager.Instance.Remove(ShowView);

        // Raised before the view's components and listeners are torn down.
        ViewWasDismissed(_cellId);

        view.RemoveComponent<AndroidBackDefaultHideBehavior>();
        view.RemoveComponent<AndroidBackNoOpBehavior>();
        view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);

        RemoveListeners();

        IsViewShown = false;
        IsViewDismissed = true;
        _cookingView = null;

        NPCEventManager.ResumeNavigation();
    }

    private void AddListeners() {
        GrocerViewController.OnGrocerClosed += HandleOnGrocerClosed;
    }

    private void RemoveListeners() {
        GrocerViewController.OnGrocerClosed -= HandleOnGrocerClosed;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Items bought at the grocer can change which parts are missing, so the dialog and any open
    /// collection are refreshed.
    /// </summary>
    void HandleOnGrocerClosed() {
        Refresh();

        if (_collectionViewController != null) {
        _collectionViewController.HandleOnGrocerClosed();
        }
    }

    // Interaction with Main Scene
    void CameraUndoZoomedToPositionFinished() {
        if (_showMissingIngredientSource) {
            MoveToSourceCell(_sourceCellTransform);
            _showMissingIngredientSource = false;
        }

        GameActionZoomToPosition.CameraUndoZoomedToPositionFinished -= this.CameraUndoZoomedToPositionFinished;
    }

    public CookingIngredientViewController MakePoolableViewController(int index)
    {
        // Uses the selected recipe's part at this index; the pool only asks for indexes below
        // PoolCount.
        return new CookingIngredientViewController(_ingredientContainer.gameObject, _craftList[SelectedCraftIndex].BaseCraft.parts[index]);
    }

    public void RefreshPoolableViewController(CookingIngredientViewController viewController, int index)
    {
        viewController.Part = _craftList[SelectedCraftIndex].BaseCraft.parts[index];
        viewController.Refresh();
    }

    /// <summary>
    /// Zero with no selection, so the pool shows no ingredient rows.
    /// </summary>
    public int PoolCount
    {
        get
        {
            if (IsCraftSelected)
            {
                return _craftList[SelectedCraftIndex].BaseCraft.parts.Count;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Clears the list and then rebuilds one constructable part per recipe part, keeping the
    /// recipe's order and quantities.
    /// </summary>
    private void RebuildPartsForCooking()
    {
        _partsForCooking.Clear();
        if (IsCraftSelected) {
            var parts = _craftList[SelectedCraftIndex].BaseCraft.parts;
            foreach (CraftPartMessage part in parts) {
                Part constructablePart = ConstructablePartFactory.GetFactory().MakeConstructablePart(part.itemId, part.quantity);
                _partsForCooking.Add(constructablePart);
            }
        }
    }

    /// <summary>
    /// Selecting another recipe rebuilds the parts, the view and the ingredient rows.
    /// </summary>
    public void OnCraftTapped(int craftIndex)
    {
        SelectedCraftIndex = craftIndex;

        Refresh();
    }

    public void PresentCollectionViewController(CookingCollectionView view)
    {
        _collectionViewController = new CookingCollectionViewController(view, _craftList, this);
        CookingCollectionViewController.Present(_collectionViewController);
    }

    public void PresentIngredientViewControllers(RectTransform ingredientContainer)
    {
        _ingredientContainer = ingredientContainer;
        Refresh();
    }

    public Boolean CanPerformCraft() {
        if (IsCraftSelected) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            return craftMessage.CanCraft();
        } else {
            return false;
        }
    }

    /// <summary>
    /// Assumes a craft is selected (see SelectedCraftId).
    /// </summary>
    public Boolean IsKnownRecipe()
    {
        return Singleton<DiscoveryManager>.Instance.IsKnownRecipe(SelectedCraftId);
    }

    public Boolean IsMixedIngredientCraft() {
        if (IsCraftSelected) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            return craftMessage.IsMixedIngredientCraft();
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Falls back to the default cook label when there is no appliance, when its label key is
    /// empty, or when the key resolves to an empty string.
    /// </summary>
    public string GetCookLabelForAppliance()
    {
        if (_applianceItemMessage == null || String.IsNullOrEmpty(_applianceItemMessage.applianceCookLabelKey)) {
            return AppSharedStrings.CookButtonDefaultString;
        }

        string actionLabel = AppStrings.Instance.StringForKey(_applianceItemMessage.applianceCookLabelKey);
        if (String.IsNullOrEmpty(actionLabel)) {
            return AppSharedStrings.CookButtonDefaultString;
        }
        return actionLabel;
    }

    public Boolean HasEventLoot()
    {
        if (IsCraftSelected) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            // A displayRewardItemId of 0 or below means the recipe has no event loot.
            return (craftMessage.displayRewardItemId > 0);
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Returns null when there is no loot, or when the reward item id does not load.
    /// </summary>
    public String GetEventLootImage()
    {
        if (IsCraftSelected && HasEventLoot()) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            AppItemMessage rewardItem = AppItemList.Instance.LoadById(craftMessage.displayRewardItemId);
            if (rewardItem != null) {
                return rewardItem.CellBoardItem.thumbnail;
            }
        }
        return null;
    }

    public string GetDiscoverCostIcon()
    {
        return "icon_coin_small.png";
    }

    /// <summary>
    /// Zero when no craft is selected or the recipe is already known; otherwise it is the discovery
    /// craft's cost.
    /// </summary>
    public int GetDiscoveryCost()
    {
        AppCraftMessage discoveryCraft = GetValidDiscoveryCraft();
        if (discoveryCraft == null) {
            return 0;
        }

        return discoveryCraft.BaseCraft.cost;
    }

    public Boolean IsMasteryRecipe()
    {
        if (IsCraftSelected) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            return craftMessage.IsMastery;
        }
        else {
            return false;
        }
    }

    public Boolean IsMaxMasteryLevel()
    {
        if (IsCraftSelected) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            return ItemMasteryManager.Instance.IsMaxMasteryLevel(craftMessage.ProductItemId);
        }
        else {
            return false;
        }
    }

    public string GetMasteryNextLevelIcon()
    {
        if (IsCraftSelected) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            return craftMessage.CraftMasteryDataSource.MasteryNextLevelIcon;
        }
        else {
            return null;
        }
    }

    public int GetMasteryCurrentProgress()
    {
        if (IsCraftSelected) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            return craftMessage.CraftMasteryDataSource.MasteryCurrentProgress;
        }
        else {
            return -1;
        }
    }

    public int GetMasteryNextThreshold()
    {
        if (IsCraftSelected) {
            AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
            return craftMessage.CraftMasteryDataSource.MasteryNextThreshold;
        }
        else {
            return -1;
        }
    }

    /// <summary>
    /// Current progress divided by the next threshold; for example, 3 of 10 gives 0.3.
    /// </summary>
    public float GetMasteryProgress() {
        return (float) GetMasteryCurrentProgress() / GetMasteryNextThreshold();
    }

    /// <summary>
    /// Zero in the same cases as GetDiscoveryCost; otherwise it is the discovery craft's Maturity.
    /// </summary>
    public int GetDiscoveryTime() {
        AppCraftMessage discoveryCraft = GetValidDiscoveryCraft();
        if (discoveryCraft == null) {
            return 0;
        }

        return discoveryCraft.BaseCraft.Maturity;
    }

    /// <summary>
    /// Null for a known recipe, so discovery cost and time are only shown for recipes that have not
    /// been learned yet.
    /// </summary>
    private AppCraftMessage GetValidDiscoveryCraft() {
        if (IsCraftSelected) {
            if (Singleton<DiscoveryManager>.Instance.IsKnownRecipe(SelectedCraftId)) {
                return null;
            }

            return Singleton<DiscoveryManager>.Instance.DiscoveryCraftForRecipe(SelectedCraftId);
        }

        return null;
    }

    /// <summary>
    /// Sums the buy-now favor cost of each part; for example, parts costing 3 and 5 give 8.
    /// </summary>
    public int GetCraftPerformCost() {
        var cost = 0;
        foreach (var part in this._partsForCooking) {
            cost += part.BuyNowFavorCost;
        }

        return cost;
    }

    /// <summary>
    /// Assumes a craft is selected; the event reports this cell and recipe, and the dialog is then
    /// hidden.
    /// </summary>
    public void PerformCraft()
    {
        CraftStarted(_cellId, SelectedCraftId);
        DismissDialog();
    }

    public void PurchasePartsForCraft()
    {
        // The same total that GetCraftPerformCost shows, so the player pays the price that was
        // displayed.
        var missingCost = GetCraftPerformCost();
        if (CurrencyManager.Instance.CheckIfUserCanAfford(missingCost, CurrencyManager.CurrencyType.FAVORPOINTS)) {
            if (CurrencyManager.Instance.SpendCurrency(missingCost, CurrencyManager.CurrencyType.FAVORPOINTS)) {
                // The change event is tagged as a mixing purchase for mixed-ingredient recipes and
                // as a cooking purchase otherwise.
                int meterId = AppBuyAllItemsChangeEventSource.COOKING;
                if (IsMixedIngredientCraft()) {
                    meterId = AppBuyAllItemsChangeEventSource.MIXING;
                }
                Belsavel.Core.ChangeEvents.BuyAllItemsChangeEventMessage changeEvent = new Belsavel.Core.ChangeEvents.BuyAllItemsChangeEventMessage(meterId);
                changeEvent.itemIds = new List<int>();
                changeEvent.quantities = new List<int>();

                if (IsCraftSelected) {
                    changeEvent.targetItemId = _craftList[SelectedCraftIndex].BaseCraft.craftId;
                }
                // itemIds and quantities are parallel lists with one entry per purchased item, and
                // each part is granted after its items are recorded.
                foreach (var part in _partsForCooking) {
                    foreach (var itemMessage in part.PurchaseItemList) {
                    changeEvent.itemIds.Add(itemMessage.itemId);
                    changeEvent.quantities.Add(itemMessage.Quantity);
                    }

                    part.GrantAll();
                }

                ChangeEventController.Instance.AddChangeEvent(changeEvent);

                // Refresh
                Refresh();
                _collectionViewController.Refresh(true);
            }
        }
        else {
            // Only the shortfall is passed on, so the gems dialog asks for the missing amount
            // rather than the full cost.
            int remainingCost = CurrencyManager.Instance.CurrencyMissing(missingCost, CurrencyManager.CurrencyType.FAVORPOINTS);
            JalneLioIAPTrackData logData = S8Logger.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
            if (logData != null) {
            logData.ViewDetail = kTrackingViewDetail;
            logData.TargetItemId = SelectedCraftId;
            }
            var controller = new NotEnoughGemsViewController(remainingCost, logData);
            NotEnoughGemsViewController.Present(controller, ViewPresentation.Immediate);
        }
    }

    /// <summary>
    /// Finds the first missing part and tries, in order, the grocer, an appliance cell for the
    /// ingredient, a market-source message, or the matching ingredient row. Without a default
    /// storage cell, or with nothing missing, it only refreshes.
    /// </summary>
    public void GetMissingIngredient() {
        var defaultStorageCell = BoardStorageManager.Instance.GetDefaultStorageCell();
        if (defaultStorageCell == null) {
            // Refresh to get back in sync with state of items, just in-case.
            Refresh();
            return;
        }
        var missingParts = _partsForCooking.GetMissingParts();
        if (!missingParts.IsEmpty()) {
            List<AppItemMessage> missingItemMessages = new List<AppItemMessage>();
            foreach (var part in missingParts) {
                // Loads the item data for each missing part so that it can be ranked by its
                // ingredient data.
                missingItemMessages.Add(AppItemList.Instance.LoadById(part.PartId));
            }

            //sort parts by build maturity
            missingItemMessages.Sort((AppItemMessage x, AppItemMessage y) => {
                var xIngredientItem = x.IngredientItem;
                var yIngredientItem = y.IngredientItem;
                if (!(x.IsIngredient) || xIngredientItem == null) {
                    return 1;
                }
                if (!(y.IsIngredient) || yIngredientItem == null) {
                    return -1;
                }
                if (xIngredientItem.BuildMaturity < yIngredientItem.BuildMaturity) {
                    return 1;
                }
                else if (xIngredientItem.BuildMaturity > yIngredientItem.BuildMaturity) {
                    return -1;
                }
                else {
                    return 0;
                }
            });

            _showMissingIngredientSource = false;
            AppItemMessage missingItem = missingItemMessages.GetFirst();
            int missingItemId = missingItem.ItemId;
            // Maps the missing item to the item id that the storage cell uses to get more of it;
            // the grocer handles it if that id is a grocer order.
            int grocerItemId = defaultStorageCell.GetMoreItemId(missingItemId);
            if (GrocerOrderRegistry.ContainsItemId(grocerItemId)) {
                OpenGrocerDialogForItem(missingItem);
            }
            else {
                if (missingItem.IsIngredient) {
                    // Looks for a board cell whose appliance type matches the ingredient's type
                    // mask.
                    AppCellMessage ingredientCell = Singleton<AppBoard>.Instance.GetCellWithApplianceType(missingItem.IngredientItem.IngredientTypeMask);
                    if (ingredientCell != null) {
                        Target targetCell = Target.GetCellWithCellId(ingredientCell.BaseCell.cellId);
                        ShowMissingIngredientSource(targetCell.transform);
                    }
                    else {
                        // No appliance to show ingredient, show item source
                        _missingIngredientApplianceId = FindItemSourceInfo(missingItem.ItemId);

                        // Dialog to show ingredient only source
                        Action primaryAction = HighlightToMarketAppliance;
                        MessageViewController message = new MessageViewController(AppSharedStrings.FailMessageTitle,
                                                                                  AppSharedStrings.FailMessageBodySourceNotFoundForIngredients,
                                                                                  "MessageDialog",
                                                                                  null, //defaultAction
                                                                                  null, // secondaryAction
                                                                                  primaryAction,
                                                                                  null); //secondaryActionText
                        MessageViewController.Present(message, ViewPresentation.Immediate);
                    }
                }
                else {
                    // Ingredient rows follow the order of _partsForCooking, so the part's index
                    // selects its row, and out-of-range results are skipped.
                    int ingredientIndex = _partsForCooking.IndexOfPart(missingItemId);
                    if (ingredientIndex >= 0 && ingredientIndex < _ingredientViewControllerPool.Count) {
                        CookingIngredientViewController ingredientController = _ingredientViewControllerPool[ingredientIndex];
                        ingredientController.OnSelect(null);
                    }
                }
            }
        }
        else {
            // Refresh to get back in sync with state of items, just in-case.
            Refresh();
        }
    }

    void HighlightToMarketAppliance() {
        if (_missingIngredientApplianceId > 0) {
            DismissDialog();

            GameActionHighlightItemInMarket targetAction = new GameActionHighlightItemInMarket(_missingIngredientApplianceId);
            targetAction.Execute();
        }
    }

    /// <summary>
    /// Looks up the storage cell's get-more item id for the ingredient, or returns 0 if there is no
    /// default storage cell.
    /// </summary>
    int FindItemSourceInfo(int ingredientId) {
        var defaultStorageCell = BoardStorageManager.Instance.GetDefaultStorageCell();
        if (defaultStorageCell == null) {
            return 0;
        }

        return defaultStorageCell.GetMoreItemId(ingredientId);
    }

    void OpenGrocerDialogForItem(AppItemMessage missingItem) {
        // Reorders the shared grocer model around the missing item before it is shown.
        GrocerInventoryModel grocerInventoryModel = GrocerInventoryManager.Instance.ReorderSharedGrocerModel(missingItem.ItemId);
        if (grocerInventoryModel.IsCurrentGrocerBuilt) {
            // The same model is passed for both constructor arguments.
            GrocerViewController grocerController = new GrocerViewController(grocerInventoryModel, grocerInventoryModel);
            GrocerViewController.Present(grocerController, ViewPresentation.Immediate);
        }
        else {
            // Dialog to repair grocer
            Target grocerCell = Target.GetCellWithCellId(grocerInventoryModel.CurrentGrocerCellId);
            _sourceGrocerCellTransform = grocerCell.transform;

            // The message names both the grocer's item and the missing ingredient.
            string message = string.Format(AppSharedStrings.FailMessageBodyRepairGrocerForIngredients, grocerCell.item.Name, missingItem.BaseItem.name);
            Action primaryAction = MoveToSourceGrocer;
            MessageViewController messageController = new MessageViewController(AppSharedStrings.FailMessageTitle,
                                                                                message,
                                                                                "MessageDialog",
                                                                                null, //defaultAction
                                                                                null, // secondaryAction
                                                                                primaryAction,
                                                                                null); //secondaryActionText
            MessageViewController.Present(messageController, ViewPresentation.Immediate);
       }
    }

    void MoveToSourceGrocer() {
        ShowMissingIngredientSource(_sourceGrocerCellTransform);
    }

    /// <summary>
    /// Hides the dialog and stores the target; CameraUndoZoomedToPositionFinished does the actual
    /// camera move later.
    /// </summary>
    void ShowMissingIngredientSource(Transform cellTransform) {
        DismissDialog();

        _showMissingIngredientSource = true;
        _sourceCellTransform = cellTransform;
    }

    /// <summary>
    /// Centers the camera first and then highlights the cell with a downward arrow, with no offset
    /// and no travel time; the highlight is hidden afterwards.
    /// </summary>
    void MoveToSourceCell(Transform transform) {
        var highlightAction = new GameActionHighlightTransform(transform,        /* transform */
                                                               true,             /* hideHighlightAfter */
                                                               0.0f,             /* translationTime */
                                                               Direction.Down,   /* arrowDirection */
                                                               new Vector3());   /* offset */

        var moveAction = new GameActionCenterCameraOnTransform(transform, new Vector3());
        moveAction.Execute();
        highlightAction.Execute();
    }

    public void LearnTapped()
    {
        CraftLearned(_cellId, SelectedCraftId, DismissDialog);
    }

    public void OpenMasteryInfoView()
    {
        // Assumes a craft is selected; an index of -1 throws here.
        AppCraftMessage craftMessage = _craftList[SelectedCraftIndex];
        var controller = new CraftMasteryInfoViewController(craftMessage.ProductItemId);
        CraftMasteryInfoViewController.Present(controller, ViewPresentation.Immediate);
    }

    public void DismissDialog()
    {
        // Only hides the view; cleanup happens in OnViewDismiss when the view reports that it was
        // dismissed.
        _cookingView.GetComponent<ReusableView>().Hide();
    }
}
}
