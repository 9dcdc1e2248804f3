using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.UI;
using GameServer;
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    /// <summary>The pantry: its storage dialog, grid, tooltip, discard, upgrade and the storage-full slider.</summary>
    public class StorageTests : GameTest
    {
        /// <summary>
        /// Names of the change events sent so far, in sending order; tests compare the whole array,
        /// so an extra or reordered event fails them.
        /// </summary>
        private static string[] Events()
        {
            return GameServerStandIn.Instance.ChangeEvents.Select(e => e.Name).ToArray();
        }

        /// <summary>
        /// Every grid cell on screen, sorted by Index because FindObjectsOfType gives no order;
        /// index 0 is the tomato stack, which the discard test relies on.
        /// </summary>
        private static StorageCollectionItemView[] Grid()
        {
            return Object.FindObjectsOfType<StorageCollectionItemView>().OrderBy(c => c.Index).ToArray();
        }

        /// <summary>The pantry's storage dialog, opened by a tap on it.</summary>
        private StorageView OpenPantry()
        {
            StartGame(2.5f);
            Tap(CellOf(600));
            return Find<StorageView>();
        }

        [Fact]
        public void TapOnPantryShowsStorage_BuyAllAndUpgrade()
        {
            StorageView view = OpenPantry();
            int closed = 0;
            System.Action onClosed = () => closed++;
            StorageViewController.OnStorageClosed += onClosed;

            // 8 of 20 slots are used; the buy-all price of 6 gems has to take the favor amount to
            // 14, so the game starts with 20.
            Assert.Equal("8/20", Text(view, "_storageTitleText"));
            Assert.True(Field<GameObject>(view, "_buyAllButton").activeSelf);
            Assert.Equal("6", Text(view, "_buyAllText"));
            view.OnBuyAllTapped();
            Assert.Equal(14, UserInfo.Instance.FavorAmount);
            Assert.True(Field<GameObject>(view, "_upgradeButton").activeSelf);
            // With the parts bought, the upgrade replaces item 600 by 601 on the same cell 8,
            // doubles capacity to 40 and uses up the bricks (1200) held in storage.
            view.OnUpgradeStorageTapped();
            Run(0.5f);

            Assert.Equal(8UL, CellOf(601).CellId);
            Assert.Equal("8/40", Text(view, "_storageTitleText"));
            Assert.True(Field<GameObject>(view, "_upgradeMaxContainer").activeSelf);
            Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(1200));
            Assert.Equal(new[] { "BuyAllItemsChangeEventMessage", "UpgradeCellChangeEventMessage" }, Events());
            // The payload of the second recorded event is a protobuf
            // UpgradeCellChangeEventMessage; its cell id, old item id and new item id must be 8,
            // 600 and 601.
            UpgradeCellChangeEventMessage upgrade = ProtoBuf.Serializer.Deserialize<UpgradeCellChangeEventMessage>(
                new System.IO.MemoryStream(GameServerStandIn.Instance.ChangeEvents[1].Payload));
            Assert.Equal(new[] { 8, 600, 601 }, new[] { (int)upgrade.cellChangeEventMessage.cellId, upgrade.cellChangeEventMessage.itemId, upgrade.upgradedItemId });
            view.OnCloseTapped();
            Run(0.5f);
            // The static event outlives the test, so the handler is detached once the close has
            // been counted.
            StorageViewController.OnStorageClosed -= onClosed;
            Assert.Null(Find<StorageView>());
            Assert.Equal(1, closed);
            Assert.Empty(Errors);
        }

        [Fact]
        public void GridListsTheStacks_ASelectedStackShowsItsSource()
        {
            OpenPantry();

            StorageCollectionItemView[] grid = Grid();
            // Stack amounts in index order are 4 tomatoes and then two stacks of 2, making 8 in
            // all and matching the 8/20 title; below the discard threshold no remove button shows.
            Assert.Equal(new[] { "4", "2", "2" }, grid.Select(c => Text(c, "_amountLabel")));
            Assert.All(grid, c => Assert.False(Field<GameObject>(c, "_removeButton").activeSelf));
            // Coffee beans come from more than one grocer (mask 3): the first of them is the source.
            grid[2].OnSelect(null);
            Run(0.1f);
            Assert.Equal("From Produce Stand", Text(Find<ItemToolTipView>(), "_itemLabel"));
            grid[2].OnDeselect(null);
            Run(0.1f);
            Assert.Null(Find<ItemToolTipView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void DiscardAStackOnceStorageIsNearlyFull()
        {
            StartGame(2.5f);
            // Adding 8 tomatoes to the 4 already stored makes 12 and fills the pantry to 16/20,
            // enough for the remove buttons to appear.
            BoardStorageManager.Instance.StoreBoardItem(1100, 8, true);
            Tap(CellOf(600));
            StorageView view = Find<StorageView>();

            StorageCollectionItemView tomatoes = Grid()[0];
            Assert.True(Field<GameObject>(tomatoes, "_removeButton").activeSelf);
            tomatoes.OnRemoveItemTapped();
            Run(0.1f);
            StorageDiscardView confirm = Find<StorageDiscardView>();
            Assert.Equal("Tomato", Text(confirm, "_titeLabel"));
            Assert.Equal("12", Text(confirm, "_amountLabel"));
            confirm.OnDiscardTapped();
            Run(0.5f);

            Assert.Null(Find<StorageDiscardView>());
            Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(1100));
            // Discarding all 12 tomatoes leaves the two stacks of 2, so the title reads 4/20.
            Assert.Equal("4/20", Text(view, "_storageTitleText"));
            Assert.Equal(new[] { "DiscardIngredientChangeEventMessage" }, Events());
            Assert.Empty(Errors);
        }

        [Fact]
        public void StorageFullSliderOpensTheStorage()
        {
            StartGame(2.5f);
            int dismissed = 0;
            // The slider is presented directly; its upgrade button must hide it, call the supplied
            // callback once and open the pantry's storage dialog, still at 8/20.
            StorageFullViewController.Present(new StorageFullViewController(() => dismissed++), ViewPresentation.Immediate);
            Run(0.1f);
            StorageFullView slider = Find<StorageFullView>();
            Assert.True(slider.gameObject.activeInHierarchy);

            slider.OnUpgradeTapped();
            Run(0.5f);
            Assert.False(slider.gameObject.activeInHierarchy);
            Assert.Equal(1, dismissed);
            Assert.Equal("8/20", Text(Find<StorageView>(), "_storageTitleText"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void CapacityDiscardRulesAndUpgradeParts()
        {
            StartGame(2.5f);
            StorageCellBehaviour pantry = CellOf(600).GetComponent<StorageCellBehaviour>();

            // Capacity: 8 of 20 stored, so 13 more do not fit and 12 do (16/20 is the 0.8 threshold).
            Assert.False(BoardStorageManager.Instance.StoreBoardItem(1101, 13, true));
            // Storage is still at 8/20, under the threshold, so discarding is off and DiscardItem
            // refuses.
            Assert.False(pantry.IsDiscardingEnabled);
            Assert.False(pantry.DiscardItem(1100, 1));
            // Bricks kept in the infinite storage are listed but never counted or discarded.
            BoardStorageManager.Instance.Model.storages[AppStorageModel.kInfiniteStorageId].data[1200] = 2;
            Assert.True(BoardStorageManager.Instance.StoreBoardItem(1101, 12, true));
            Assert.True(pantry.IsDiscardingEnabled);
            Assert.Equal(4, pantry.CurrentTotalItemCount);
            Assert.Equal(20, pantry.CurrentStorageCount);
            // Only 4 tomatoes (1100) are held, so discarding 5 fails and discarding 4 succeeds;
            // bricks (1200) are refused because they sit in the infinite storage.
            Assert.False(pantry.DiscardItem(1100, 5));
            Assert.False(pantry.DiscardItem(1200, 1));
            Assert.True(pantry.DiscardItem(1100, 4));

            // Upgrade: refused while a part is missing; a plank short, buying all costs its 2 gems.
            Assert.False(pantry.UpgradeStorage());
            Assert.Equal(2, pantry.BuyAllCost);
            // Spending 19 leaves too little favor for the 2-gem buy-all, so buy-all opens the
            // not-enough-currency view and buys no plank.
            CurrencyManager.Instance.SpendCurrency(19, CurrencyManager.CurrencyType.FAVORPOINTS);
            new StorageViewController(pantry).OnBuyAllTapped();
            Run(0.1f);
            Assert.NotNull(Find<NotEnoughCurrencyView>());
            Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(1201));
            // Storing the missing plank (1201) by hand completes the parts; the upgrade then turns
            // the pantry into item 601 with capacity 40, uses up the bricks and planks, and leaves
            // no further upgrade.
            BoardStorageManager.Instance.StoreBoardItem(1201, 1, false);
            Assert.False(pantry.NeedsParts);
            Assert.True(pantry.UpgradeStorage());
            Assert.Equal(601, pantry.Cell.ItemId);
            Assert.Equal(40, pantry.GetCapacity());
            Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(1200) + BoardStorageManager.Instance.GetNumberInStorage(1201));
            Assert.False(pantry.HasUpgrade);
            Run(0.1f);
            // Only the discard and the upgrade are sent; the refused attempts produce no events.
            Assert.Equal(new[] { "DiscardIngredientChangeEventMessage", "UpgradeCellChangeEventMessage" }, Events());
        }
    }
}
