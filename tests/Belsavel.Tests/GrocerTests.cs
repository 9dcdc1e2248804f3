using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Grocer;
using Belsavel.Quests;
using Belsavel.UI;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    /// <summary>A game test that may start from an edited saved state and reads what reached the server.</summary>
    public abstract class PlayerStateTest : GameTest
    {
        /// <summary>Starts from the saved state with each (old, new) text pair replaced.</summary>
        protected void UsePlayer(params string[] replacements)
        {
            // Replacements apply in order to the whole file text, so a later pair can match text
            // that an earlier one produced.
            string player = File.ReadAllText(GameServerStandIn.Instance.PlayerFile);
            for (int i = 0; i < replacements.Length; i += 2)
            {
                // Fails the test when the old text is absent, since Replace would otherwise leave
                // the state unchanged without notice; an odd count of arguments runs past the end
                // of the array.
                Assert.Contains(replacements[i], player);
                player = player.Replace(replacements[i], replacements[i + 1]);
            }
            string file = Path.Combine(Path.GetTempPath(), "player-" + GetType().Name + ".json");
            File.WriteAllText(file, player);
            GameServerStandIn.Instance.PlayerFile = file;
        }

        /// <summary>The last change event of the type the server received, or null.</summary>
        protected static T Sent<T>() where T : class
        {
            // Matches on the message type's name and takes the most recent entry, so a test sees
            // the last send of that kind.
            GameServerStandIn.ReceivedChangeEvent sent = GameServerStandIn.Instance.ChangeEvents.FindLast(e => e.Name == typeof(T).Name);
            // The recorded payload is deserialized with protobuf into the message type; null means
            // nothing of that type was sent.
            return sent == null ? null : ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(sent.Payload));
        }

        protected static int Stored(int itemId)
        {
            return BoardStorageManager.Instance.GetNumberInStorage(itemId);
        }
    }

    public class GrocerTests : PlayerStateTest
    {
        private static GrocerShopBehaviour Grocer(int itemId)
        {
            return CellOf(itemId).GetComponent<GrocerShopBehaviour>();
        }

        /// <summary>Taps the grocer and returns the controller of the popup's middle (current) grocer.</summary>
        private static GrocerElementViewController OpenPopup(int itemId)
        {
            // The popup opens on the shop at CurrentShopIndex, so the view carrying that index
            // belongs to the grocer just tapped.
            Tap(CellOf(itemId));
            int current = GrocerInventoryManager.Instance.SharedGrocerModel.CurrentShopIndex;
            // First throws when no view carries the index, failing the test instead of returning
            // null.
            GrocerElementView shown = Object.FindObjectsOfType<GrocerElementView>().First(view => view.Index == current);
            return Field<GrocerElementViewController>(shown, "_controller");
        }

        private static GrocerRepairView OpenRepair()
        {
            // Level 3 moves grocer 620 into its under-construction state, where a tap opens the
            // repair dialog instead of the locked one.
            UserLevelManager.SetLevel(3);
            Run(0.1f);
            Tap(CellOf(620));
            return Find<GrocerRepairView>();
        }

        [Fact]
        public void RegistryListsTheGrocersByBaseItemWithTheBuiltOnesFirst()
        {
            StartGame();

            // Cells 9 and 10 are listed in that order. Item 611, the upgraded form of the grocer
            // at cell 9, also resolves to that cell, and item 200 resolves to no grocer.
            Assert.Equal(new ulong[] { 9, 10 }, GrocerOrderRegistry.GrocerOrderList.Select(e => e.cellId));
            Assert.Equal(9ul, GrocerOrderRegistry.GrocerOrderWithItemId(611).cellId);
            Assert.Null(GrocerOrderRegistry.GrocerOrderWithItemId(200));
            // Only one of the two shops is built in the starting state.
            Assert.Equal(1, GrocerInventoryManager.Instance.SharedGrocerModel.NumberOfAvailableShops);
        }

        [Fact]
        public void TapOpensThePopupTheLockedDialogOrTheRepairDialogByState()
        {
            StartGame();
            Assert.NotNull(Grocer(610).GetComponent<ShowGrocerPopupOnSelected>());
            Assert.NotNull(Grocer(620).GetComponent<ShowLockedDialogOnSelected>());

            Tap(CellOf(610));
            Assert.NotNull(Find<GrocerView>());
            Tap(CellOf(620));
            Assert.NotNull(Find<GrocerLockedView>());

            // Raising the level needs a frame before the grocer's state behaviour changes.
            UserLevelManager.SetLevel(3);
            Run(0.1f);
            Assert.Equal(typeof(GrocerIsUnderConstructionStateBehaviour), Grocer(620).CurrentStateType);
            Tap(CellOf(620));
            Assert.NotNull(Find<GrocerRepairView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void RepairBuysTheMissingPartWithGemsSpendsItAndStartsTheBuild()
        {
            StartGame();
            GrocerRepairView view = OpenRepair();

            // Buying the missing part 1201 costs 2 gems (20 to 18) and is reported with source
            // 1003.
            view.OnBuyAllClicked();
            Run(0.1f);
            Assert.Equal(18, UserInfo.Instance.FavorAmount);
            Assert.Equal(1003, Sent<BuyAllItemsChangeEventMessage>().source);
            Assert.Equal(1, Stored(1201));

            // Repair consumes the part, closes the dialog and starts the build. It also shows a
            // progress bar and schedules a category 2 reminder due in 8 to 10 seconds.
            view.OnRepairClicked();
            Run(0.2f);
            Assert.NotNull(Sent<BuildConstructableChangeEventMessage>());
            Assert.Equal(0, Stored(1201));
            Assert.Null(Find<GrocerRepairView>());
            Assert.Equal(typeof(GrocerIsBeingBuiltStateBehaviour), Grocer(620).CurrentStateType);
            Assert.NotNull(Find<ProgressBarView>());
            AppScheduleLocalNotification reminder = Grocer(620).GetScheduledNotification().Single();
            Assert.Equal(2, reminder.Category);
            Assert.InRange(reminder.TimeRemaining, 8, 10);
        }

        [Fact]
        public void RepairWithoutGemsForTheMissingPartShowsTheGemUpsellAndDoesNotBuild()
        {
            UsePlayer("\"favorAmount\": 20", "\"favorAmount\": 1");
            StartGame();
            GrocerRepairView view = OpenRepair();

            view.OnBuyAllClicked();
            // Both clicks happen before any frame; with 1 gem the purchase fails, the upsell
            // shows, and no build event follows.
            view.OnRepairClicked();
            Run(0.2f);

            Assert.NotNull(Find<NotEnoughCurrencyView>());
            Assert.Equal(1, UserInfo.Instance.FavorAmount);
            Assert.Null(Sent<BuildConstructableChangeEventMessage>());
            Assert.Equal(typeof(GrocerIsUnderConstructionStateBehaviour), Grocer(620).CurrentStateType);
        }

        [Theory]
        [InlineData(20, 17)]
        [InlineData(2, 2)]
        public void SpeedUpOnTheBuildSliderEndsTheBuildForGems(int gems, int gemsLeft)
        {
            // The second pair puts one part 1201 in saved storage so the repair needs no gems and
            // only the speed-up is charged.
            UsePlayer("\"favorAmount\": 20", "\"favorAmount\": " + gems, "\"1103\": 2}", "\"1103\": 2, \"1201\": 1}");
            StartGame();
            OpenRepair().OnRepairClicked();
            Run(0.2f);
            Tap(CellOf(620));

            Find<GrocerRepairProgressView>().OnSpeedUpRepairClicked();
            Run(0.3f);

            Assert.Equal(gemsLeft, UserInfo.Instance.FavorAmount);
            // Speeding up costs 3 gems (20 to 17); with 2 the gems stay, the upsell shows, and the
            // build keeps running.
            bool paid = gems > gemsLeft;
            Assert.Equal(paid, Sent<FertilizeBuildingChangeEventMessage>() != null);
            Assert.Equal(!paid, Find<NotEnoughCurrencyView>() != null);
            Assert.Equal(paid ? typeof(GrocerNeedsClickStateBehaviour) : typeof(GrocerIsBeingBuiltStateBehaviour), Grocer(620).CurrentStateType);
        }

        [Fact]
        public void TapAfterTheBuildMaturesFinishesItAndOpensTheNewGrocersOwnGoods()
        {
            UsePlayer("\"1103\": 2}", "\"1103\": 2, \"1201\": 1}");
            StartGame();
            Assert.Equal(9ul, OpenPopup(610).Model.CellId);
            // The first popup is closed so that the later tap on grocer 620 opens its own page.
            Click(Field<Button>(Find<GrocerView>(), "_closeButton"));
            OpenRepair().OnRepairClicked();
            // Eleven seconds outlast the build, which then waits for a tap in the needs-click
            // state.
            Run(11f);
            Assert.Equal(typeof(GrocerNeedsClickStateBehaviour), Grocer(620).CurrentStateType);

            Tap(CellOf(620));
            Assert.NotNull(Sent<TapOnConstructedCellChangeEventMessage>());
            Assert.Equal(typeof(GrocerIsFullyBuiltStateBehaviour), Grocer(620).CurrentStateType);

            // The finished grocer becomes cell 10 and sells items 1102 and 1103.
            GrocerElementViewController shown = OpenPopup(620);
            Assert.Equal(10ul, shown.Model.CellId);
            Assert.Equal(new[] { 1102, 1103 }, shown.Model.GrocerItems.Select(i => i.ItemId));
            Assert.Empty(Errors);
        }

        [Fact]
        public void LockedDialogShowsTheLevelLeftToReach()
        {
            StartGame();
            Tap(CellOf(620));
            GrocerLockedView view = Find<GrocerLockedView>();

            // At level 1 the dialog shows both requirements, the level one locked and the
            // expansion one checked.
            Assert.True(Field<GameObject>(view, "_requirementLevelAndExpansionContainer").activeSelf);
            Assert.True(Field<GameObject>(view, "_bothRequirementLevelLockImage").activeSelf);
            Assert.True(Field<GameObject>(view, "_bothRequirementExpansionCheckImage").activeSelf);
            view.OnCloseTapped();
            Run(0.5f);
            Assert.Null(Find<GrocerLockedView>());

            // The same locked view serves the order board of item 650, which has only a level
            // requirement and its own title.
            OrderBoardLockedViewController.Present(new OrderBoardLockedViewController(AppItemList.Instance.LoadById(650)), ViewPresentation.Immediate);
            Run(0.1f);
            view = Find<GrocerLockedView>();
            Assert.True(Field<GameObject>(view, "_requirementLevelContainer").activeSelf);
            Assert.Equal("Order Board", Field<FontController>(view, "_questTitleText").text);
            Assert.Empty(Errors);
        }

        [Fact]
        public void GrocerStaysLockedAtItsLevelUntilTheRestaurantIsExpanded()
        {
            // Empties the saved expansion dictionary so expansion 5 was never made, leaving the
            // level met but the expansion missing.
            UsePlayer("\"data\": {\"5\": {\"expansionId\": 5, \"matureTime\": 0, \"expansionState\": 1}}", "\"data\": {}");
            StartGame();
            UserLevelManager.SetLevel(3);
            Run(0.1f);

            Assert.Equal(typeof(GrocerIsLockedStateBehaviour), Grocer(620).CurrentStateType);
            Tap(CellOf(620));
            GrocerLockedView view = Find<GrocerLockedView>();
            Assert.True(Field<GameObject>(view, "_bothRequirementLevelCheckImage").activeSelf);
            Assert.True(Field<GameObject>(view, "_bothRequirementExpansionGoButton").activeSelf);
            // The go button and the text point the player at the one expansion still needed.
            Assert.Equal("Expand your restaurant 1 times", Text(view, "_bothRequirementExpansionText"));
        }

        [Fact]
        public void PopupPagesBetweenTheOpenGrocersAndOpensAtTheGrocerOfAnIngredient()
        {
            // Sets level 3 and marks grocer 620 as already built, so both shops are open in the
            // popup.
            UsePlayer("\"level\": 1,", "\"level\": 3,", "\"itemId\": 620, \"craftId\": 0, \"secondaryItemId\": 0, \"startTime\": 0, \"isConstructable\": true", "\"itemId\": 620, \"craftId\": 0, \"secondaryItemId\": 0, \"startTime\": 0, \"isConstructable\": false");
            StartGame();
            GrocerInventoryModel shops = GrocerInventoryManager.Instance.SharedGrocerModel;
            Tap(CellOf(610));
            GrocerView popup = Find<GrocerView>();
            Assert.Equal(9ul, shops.CurrentGrocerCellId);
            // The storage label reads used over capacity, 8 of 20 in this state.
            Assert.Equal("8/20", Field<FontController>(popup, "_storageLabel").text);

            // The next and previous buttons page between cells 9 and 10.
            Click(Field<Button>(popup, "_nextButton"));
            Assert.Equal(10ul, shops.CurrentGrocerCellId);
            Click(Field<Button>(popup, "_previousButton"));
            Assert.Equal(9ul, shops.CurrentGrocerCellId);
            Click(Field<Button>(popup, "_closeButton"));
            Run(0.5f);
            Assert.Null(Find<GrocerView>());

            // Reordering by ingredient opens the popup at the grocer for it: 1102 at cell 10 and
            // 1103 at cell 9.
            Assert.Equal(10ul, GrocerInventoryManager.Instance.ReorderSharedGrocerModel(1102).CurrentGrocerCellId);
            Assert.Equal(9ul, GrocerInventoryManager.Instance.ReorderSharedGrocerModel(1103).CurrentGrocerCellId);
            Assert.Empty(Errors);
        }

        [Fact]
        public void IngredientsAreBoughtRestockedWithGemsAndUnlocked()
        {
            StartGame();
            GrocerElementViewController grocer = OpenPopup(610);

            grocer.OnItemTapped(0);
            Run(0.1f);
            // One purchase of item 1100 costs 2 cash (500 to 498) and raises its stored count from
            // 4 to 5.
            Assert.Equal(498, UserInfo.Instance.Cash);
            Assert.Equal(5, Stored(1100));
            Assert.Equal(1100, Sent<PurchaseIngredientChangeEventMessage>().ingredientId);

            // Four more purchases sell out a stock of five, starting the item's restock timer.
            for (int i = 0; i < 4; i++)
            {
                grocer.OnItemTapped(0);
            }
            Assert.True(grocer.Model.GrocerItems[0].GetTimeUntilRestock() > 0);
            // Tapping a sold-out item restocks it for gems, 20 to 10, and resets its used count to
            // 0.
            grocer.OnItemTapped(0);
            Run(0.1f);
            Assert.Equal(10, UserInfo.Instance.FavorAmount);
            Assert.NotNull(Sent<PurchaseIngredientSpeedUpChangeEventMessage>());
            Assert.Equal(0, grocer.Model.GrocerItems[0].InventoryUsed);

            int cash = UserInfo.Instance.Cash;
            grocer.OnItemTapped(1);
            Run(0.1f);
            Assert.True(QuestManager.Instance.LoadQuestById(2).IsComplete);
            // The expected cash nets a 25 charge against a 20 gain as quest 2 completes. Favor and
            // food end at 9, with 7 of item 1101 stored.
            Assert.Equal(new[] { cash - 25 + 20, 9, 9, 7 }, new[] { UserInfo.Instance.Cash, UserInfo.Instance.FavorAmount, UserInfo.Instance.Food, Stored(1101) });
            Assert.NotNull(Sent<UnlockIngredientChangeEventMessage>());
            // The unlocked item now has a user record under grocer 610.
            Assert.Equal(1101, UserGrocerItemDictionary.Instance[610, 1101].ItemId);
            Assert.Empty(Errors);
        }

        [Theory]
        [InlineData("\"cash\": 500", "\"cash\": 0", false)]
        [InlineData("\"1100\": 4", "\"1100\": 16", true)]
        public void PurchaseWithoutCashOrPantrySpaceShowsWhatIsMissing(string from, string to, bool pantryFull)
        {
            UsePlayer(from, to);
            StartGame();
            int tomatoes = Stored(1100);

            OpenPopup(610).OnItemTapped(0);
            Run(0.2f);

            // Neither case changes storage or sends a purchase: 0 cash shows the currency upsell,
            // and 16 of item 1100 shows the storage-full view.
            Assert.Equal(tomatoes, Stored(1100));
            Assert.NotNull(pantryFull ? (Object)Find<StorageFullView>() : Find<NotEnoughCurrencyView>());
            Assert.Null(Sent<PurchaseIngredientChangeEventMessage>());
        }

        [Fact]
        public void SoldOutGrocerRestocksOnItsTimerWhenThePlayerLacksGems()
        {
            UsePlayer("\"favorAmount\": 20", "\"favorAmount\": 0");
            StartGame();
            GrocerElementViewController grocer = OpenPopup(610);
            // Five taps sell out the stock (stored count 4 to 9), and the sixth asks for gems the
            // player lacks.
            for (int i = 0; i < 6; i++)
            {
                grocer.OnItemTapped(0);
            }
            Run(0.2f);
            Assert.NotNull(Find<NotEnoughCurrencyView>());
            Assert.Equal(9, Stored(1100));
            AppScheduleLocalNotification reminder = Grocer(610).GetScheduledNotification().Single();
            // The grocer schedules a category 1 reminder whose id is the sold-out item.
            Assert.Equal(new[] { 1, 1100 }, new[] { reminder.Category, reminder.Id });

            Click(Field<Button>(Find<GrocerView>(), "_closeButton"));
            Run(0.5f);
            // Closing the popup lets the grocer enter its restocking state; 26 seconds later it is
            // fully built again and sells.
            Assert.Equal(typeof(GrocerStateRestockingStateBehaviour), Grocer(610).CurrentStateType);
            Run(26f);
            Assert.Equal(typeof(GrocerIsFullyBuiltStateBehaviour), Grocer(610).CurrentStateType);
            Assert.True(grocer.Model.PurchaseGrocerItem(grocer.Model.GrocerItems[0]));
        }

        [Fact]
        public void UpgradeBuysThePartsWithGemsAndUpgradesTheGrocer()
        {
            StartGame();
            GrocerElementViewController grocer = OpenPopup(610);
            grocer.OnUpgradeTapped();
            Run(0.1f);
            GrocerUpgradeView view = Find<GrocerUpgradeView>();

            view.OnBuyAllTapped();
            Run(0.1f);
            // Buying the upgrade parts costs 8 gems (20 to 12) and is reported with source 1004.
            Assert.Equal(12, UserInfo.Instance.FavorAmount);
            Assert.Equal(1004, Sent<BuyAllItemsChangeEventMessage>().source);

            view.OnUpgradeTapped();
            Run(0.2f);
            Assert.Equal(611, Sent<UpgradeCellChangeEventMessage>().upgradedItemId);
            Assert.Equal(611, CellOf(611).ItemId);
            // Upgrading replaces item 610 with 611 on the same cell 9, spends 120 cash and both
            // parts, and raises MaxStock to 8.
            Assert.Equal(new[] { 380, 0, 0 }, new[] { UserInfo.Instance.Cash, Stored(1200), Stored(1201) });
            Assert.Equal(8, grocer.Model.MaxStock);
            Assert.Equal(611, GrocerOrderRegistry.GrocerOrderWithCellId(9).itemId);
            Assert.Null(Find<GrocerUpgradeView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void UpgradeWithPartsMissingAndNoGemsLeavesTheGrocerAsItIs()
        {
            UsePlayer("\"favorAmount\": 20", "\"favorAmount\": 0");
            StartGame();
            OpenPopup(610).OnUpgradeTapped();
            Run(0.1f);
            GrocerUpgradeView view = Find<GrocerUpgradeView>();

            // Both clicks happen before a frame; with no gems the parts cannot be bought, so the
            // grocer stays 610 and no cash is spent.
            view.OnBuyAllTapped();
            view.OnUpgradeTapped();
            Run(0.2f);

            Assert.NotNull(Find<NotEnoughCurrencyView>());
            Assert.Equal(610, Grocer(610).ItemId);
            Assert.Null(Sent<UpgradeCellChangeEventMessage>());
            Assert.Equal(500, UserInfo.Instance.Cash);
        }

        [Fact]
        public void GrocerDataFromTheServerReplacesTheShopsStock()
        {
            StartGame();
            long now = TimeUtils.Now;
            var update = new Dictionary<string, object>
            {
                { "UserGrocerItems", JToken.Parse("{\"data\": {\"610\": {\"data\": {\"1100\": {\"itemId\": 1100, \"inventoryUsed\": 5, \"lastRestockTime\": " + now + "}}}}}") }
            };
            GameContextController.UpdateGameContext(update);

            GrocerElementInventoryModel model = Grocer(610).GrocerModel;
            // Only the pushed item is blocked; the grocer's third item can still be bought.
            Assert.False(model.CanPurchaseGrocerItem(model.GrocerItems[0]));
            Assert.True(model.CanPurchaseGrocerItem(model.GrocerItems[2]));
        }
    }
}
