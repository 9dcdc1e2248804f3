/*
 * Exercises the shop from the HUD button through its tabs, the item grid, the locked-item dialog,
 * and placing a bought or stored item on the board. The helpers act as taps: TapTab and TapItem
 * turn a toggle on and call its handler, Items lists active item views in Index order, and Lifted
 * finds the one cell whose CellId is still 0, which is the item taken from the shop and not yet
 * placed. Lifting an item moves the game into EditableItemEditMode, so Dispose leaves whatever
 * mode is current, and listeners from one test do not reach the next.
 */
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.GameModes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    /// <summary>The shop slider, its tabs and item grid, the locked item dialog, and buying and placing an item.</summary>
    public class ShopTests : GameTest, System.IDisposable
    {
        /// <summary>Leaves the edit mode a test ended in, so its handlers' listeners do not outlive it.</summary>
        void System.IDisposable.Dispose()
        {
            GameModeManager.Instance.DisableCurrentGameMode();
            Dispose();
        }

        /// <summary>The game started and the shop opened from the HUD.</summary>
        private ShopView OpenShop()
        {
            StartGame(2.5f);
            Find<HUDView>().OnShopButtonPressed();
            Run(0.1f);
            return Find<ShopView>();
        }

        private static ShopItemView[] Items()
        {
            // Inactive views left from other tabs are filtered out and the rest are sorted by
            // Index, so the array follows the grid's visible order.
            return Object.FindObjectsOfType<ShopItemView>().Where(c => c.gameObject.activeInHierarchy).OrderBy(c => c.Index).ToArray();
        }

        private static ShopItemView Item(string name)
        {
            // Single throws if no item, or more than one, has this name, so a missing or doubled
            // item fails the test at this point.
            return Items().Single(c => Text(c, "_shopItemName") == name);
        }

        /// <summary>A player's tap on a tab: the toggle turns on and calls its handler.</summary>
        private static void TapTab(int index)
        {
            ShopCategoryItemView tab = Object.FindObjectsOfType<ShopCategoryItemView>().Single(c => c.Index == index);
            // The toggle is turned on before its handler is called, as a real tap would leave it
            // on by the time the handler runs.
            Field<Toggle>(tab, "_toggle").isOn = true;
            tab.OnCategoryChanged(true);
            Run(0.1f);
        }

        private static void TapItem(string name)
        {
            ShopItemView item = Item(name);
            Field<Toggle>(item, "_toggle").isOn = true;
            item.OnItemSelected(true);
            Run(0.1f);
        }

        /// <summary>The item lifted from the shop, not yet on the board.</summary>
        private static Cell Lifted()
        {
            // Placed cells have a nonzero CellId, so the only cell at 0 is the lifted item;
            // SingleOrDefault gives null when nothing is lifted and throws if two cells are.
            return Object.FindObjectsOfType<Cell>().SingleOrDefault(c => c.CellId == 0);
        }

        private static Button MoveButton(string name)
        {
            return Field<Button>(Find<ItemMoveView>(), name);
        }

        [Fact]
        public void ShopOpensFromTheHudWithTabsAndItems_AndCloses()
        {
            ShopView shop = OpenShop();

            // The shop has four tabs, the first showing the two decor items; opening the shop puts
            // the HUD into its edit state, and closing it undoes that.
            Assert.Equal(4, Object.FindObjectsOfType<ShopCategoryItemView>().Length);
            Assert.Equal(new[] { "Painting", "Potted Plant" }, Items().Select(c => Text(c, "_shopItemName")));
            Assert.Equal(HUDStack.State.Edit, HUDStack.Instance.CurrentState);
            shop.OnClosePressed();
            Run(0.1f);
            Assert.False(shop.gameObject.activeInHierarchy);
            Assert.NotEqual(HUDStack.State.Edit, HUDStack.Instance.CurrentState);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TabShowsItsItemsWithPriceStockAndLocks()
        {
            OpenShop();
            ShopCategoryItemView kitchen = Object.FindObjectsOfType<ShopCategoryItemView>().Single(c => c.Index == 1);
            Assert.Equal("Kitchen", Text(kitchen, "_categoryName"));
            // Storing a stove before its tab is opened makes the stove's row show the stored
            // count.
            BoardStorageManager.Instance.StoreBoardItem(200);

            TapTab(1);
            Assert.Equal(new[] { "Stove", "Espresso Machine", "Counter" }, Items().Select(c => Text(c, "_shopItemName")));
            ShopItemView stove = Item("Stove");
            Assert.Equal("150", Text(stove, "_priceLabel"));
            Assert.Equal("1 stored", Text(stove, "_storageQtyLabel"));
            // Each row shows its price and stored count; Espresso Machine shows the lock panel,
            // and Counter names the level that unlocks it.
            Assert.True(Field<GameObject>(stove, "_storageContainer").activeSelf);
            Assert.True(Field<GameObject>(Item("Espresso Machine"), "_lockedContainer").activeSelf);
            Assert.Equal("Level 3", Text(Item("Counter"), "_lockedLevelLabel"));
            TapTab(0);
            Assert.Equal("3", Text(Item("Painting"), "_priceLabel"));
            Assert.Equal("Level 2", Text(Item("Potted Plant"), "_lockedLevelLabel"));
            // Tab 3 lists the two decor items together with Dairy Shop and Pantry.
            TapTab(3);
            Assert.Equal(new[] { "Painting", "Potted Plant", "Dairy Shop", "Pantry" }, Items().Select(c => Text(c, "_shopItemName")));
            Assert.Empty(Errors);
        }

        [Fact]
        public void LockedItemTellsTheLevelOrTheLimit()
        {
            OpenShop();

            // Tapping a locked item lifts nothing and opens the locked dialog with its unlock
            // level.
            TapItem("Potted Plant");
            Assert.Null(Lifted());
            ShopItemLockedView locked = Find<ShopItemLockedView>();
            Assert.Equal("Potted Plant unlocks at level 2.", Text(locked, "_itemDescription"));
            locked.OnClosePressed();
            Run(0.1f);
            Assert.Null(Find<ShopItemLockedView>());
            TapTab(1);
            TapItem("Counter");
            // Counter is locked by count rather than level: the message says the limit is reached
            // and that level 3 allows more.
            Assert.Equal("You have as many Counter as you may have. Reach level 3 to place more.", Text(Find<ShopItemLockedView>(), "_itemDescription"));
            Find<ShopItemLockedView>().OnClosePressed();
            TapItem("Espresso Machine");
            // Espresso Machine shows Max as its unlock level.
            Assert.Equal("Max", Text(Find<ShopItemLockedView>(), "_unlockLevel"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void BuyAStove_ItStandsOnTheBoardAndIsPaidFor()
        {
            ShopView shop = OpenShop();
            TapTab(1);

            // Tapping an affordable item lifts a new cell with CellId 0 and enters edit mode; the
            // stove has no rotate button.
            TapItem("Stove");
            Cell stove = Lifted();
            Assert.Equal(typeof(EditableItemEditMode), GameModeManager.Instance.CurrentMode);
            Assert.True(shop.IsInEditState());
            Assert.False(MoveButton("_rotateButton").gameObject.activeSelf);
            // Moving the transform and then calling VerifyEnabled makes the move view recheck the
            // spot, which enables buying on the free square at 3, 5.
            stove.transform.position = new Vector3(3f, 0f, 5f);
            Find<ItemMoveView>().VerifyEnabled();
            Click(MoveButton("_buyButton"));

            // Buying pays 150 of the 500 cash, leaving 350; it gives the cell an id the board can
            // look up, sets its base cell to 3, 5, removes dragging and returns to LocalBoardMode.
            Assert.Equal(350, UserInfo.Instance.Cash);
            Assert.Equal(typeof(LocalBoardMode), GameModeManager.Instance.CurrentMode);
            Assert.NotEqual(0UL, stove.CellId);
            Assert.Same(stove, Cell.GetCellWithCellId(stove.CellId));
            Assert.Equal(new[] { 3, 5 }, new[] { stove.CellInfo.BaseCell.x, stove.CellInfo.BaseCell.z });
            Assert.Null(stove.GetComponent<Belsavel.InputHandling.DraggableObjectAlongPlane>());
            Assert.False(Find<ItemMoveView>() != null && Find<ItemMoveView>().gameObject.activeInHierarchy);
            Assert.False(shop.IsInEditState());
            // With one stove bought, the stove row shows its lock panel.
            Assert.True(Field<GameObject>(Item("Stove"), "_lockedContainer").activeSelf);
            // Tapping the placed stove opens cooking, so it works as an appliance straight away.
            Tap(stove);
            Assert.NotNull(Find<CookingView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void PlacementRules_OccupiedSquareRotateCancelAndShortfalls()
        {
            OpenShop();
            TapTab(2);

            // A table turns and may not stand on another cell's square; another item takes its
            // place, and cancel takes that away unpaid.
            TapItem("Table");
            Cell table = Lifted();
            // Square 3, 3 is taken by another cell, so VerifyEnabled leaves buying disabled, and
            // clicking buy places nothing.
            table.transform.position = new Vector3(3f, 0f, 3f);
            Find<ItemMoveView>().VerifyEnabled();
            Assert.False(MoveButton("_buyButton").interactable);
            Click(MoveButton("_buyButton"));
            Assert.Equal(0UL, table.CellId);
            Assert.True(MoveButton("_rotateButton").gameObject.activeSelf);
            // Only items that can turn show the rotate button; one click turns the table 90
            // degrees, checked to within one decimal place.
            Click(MoveButton("_rotateButton"));
            Assert.Equal(90f, table.transform.rotation.eulerAngles.y, 1);
            // Tapping Chair while the table is lifted makes the chair the lifted cell; cancel
            // removes it and charges nothing, so cash stays at 500.
            TapItem("Chair");
            Assert.Equal(500, Lifted().ItemId);
            Click(MoveButton("_cancelButton"));
            Run(0.1f);
            Assert.Null(Lifted());
            Assert.Equal(typeof(LocalBoardMode), GameModeManager.Instance.CurrentMode);
            Assert.Equal(500, UserInfo.Instance.Cash);

            // Short of coins: the coins upsell, nothing placed; short of gems: the gems upsell.
            CurrencyManager.Instance.SpendCurrency(470, CurrencyManager.CurrencyType.CASH);
            TapItem("Table");
            Lifted().transform.position = new Vector3(1f, 0f, 1f);
            Click(MoveButton("_buyButton"));
            Assert.NotNull(Find<NotEnoughCurrencyView>());
            Assert.Equal(0UL, Lifted().CellId);
            Assert.Equal(30, UserInfo.Instance.Cash);
            Click(MoveButton("_cancelButton"));
            // Spending 18 gems leaves 2, below the Painting's price of 3, so a second currency
            // prompt opens while the first is still there, and the gems stay at 2.
            CurrencyManager.Instance.SpendCurrency(18, CurrencyManager.CurrencyType.FAVORPOINTS);
            TapTab(0);
            TapItem("Painting");
            Lifted().transform.position = new Vector3(1f, 0f, 1f);
            Click(MoveButton("_buyButton"));
            Assert.Equal(2, Object.FindObjectsOfType<NotEnoughCurrencyView>().Length);
            Assert.Equal(2, UserInfo.Instance.FavorAmount);
            // Closing the shop while an item is lifted drops the item and leaves edit mode.
            Find<ShopView>().OnClosePressed();
            Run(0.1f);
            Assert.Null(Lifted());
            Assert.Equal(typeof(LocalBoardMode), GameModeManager.Instance.CurrentMode);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AStoredItemIsPlacedWithoutPaying()
        {
            OpenShop();
            // With a chair in storage, placing a chair takes the stored one: the board's chair
            // count rises to 3, storage falls to 0 and cash stays at 500.
            BoardStorageManager.Instance.StoreBoardItem(500);
            TapTab(2);

            TapItem("Chair");
            Lifted().transform.position = new Vector3(1f, 0f, 1f);
            Click(MoveButton("_buyButton"));
            Assert.Equal(3, SharedBoard.Instance.GetCellsWithBaseItemId(500).Length);
            Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(500));
            Assert.Equal(500, UserInfo.Instance.Cash);
        }

        [Fact]
        public void MarketHighlightOpensTheShopAtTheItem()
        {
            StartGame(2.5f);

            // Item 1100 is not in the market, so the action reports false and opens nothing; item
            // 300 opens the shop with Counter third in the grid and an arrow shown.
            Assert.False(new HighLightItemInMarketAction().Perform(new[] { "highLightItemInMarket", "1100" }));
            Assert.Null(Find<ShopView>());
            Assert.True(new HighLightItemInMarketAction().Perform(new[] { "highLightItemInMarket", "300" }));
            Run(0.1f);
            Assert.Equal("Counter", Text(Items()[2], "_shopItemName"));
            Assert.NotNull(Find<Belsavel.Actions.HighlightArrow>());
            Find<ShopView>().OnClosePressed();
            Run(0.1f);

            // Category 60 with subcategory 0 is the Potted Plant, in the market, not the Pantry (60/1) on the board.
            Assert.True(new AppHighLightItemCategorySubcategoryQuestAction().Perform(new[] { "highLightItemCategorySubcategory", "60" }));
            Run(0.1f);
            Assert.True(Find<ShopView>().gameObject.activeInHierarchy);
            Assert.Equal("Potted Plant", Text(Items()[1], "_shopItemName"));
            Assert.Empty(Errors);
        }
    }
}
