/*
 * Checks the reward system: the factory that StartGame installs, experience levelling, and loot
 * dropped when the game records change events. RewardAreaTest holds the helpers shared by the
 * quest and reward tests, built on GameTest's Find, Field, Tap and Run. Cook taps an appliance
 * twice, once to start the recipe and again after the wait to collect, so callers must wait long
 * enough for the dish to finish.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Rewards;
using Belsavel.UI;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    /// <summary>What the reward, order board and quest tests share: a view's fields and cooking as a player does.</summary>
    public abstract class RewardAreaTest : GameTest
    {
        protected static void Press(Component view, string button)
        {
            // Reads the view's Button field of the given name and clicks it, as a player's press
            // on that button would.
            Click(Field<Button>(view, button));
        }

        protected static T[] FindAll<T>() where T : UnityEngine.Object
        {
            // Returns every active loaded object of type T in no set order, so callers pick by
            // Index or by text, not by position.
            return UnityEngine.Object.FindObjectsOfType<T>();
        }

        /// <summary>Taps the appliance, cooks the recipe of the list's row, waits and collects the dish.</summary>
        protected static void Cook(int applianceItemId, int row, float seconds)
        {
            Tap(CellOf(applianceItemId));
            CookingViewController cooking = Field<CookingViewController>(Find<CookingView>(), "_controller");
            // OnCraftTapped picks the row and PerformCraft starts it; seconds must cover the
            // recipe's cooking time for the second tap to collect, and the tests use 6 for row 0
            // on the stove.
            cooking.OnCraftTapped(row);
            cooking.PerformCraft();
            Run(seconds);
            Tap(CellOf(applianceItemId));
            Run(0.5f);
        }

        protected static int Stored(int itemId)
        {
            return BoardStorageManager.Instance.GetNumberInStorage(itemId);
        }
    }

    public class RewardTests : RewardAreaTest
    {
        [Fact]
        public void StartSetsTheAppFactoryWhoseRewardsPutExperienceFirstWithSounds()
        {
            StartGame();

            // StartGame installs AppRewardFactory, which orders an order slot's rewards as
            // experience, then cash, and gives each reward its sound and sprite names.
            Assert.IsType<AppRewardFactory>(RewardFactoryManager.GetFactory());
            var rewards = OrderBoardManager.Instance.GetOrderSlotForIndex(0).Rewards;
            Assert.IsType<ExperienceReward>(rewards[0]);
            Assert.IsType<CashReward>(rewards[1]);
            Assert.Equal("sfx_collect_xp.ogg", rewards[0].InteractiveSoundName);
            Assert.Equal("icon_coin_256x256.png", rewards[1].DisplaySpriteNameLarge);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ExperienceRaisesTheLevelAtEachThresholdOfTheSchedule()
        {
            StartGame();
            // Levels follow experience totals: 19 points stay at level 1, the 20th point reaches
            // level 2, and 45 more, 65 in all, reach level 3.
            new ExperienceReward(19).Apply();
            Assert.Equal(1, UserInfo.Instance.Level);
            new ExperienceReward(1).Apply();
            Assert.Equal(2, UserInfo.Instance.Level);
            new ExperienceReward(45).Apply();
            Assert.Equal(3, UserInfo.Instance.Level);
            Assert.Equal(65, UserInfo.Instance.Experience);
        }

        [Fact]
        public void RestockingWithGemsDropsLootBesideTheStand()
        {
            StartGame(2.5f);
            Tap(CellOf(610));
            GrocerElementViewController grocer = Field<GrocerElementViewController>(Find<GrocerElementView>(), "_controller");
            // Five purchases of row 0 drop nothing; the sixth is the gem restock, which stores one
            // of item 1201 and records the speed-up change event.
            for (int i = 0; i < 5; i++)
            {
                grocer.OnItemTapped(0);
            }
            Assert.Equal(0, Stored(1201));
            grocer.OnItemTapped(0);
            Run(0.1f);

            Assert.Equal(1, Stored(1201));
            Assert.Contains(GameServerStandIn.Instance.ChangeEvents, e => e.Name == "PurchaseIngredientSpeedUpChangeEventMessage");
            // The floating label is found by its text and must lie within half a unit of the stand
            // across the ground and within 0.2 of the floor.
            FloatingTextView text = Array.Find(FindAll<FloatingTextView>(), view => Field<FontController>(view, "_label").text == "Plank: x1");
            Vector3 stand = CellOf(610).transform.position;
            Assert.InRange(text.transform.position.x, stand.x - 0.5f, stand.x + 0.5f);
            Assert.InRange(text.transform.position.z, stand.z - 0.5f, stand.z + 0.5f);
            Assert.InRange(text.transform.position.y, 0f, 0.2f);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ChangeEventsDropOnlyTheLootOfTheirKindAndItem()
        {
            StartGame();
            // The events are added straight to the controller: the speed-up event for item 1102
            // and the unlock event drop no item 1201, while the customer-tap event drops one item
            // 1200, so loot depends on both the event kind and its item.
            ChangeEventController.Instance.AddChangeEvent(new PurchaseIngredientSpeedUpChangeEventMessage(10, 1102, 3));
            ChangeEventController.Instance.AddChangeEvent(new UnlockIngredientChangeEventMessage(9, 1101));
            Assert.Equal(0, Stored(1201));
            ChangeEventController.Instance.AddChangeEvent(new LootCustomerCTATappedChangeEventMessage(11));
            Assert.Equal(1, Stored(1200));
            Assert.Equal(0, Stored(1201));
        }
    }
}
