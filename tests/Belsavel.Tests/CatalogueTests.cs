/*
 * Checks the item and craft catalogues loaded at start: level unlocks, categories, grocer stock,
 * appliance types, store flags, prices and sales, placement limits per level, unlock gates,
 * speed-up pricing, recipe discovery, time-limited releases, and how shop tabs and category slots
 * order their items. Most tests query the catalogue singletons directly after start-up; those that
 * need views start for 2.5 s and drive the cooking dialog or the shop through its controls.
 * Several tests raise the player's level or move the server time partway through and check that
 * the answers change with it.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    public class CatalogueTests : GameTest
    {
        private static AppItemMessage Item(int itemId)
        {
            return AppItemList.Instance.LoadById(itemId);
        }

        private static AppCraftMessage Craft(int craftId)
        {
            return AppCraftList.Instance.LoadById(craftId);
        }

        /// <summary>
        /// Sorted ids, so the asserts do not depend on the order the catalogue returns items in.
        /// </summary>
        private static int[] Ids(IEnumerable<AppItemMessage> items)
        {
            return items.Select(i => i.ItemId).OrderBy(id => id).ToArray();
        }

        /// <summary>The rows of the open cooking view, in row order, as "name" or "name (locked)".</summary>
        private static CookingRowView[] Rows()
        {
            return Find<CookingView>().GetComponentsInChildren<CookingRowView>().OrderBy(r => r.Index).ToArray();
        }

        private static string RowName(CookingRowView row)
        {
            return Field<FontController>(row, "_nameLabel").text + (Field<GameObject>(row, "_lockedOverlay").activeSelf ? " (locked)" : "");
        }

        /// <summary>
        /// Selects the tab whose Index equals slot (Single throws if none or several match) and
        /// lists its items in Index order, suffixed from the active state of the lock container and
        /// the sale tag. Setting isOn alone runs no handler, because the UnityEvent&lt;bool&gt; in
        /// UnityEngine.Events here offers no AddListener, so OnCategoryChanged is called by hand.
        /// </summary>
        private static string[] ShopTab(int slot)
        {
            ShopCategoryItemView tab = Object.FindObjectsOfType<ShopCategoryItemView>().Single(c => c.Index == slot);
            Field<Toggle>(tab, "_toggle").isOn = true;
            tab.OnCategoryChanged(true);
            Run(0.1f);
            return Object.FindObjectsOfType<ShopItemView>().OrderBy(v => v.Index)
                .Select(v => Field<FontController>(v, "_shopItemName").text + (Field<GameObject>(v, "_lockedContainer").activeSelf ? " (locked)" : "")
                    + (Field<Image>(v, "_saleTagImage").gameObject.activeSelf ? " (sale)" : "")).ToArray();
        }

        [Fact]
        public void CatalogueAnswersItemQueriesFromTheLoadedData()
        {
            StartGame();
            AppItemList items = AppItemList.Instance;

            // Item 660 unlocks at level 2; items 620 and 1002 unlock at level 3.
            Assert.Equal(new[] { 660 }, Ids(items.GetItemsUnlockedForLevel(2)));
            Assert.Equal(new[] { 620, 1002 }, Ids(items.GetItemsUnlockedForLevel(3)));
            Assert.Equal(30, items.GetCategoryIdForItemId(300));
            // An unknown id gives -1 for the category and null from LoadById rather than an
            // exception.
            Assert.Equal(-1, items.GetCategoryIdForItemId(9999));
            Assert.Null(items.LoadById(9999));
            // Item 1103 is sold by both grocers.
            Assert.Equal(new[] { 1100, 1101, 1103 }, Ids(items.GetIngredientsForGrocer(1)));
            Assert.Equal(new[] { 1102, 1103 }, Ids(items.GetIngredientsForGrocer(2)));
            Assert.Equal(new[] { 200 }, Ids(items.GetApplianceItemsOfType((int)ApplianceType.Stove)));
            // Of these eight items, 400 and 710 are the store items.
            Assert.Equal(new[] { 400, 710 }, Ids(new[] { 400, 710, 1100, 610, 1200, 1000, 11, 10 }.Select(Item).Where(i => i.IsStoreItem)));
            // Item 710 is priced at 3 favor points.
            Assert.Equal(CurrencyManager.CurrencyType.FAVORPOINTS, Item(710).GetCurrencyType());
            Assert.Equal(3, Item(710).GetCurrencyCost());
            Assert.True(Item(500).IsOnSale);
        }

        [Fact]
        public void PlacementLimitRisesWithLevelAndComesFromTheChainBase()
        {
            StartGame();
            AppItemMessage counter = Item(300);

            // Counter 300 allows 2 at level 1 and 4 at level 3; at level 1 the player is already
            // at that maximum, and level 3 is the next change.
            Assert.Equal(2, counter.LimitForLevel(1));
            Assert.Equal(4, counter.LimitForLevel(3));
            Assert.True(counter.PlacedMaxNumberForLevel());
            Assert.Equal(3, counter.NextLevelForLimitChange());
            // Item 601 goes from 1 to 2 at level 4; item 400 has no limit, shown as int.MaxValue.
            Assert.Equal(1, Item(601).LimitForLevel(1));
            Assert.Equal(2, Item(601).LimitForLevel(4));
            Assert.Equal(4, Item(601).NextLevelForLimitChange());
            Assert.Equal(int.MaxValue, Item(400).LimitForLevel(1));
            Assert.Equal(3, Item(620).NextLevelForLimitChange());

            // At level 3 the counter is below its new limit and no later level changes it, which
            // NextLevelForLimitChange reports as int.MaxValue.
            UserInfo.Instance.Level = 3;
            Assert.False(counter.PlacedMaxNumberForLevel());
            Assert.Equal(int.MaxValue, counter.NextLevelForLimitChange());
        }

        [Fact]
        public void UnlockGatesFollowLevelTaskUnlocksAndStorage()
        {
            StartGame();
            AppItemMessage plant = Item(660);

            // Item 660 starts locked and out of the store; one in storage makes it visible, and
            // UnlockItem with its id as a string unlocks it.
            Assert.False(plant.IsUnlocked);
            Assert.False(plant.IsVisibleInStore());
            BoardStorageManager.Instance.StoreBoardItem(660);
            Assert.True(plant.IsVisibleInStore());
            UserInfo.Instance.UnlockItem("660");
            Assert.True(plant.IsUnlocked);

            // Craft 4 is locked until level 3, and once unlocked it still cannot be crafted
            // without its ingredients.
            Assert.True(Craft(1).CanCraft());
            Assert.False(Craft(4).IsUnlocked());
            UserInfo.Instance.Level = 3;
            Assert.True(Craft(4).IsUnlocked());
            Assert.False(Craft(4).HasIngredients());
            Assert.False(Craft(4).CanCraft());
        }

        [Fact]
        public void SpeedUpIsProratedAndFreeUnderTheThreshold()
        {
            StartGame();
            AppCraftMessage burger = Craft(2);

            // Worked costs: FertilizeCost of 4 is free, 5 costs 4, and both 8 and 100 cost 5.
            Assert.Equal(new[] { 0, 4, 5, 5 }, new long[] { 4, 5, 8, 100 }.Select(burger.FertilizeCost));
            // The same call with 0 instead of 25 as the third argument gives 0 instead of 6.
            Assert.Equal(6, CurrencyConverterFactory.GetFactory().ProratedFertilizeCost(100, 10, 25, 2));
            Assert.Equal(0, CurrencyConverterFactory.GetFactory().ProratedFertilizeCost(100, 10, 0, 2));
        }

        [Fact]
        public void LearningTheBurgerAtTheStoveDiscoversItsRecipe()
        {
            StartGame(2.5f);
            Tap(CellOf(200));
            CookingView view = Find<CookingView>();
            // Row 1 is the burger; learning it takes 30 of the 500 coins and sets the stove to
            // craft 3 while recipe 2 is still unknown.
            Click(Field<Button>(Rows()[1], "_button"));
            Click(Field<Button>(view, "_learnButton"));

            Assert.Equal(3, CellOf(200).CellInfo.BaseCell.craftId);
            Assert.Equal(470, UserInfo.Instance.Cash);
            Assert.False(DiscoveryManager.Instance.IsKnownRecipe(2));

            // After 4.5 s the harvest tap makes recipe 2 known and shows the learned view.
            Run(4.5f);
            Tap(CellOf(200));
            Assert.True(DiscoveryManager.Instance.IsKnownRecipe(2));
            Assert.NotNull(Find<CookingRecipeLearnedView>());
            Assert.Empty(Errors);
        }

        /// <summary>
        /// Records the craft id of each discovery event while attached; the test attaches it before
        /// unlocking and detaches before checking.
        /// </summary>
        private class DiscoveryListener : IEventListener
        {
            public readonly List<int> Heard = new List<int>();
            public void AttachToEvents() { EventManager.AttachListenerToEvent(DiscoveryEvent.GetSharedEvent(), this); }
            public void DetachFromEvents() { EventManager.DetachListenerForEvent(DiscoveryEvent.GetSharedEvent(), this); }
            public void OnEventReceived(IEvent e) { Heard.Add(((DiscoveryEvent)e).DiscoveryCraftId); }
        }

        [Fact]
        public void DiscoveryUnlocksOnlyANewRecipeOfADiscoveryCraft()
        {
            StartGame();
            DiscoveryManager discovery = DiscoveryManager.Instance;
            DiscoveryListener listener = new DiscoveryListener();
            listener.AttachToEvents();

            // Recipe 2 and discovery craft 3 point to each other; recipe 1 has no discovery craft.
            Assert.Equal(3, discovery.DiscoveryCraftForRecipe(2).BaseCraft.craftId);
            Assert.Null(discovery.DiscoveryCraftForRecipe(1));
            Assert.Equal(2, discovery.CraftLearnedByDiscovery(3).BaseCraft.craftId);
            // UnlockCraftIfNecessary is true once, for craft 3; crafts 1 and 99 and a repeated
            // call for 3 give false.
            Assert.False(discovery.UnlockCraftIfNecessary(1));
            Assert.False(discovery.UnlockCraftIfNecessary(99));
            Assert.True(discovery.UnlockCraftIfNecessary(3));
            Assert.False(discovery.UnlockCraftIfNecessary(3));
            listener.DetachFromEvents();

            // Exactly one event was heard, for craft 3, and 5 crafts now count as discovered.
            Assert.Equal(new[] { 3 }, listener.Heard);
            Assert.True(discovery.IsKnownRecipe(2));
            Assert.Equal(5, discovery.UniqueDiscoveredCraftsCount);
        }

        [Fact]
        public void EspressoMachineDropsTheLimitedRecipeWhenItsWindowEnds()
        {
            StartGame(2.5f);
            Tap(CellOf(201));
            // Hot Cocoa is craft 11, the time-limited recipe; Espresso and Roasted Beans are
            // crafts 10 and 12.
            Assert.Equal(new[] { "Hot Cocoa", "Espresso", "Roasted Beans" }, Rows().Select(RowName));
            Find<CookingView>().GetComponent<ReusableView>().Hide();
            Run(0.5f);

            // Server time is set one second before the release ends: craft 11 is active, then
            // inactive but not yet expired 1.5 s later, and expired after one more second.
            long end = Craft(11).ReleaseEndTime;
            TimeUtils.SyncServerTime(end - 1);
            Assert.True(Craft(11).IsActive);
            Run(1.5f);
            Assert.False(Craft(11).IsActive);
            Assert.False(Craft(11).IsExpired());
            Run(1f);
            Assert.True(Craft(11).IsExpired());
            // Once expired, the machine's craft list holds only crafts 10 and 12, and the reopened
            // dialog drops Hot Cocoa.
            Assert.Equal(new[] { 10, 12 }, ApplianceCraftList.Instance.GetCraftListForApplianceType(ApplianceType.Expresso).Select(c => c.BaseCraft.craftId));

            Tap(CellOf(201));
            Assert.Equal(new[] { "Espresso", "Roasted Beans" }, Rows().Select(RowName));
        }

        [Fact]
        public void ReleaseStartsTheSecondAfterItsStartTime()
        {
            StartGame();
            long start = Craft(11).BaseCraft.releaseStartTime;

            // A release is not active at its exact start time but is one second after it.
            TimeUtils.SyncServerTime(start);
            Assert.False(Craft(11).IsActive);
            TimeUtils.SyncServerTime(start + 1);
            Assert.True(Craft(11).IsActive);
            Assert.True(Craft(1).IsActive);
            Assert.False(Craft(2).IsExpired());
        }

        [Fact]
        public void ShopListsBuyableItemsFirstAndSalesAhead()
        {
            StartGame(2.5f);
            // Opens the shop from the HUD so ShopTab can switch its tabs.
            Find<HUDView>().OnShopButtonPressed();
            Run(0.2f);

            // Tab 2 lists the chair, on sale, ahead of the table; tab 1 puts the buyable stove
            // first and the locked items after it, in an order the test does not fix.
            Assert.Equal(new[] { "Chair (sale)", "Table" }, ShopTab(2));
            string[] kitchen = ShopTab(1);
            Assert.Equal("Stove", kitchen[0]);
            Assert.Equal(new[] { "Counter (locked)", "Espresso Machine (locked)" }, kitchen.Skip(1).OrderBy(n => n));
            Assert.Empty(Errors);
        }

        [Fact]
        public void SlotListsSortLockedBeforeMaxedAndFindItemSlots()
        {
            StartGame();
            AppCategorySlotList slots = AppCategorySlotList.Instance;

            // Slot 3 puts 710 first and 660, 620, 600 last, and leaves doors out.
            List<AppItemMessage> decor = slots.GetSortedShopItemsForCategorySlot(3);
            Assert.Equal(710, decor[0].ItemId);
            Assert.Equal(new[] { 660, 620, 600 }, decor.Skip(decor.Count - 3).Select(i => i.ItemId));
            Assert.DoesNotContain(decor, i => i.IsDoor);
            // GetItemIndex gives an item's position within a slot, or -1 when the slot lacks it.
            Assert.Equal(0, slots.GetItemIndex(2, 500));
            Assert.Equal(-1, slots.GetItemIndex(2, 200));

            // Featured items follow the level: 620 joins at level 3.
            Assert.Equal(new[] { 660, 710 }, slots.GetFeaturedItems().Select(i => i.ItemId));
            UserInfo.Instance.Level = 3;
            Assert.Equal(new[] { 660, 710, 620 }, slots.GetFeaturedItems().Select(i => i.ItemId));

            // Slot per item: 660 in 0, 200 in 1, 610 in 3; item 1100 and the unknown 9999 are in
            // none.
            Assert.Equal(new[] { 0, 1, 3, -1, -1 }, new[] { 660, 200, 610, 1100, 9999 }.Select(slots.GetCategorySlotIndexForItemId));
        }
    }
}
