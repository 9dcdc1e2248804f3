/*
 * Checks the first tutorial against a player file in which counter cell 3 holds 3 soups. While the
 * tutorial runs, the HUD is hidden and fast catch-up simulation is off; then the soup is sold and
 * both come back. A finished step listed in the file keeps the tutorial from running again. The
 * last tests check what in-app purchase tracking sends to the JalneLio endpoint and which tracker
 * data lookups give null.
 */
using System.IO;
using System.Linq;
using Analytics;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.JalneLio;
using Belsavel.Tutorials;
using Belsavel.UI;
using GameServer;
using Store;
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>The player file with 3 soups on the first counter and the given tutorial steps done.</summary>
        internal static void PlayerWithSoupOnACounter(string doneSteps)
        {
            string file = Path.Combine(Path.GetTempPath(), "belsavel-" + Path.GetRandomFileName() + ".json");
            string player = File.ReadAllText(GameServerStandIn.Instance.PlayerFile)
                .Replace("\"unlockedItems\": []", "\"unlockedItems\": [" + doneSteps + "]")
                .Replace("\"cellId\": 3, \"itemId\": 300, \"craftId\": 0, \"secondaryItemId\": 0, \"startTime\": 0, \"isConstructable\": false, \"x\": 4, \"z\": 6, \"rotation\": 0}, \"quantity\": 0",
                         "\"cellId\": 3, \"itemId\": 300, \"craftId\": 0, \"secondaryItemId\": 1000, \"startTime\": 0, \"isConstructable\": false, \"x\": 4, \"z\": 6, \"rotation\": 0}, \"quantity\": 3");
            File.WriteAllText(file, player);
            GameServerStandIn.Instance.PlayerFile = file;
        }

        private static CounterCellBehaviour SoupCounter()
        {
            return Object.FindObjectsOfType<CounterCellBehaviour>().Single(c => c.CellId == 3);
        }

        [Fact]
        public void TutorialHidesTheHudAndStopsCatchUpThenSellsTheCounterFood()
        {
            PlayerWithSoupOnACounter("");
            StartGame(0.5f);
            Assert.True(TutorialManager.Instance.IsUserInTutorial());
            Assert.Equal(HUDStack.State.Hidden, HUDStack.Instance.CurrentState);
            Assert.True(Find<HUDView>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hidden"));
            // At 0.5 seconds the tutorial has started but has not sold anything yet, so the
            // counter still has its 3 orders.
            Assert.True(FastSimulationManager.disabled);
            Assert.Equal(3, SoupCounter().TotalOrderQuantity);
            int cash = UserInfo.Instance.Cash;

            // After one more second the counter is empty, cash has risen and favor has dropped
            // below 20 with a fertilize craft sent, and the HUD and catch-up are back.
            Run(1f);
            Assert.NotEqual(HUDStack.State.Hidden, HUDStack.Instance.CurrentState);
            Assert.False(FastSimulationManager.disabled);
            Assert.Equal(0, SoupCounter().TotalOrderQuantity);
            Assert.True(UserInfo.Instance.Cash > cash);
            Assert.True(UserInfo.Instance.FavorAmount < 20);
            Assert.Contains("FertilizeServingCraftChangeEventMessage", GameServerStandIn.Instance.ChangeEvents.Select(e => e.Name));

            Run(1f);
            Assert.False(TutorialManager.Instance.IsUserInTutorial());
            Assert.Empty(Errors);
        }

        [Fact]
        public void AFinishedStepIsNotRunAgain()
        {
            // TUTORIAL:1 among the unlocked items marks the step as done, so the game starts with
            // the HUD shown and no orders left on the counter.
            PlayerWithSoupOnACounter("\"TUTORIAL:1\"");
            StartGame(0.5f);

            Assert.NotEqual(HUDStack.State.Hidden, HUDStack.Instance.CurrentState);
            Assert.False(FastSimulationManager.disabled);
            Assert.Equal(0, SoupCounter().TotalOrderQuantity);
        }

        [Fact]
        public void AGemPurchaseFromTheSpeedUpUpsellIsTracked()
        {
            StartGame(2.5f);
            LevelTests.CookSoup();
            Tap(CellOf(200));
            // With no favor left, speeding up the craft opens the currency shop, and the purchase
            // made there must be tracked once with ViewDetail SpeedUp and TargetItemId 1000.
            UserInfo.Instance.FavorAmount = 0;
            Find<CraftingProgressView>().OnSpeedUpTapped();
            Run(0.2f);
            StoreStandIn.Instance.SetPaid("gems_small");
            Object.FindObjectsOfType<CurrencyShopItemView>().First(v => Field<FontController>(v, "_amountText").text == "20").OnBuyButtonPressed();
            Run(0.2f);

            JalneLioEndpoint.SentTrack row = JalneLioEndpoint.Sent.Single();
            Assert.Equal("com.belsavel.prod.iapv2", row.TrackId);
            Assert.Equal(new[] { "ViewDetail", "TargetItemId" }, row.Keys);
            Assert.Equal(new[] { "SpeedUp", "1000" }, row.Values);
        }

        [Fact]
        public void ACategoryWithoutTrackerGivesNoRow()
        {
            StartGame(0.5f);

            // An unknown category gives null, and so does a known category asked for with the
            // wrong track data type.
            Assert.Null(S8Logger.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.unknown"));
            Assert.Null(S8Logger.Instance.GetTrackDataWithCategory<LogPreAuthNotificationTrackData>(JalneLioIAPTracker.CAT_IAP));
        }
    }
}
