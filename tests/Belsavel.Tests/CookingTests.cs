using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.UI;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    /// <summary>Cooking at the stove and espresso machine, the counters and recipe mastery.</summary>
    public class CookingTests : PlayerStateTest
    {
        private const int kStove = 200;
        private const int kEspressoMachine = 201;
        private const int kTomato = 1100;

        /// <summary>
        /// Favor points, the gems that pay for speed-ups, missing ingredients and favor quick
        /// sells.
        /// </summary>
        private static int Gems
        {
            get { return CurrencyManager.Instance.Balance(CurrencyManager.CurrencyType.FAVORPOINTS); }
        }

        private static int Cash
        {
            get { return CurrencyManager.Instance.Balance(CurrencyManager.CurrencyType.CASH); }
        }

        /// <summary>
        /// The cell record of the item's cell; craftId 0 means nothing is cooking, as after a
        /// harvest.
        /// </summary>
        private static CellMessage Record(int itemId)
        {
            return CellOf(itemId).CellInfo.BaseCell;
        }

        /// <summary>The player's button press; a hidden button cannot be pressed.</summary>
        internal static void Press(object view, string button)
        {
            Button b = Field<Button>(view, button);
            Assert.True(b.gameObject.activeInHierarchy, button + " is hidden");
            Click(b);
        }

        /// <summary>
        /// Visibility check without pressing, for asserting which buttons a recipe offers.
        /// </summary>
        private static bool Shows(object view, string button)
        {
            return Field<Button>(view, button).gameObject.activeInHierarchy;
        }

        /// <summary>Taps the appliance and picks the recipe in its cooking dialog.</summary>
        internal static CookingView OpenAndSelect(int applianceItemId, string recipe)
        {
            // The row is matched by its label text; First throws if no row has that name.
            Tap(CellOf(applianceItemId));
            CookingView view = Find<CookingView>();
            CookingRowView row = view.GetComponentsInChildren<CookingRowView>().First(r => Field<FontController>(r, "_nameLabel").text == recipe);
            Click(Field<Button>(row, "_button"));
            return view;
        }

        private static void Cook(int applianceItemId, string recipe)
        {
            Press(OpenAndSelect(applianceItemId, recipe), "_cookButton");
        }

        private static List<string> ChangeEvents
        {
            get { return GameServerStandIn.Instance.ChangeEvents.Select(e => e.Name).ToList(); }
        }

        [Fact]
        public void TapOnAReadyStoveOpensItsRecipesAndClosingUndoesIt()
        {
            StartGame(2.5f);
            // Opening the dialog pauses NPC navigation, switches the HUD to its currency state and
            // pulses the stove; closing reverses all three.
            Tap(CellOf(kStove));

            CookingView view = Find<CookingView>();
            Assert.Equal(new[] { "Tomato Soup", "Burger", "Pancakes" },
                view.GetComponentsInChildren<CookingRowView>().Select(r => Field<FontController>(r, "_nameLabel").text));
            Assert.True(NPCEventManager.IsNavigationPaused);
            Assert.Equal(HUDStack.State.Currency, HUDStack.Instance.CurrentState);
            Assert.NotNull(CellOf(kStove).GetComponent<CellPulseEffect>());

            Press(view, "_closeButton");

            Assert.Null(Find<CookingView>());
            Assert.False(NPCEventManager.IsNavigationPaused);
            Assert.Null(CellOf(kStove).GetComponent<CellPulseEffect>());
            Assert.NotEqual(HUDStack.State.Currency, HUDStack.Instance.CurrentState);
            Assert.Empty(Errors);
        }

        [Fact]
        public void RecipesHiddenAtTheStartShowAfterLevelUp()
        {
            StartGame(2.5f);
            // Hides craft 4, which the check below finds as Pancakes, below level 2; the dialog
            // opened at level 1 is closed before the level rises, and the one opened at level 2
            // must list it.
            AppCraftList.Instance.LoadById(4).BaseCraft.minVisibleLevel = 2;
            Tap(CellOf(kStove));
            Press(Find<CookingView>(), "_closeButton");

            UserInfo.Instance.Level = 2;
            Tap(CellOf(kStove));

            Assert.Contains(Find<CookingView>().GetComponentsInChildren<CookingRowView>(), r => Field<FontController>(r, "_nameLabel").text == "Pancakes");
        }

        [Fact]
        public void SelectingARecipeOffersWhatCanBeDoneWithIt()
        {
            StartGame(2.5f);

            // The burger is not yet known, so learning is offered, for 30 coins, and cooking is
            // not.
            CookingView view = OpenAndSelect(kStove, "Burger");
            Assert.True(Shows(view, "_learnButton"));
            Assert.False(Shows(view, "_cookButton"));
            Assert.Equal("30", Field<FontController>(view, "_learnCostLabel").text);

            // Tomato Soup is known and stocked: cook is offered, with its single ingredient
            // listed.
            view = OpenAndSelect(kStove, "Tomato Soup");
            Assert.True(Shows(view, "_cookButton"));
            Assert.False(Shows(view, "_learnButton"));
            Assert.Single(view.GetComponentsInChildren<CookingIngredientView>());

            // At level 1 Pancakes offers no action and lists no ingredients.
            view = OpenAndSelect(kStove, "Pancakes");
            Assert.False(Shows(view, "_cookButton") || Shows(view, "_learnButton") || Shows(view, "_buyIngredientsButton"));
            Assert.Empty(view.GetComponentsInChildren<CookingIngredientView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void CookingUsesTheIngredientsAndTheDishIsReadyAfterItsTime()
        {
            StartGame(2.5f);

            // Cooking Tomato Soup closes the dialog, sets craft 1 on the stove and takes 2 of the
            // 4 tomatoes; the start message names item 1000, the dish.
            Cook(kStove, "Tomato Soup");

            Assert.Null(Find<CookingView>());
            Assert.Equal(1, Record(kStove).craftId);
            Assert.Equal(2, BoardStorageManager.Instance.GetNumberInStorage(kTomato));
            Assert.Equal(1000, Sent<Belsavel.Game.ChangeEvents.StartCookingCraftChangeEventMessage>().cellChangeEventMessage.secondaryItemId);
            // The animator moves from Crafting to ReadyToHarvest to Idle after the harvest tap; an
            // NPC waypoint is added under the stove while cooking.
            Animator animator = CellOf(kStove).GetComponent<Animator>();
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Crafting"));
            Assert.NotNull(CellOf(kStove).GetComponentInChildren<ApplianceNPCWaypoint>());

            // 5.5 s covers the cook time; the harvest tap then clears the craft id.
            Run(5.5f);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("ReadyToHarvest"));
            Tap(CellOf(kStove));

            Assert.Equal(0, Record(kStove).craftId);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void NothingCooksWithoutIngredientsAKnownUnlockedRecipeOrDuringTheTutorial()
        {
            // One second into the game the cook press starts nothing; the direct StartCraft calls
            // run after 2.5 s in all, the start time the other tests use.
            StartGame(1f);
            Cook(kStove, "Tomato Soup");
            Assert.Equal(0, Record(kStove).craftId);
            Run(1.5f);

            CookingCellBehaviour stove = CellOf(kStove).GetComponent<CookingCellBehaviour>();
            // Each refusal has its own cause: recipe 2 is unknown; recipe 4, though flagged
            // discovered, is locked at level 1; recipe 1 needs 2 tomatoes and 1 is left after
            // removing 3.
            Assert.False(stove.StartCraft(2));
            DiscoveryGameContextModel.Instance[4] = true;
            Assert.False(stove.StartCraft(4));
            BoardStorageManager.Instance.RemoveBoardItem(kTomato, 3);
            Assert.False(stove.StartCraft(1));
            // Refusals take no coins from the 500 and send no StartCooking event.
            Assert.Equal(500, Cash);
            Assert.Empty(ChangeEvents.Where(e => e.StartsWith("StartCooking")));
        }

        [Fact]
        public void LearningARecipeCooksItsExperimentAndTheDishGoesToACounter()
        {
            StartGame(2.5f);

            Press(OpenAndSelect(kStove, "Burger"), "_learnButton");

            Assert.Null(Find<CookingView>());
            // 500 − 30 = 470 coins, and the stove runs craft 3, the burger's discovery experiment.
            Assert.Equal(470, Cash);
            Assert.Equal(3, Record(kStove).craftId);
            Run(4.5f);
            Tap(CellOf(kStove));

            Assert.True(Singleton<DiscoveryManager>.Instance.IsKnownRecipe(2));
            Assert.NotNull(Find<CookingRecipeLearnedView>());
            // The harvested experiment lands on exactly one counter as four servings of item 1001.
            CounterCellBehaviour counter = Object.FindObjectsOfType<CounterCellBehaviour>().Single(c => c.TotalOrderQuantity > 0);
            Assert.Equal(1001, counter.SecondaryItemId);
            Assert.Equal(4, counter.TotalOrderQuantity);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LearningWithTooFewCoinsOffersCoinsAndThenLearns()
        {
            StartGame(2.5f);
            // Leaves 10 coins, less than the 30 the lesson costs, so the learn press opens the
            // upsell and the stove stays idle.
            CurrencyManager.Instance.SpendCurrency(490, CurrencyManager.CurrencyType.CASH);

            Press(OpenAndSelect(kStove, "Burger"), "_learnButton");

            Assert.Equal(0, Record(kStove).craftId);
            NotEnoughCurrencyView upsell = Find<NotEnoughCurrencyView>();
            Assert.NotNull(upsell);
            // Buying the first coin pack carries out the pending lesson without a second learn
            // press.
            upsell.GetComponentsInChildren<CurrencyShopItemView>().First().OnBuyButtonPressed();
            Run(0.1f);

            Assert.Equal(3, Record(kStove).craftId);
            Assert.Empty(Errors);
        }

        [Fact]
        public void MissingIngredientsAreBoughtWithGemsWhenThePlayerHasThem()
        {
            StartGame(2.5f);
            // One tomato is left of the 2 needed and the gems are spent to 0; the missing tomato
            // costs 1 gem.
            BoardStorageManager.Instance.RemoveBoardItem(kTomato, 3);
            CurrencyManager.Instance.SpendCurrency(20, CurrencyManager.CurrencyType.FAVORPOINTS);
            CookingView view = OpenAndSelect(kStove, "Tomato Soup");
            Assert.False(Shows(view, "_cookButton"));
            Assert.Equal("1", Field<FontController>(view, "_buyIngredientsCostLabel").text);

            // With 0 gems the purchase opens the upsell and adds nothing; after 1 gem is added the
            // same press buys it, leaving 0 gems, 2 tomatoes and the cook button shown.
            Press(view, "_buyIngredientsButton");
            Assert.NotNull(Find<NotEnoughCurrencyView>());
            Assert.Equal(1, BoardStorageManager.Instance.GetNumberInStorage(kTomato));

            CurrencyManager.Instance.AddCurrency(1, CurrencyManager.CurrencyType.FAVORPOINTS);
            Press(view, "_buyIngredientsButton");
            Assert.Equal(0, Gems);
            Assert.Equal(2, BoardStorageManager.Instance.GetNumberInStorage(kTomato));
            Assert.True(Shows(view, "_cookButton"));
            Assert.Contains("BuyAllItemsChangeEventMessage", ChangeEvents);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AMissingIngredientLeadsToTheGrocerThatSellsIt()
        {
            StartGame(2.5f);
            // With no tomatoes at all, the get-ingredient button opens the grocer.
            BoardStorageManager.Instance.RemoveBoardItem(kTomato, 4);

            Press(OpenAndSelect(kStove, "Tomato Soup"), "_getIngredientButton");

            Assert.NotNull(Find<GrocerView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void AnIngredientShowsWhichGrocerSuppliesIt()
        {
            StartGame(2.5f);
            CookingIngredientView ingredient = OpenAndSelect(kStove, "Tomato Soup").GetComponentInChildren<CookingIngredientView>();
            // The label reads held/needed: 4 tomatoes held, 2 needed.
            Assert.Equal("4/2", Field<FontController>(ingredient, "_quantityLabel").text);

            // Selecting the ingredient, with no event data, shows its supplier; deselecting
            // removes the tooltip within 0.5 s.
            ingredient.OnSelect(null);
            Run(0.1f);
            Assert.Equal("From Produce Stand", Field<FontController>(Find<ItemToolTipView>(), "_itemLabel").text);

            ingredient.OnDeselect(null);
            Run(0.5f);
            Assert.Null(Find<ItemToolTipView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void AMissingIngredientOfAnUnbuiltGrocerAsksToOpenItFirst()
        {
            StartGame(2.5f);
            // Level 3 and the discovery flag for craft 4 make Pancakes available, while its milk
            // comes from a grocer not yet opened.
            UserInfo.Instance.Level = 3;
            DiscoveryGameContextModel.Instance[4] = true;

            Press(OpenAndSelect(kStove, "Pancakes"), "_getIngredientButton");

            MessageView message = Find<MessageView>();
            Assert.Equal("Open Dairy Shop to get Milk.", Field<FontController>(message, "_bodyLabel").text);
            // Accepting closes the cooking dialog, and after 1 s the camera's x matches item 620's
            // cell.
            Click(Field<Button>(message, "_primaryButton"));
            Run(1f);
            Assert.Null(Find<CookingView>());
            Assert.Equal(CellOf(620).transform.position.x, Camera.main.transform.position.x);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheCookingSliderSpeedsTheDishUpForGemsWhileTheyAreNeeded()
        {
            StartGame(2.5f);
            Cook(kStove, "Tomato Soup");

            Tap(CellOf(kStove));
            CraftingProgressView slider = Find<CraftingProgressView>();
            // The speed-up is priced at 4 gems; paying leaves 20 − 4 = 16, makes the dish ready
            // and closes the slider.
            Assert.Equal("4", Field<FontController>(slider, "_speedUpButtonText").text);
            slider.OnSpeedUpTapped();
            Run(0.1f);

            Assert.Equal(16, Gems);
            Assert.True(CellOf(kStove).GetComponent<CookingCellBehaviour>().IsReadyToHarvest());
            Assert.Contains("FertilizeCookingCraftChangeEventMessage", ChangeEvents);
            Assert.Null(Find<CraftingProgressView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void SpeedingUpCostsLessAsTheDishCooksAndNeedsTheGems()
        {
            StartGame(2.5f);
            // 20 − 18 = 2 gems, fewer than the 4 the speed-up first costs, so the press opens the
            // upsell, the dish keeps cooking and the gems stay at 2.
            CurrencyManager.Instance.SpendCurrency(18, CurrencyManager.CurrencyType.FAVORPOINTS);
            Cook(kStove, "Tomato Soup");
            CookingCellBehaviour stove = CellOf(kStove).GetComponent<CookingCellBehaviour>();
            Tap(CellOf(kStove));

            Find<CraftingProgressView>().OnSpeedUpTapped();
            Run(0.1f);
            Assert.NotNull(Find<NotEnoughCurrencyView>());
            Assert.True(stove.IsCrafting());
            Assert.Equal(2, Gems);

            // After 1.5 s more the speed-up costs nothing, so Fertilize succeeds and takes no
            // gems.
            Run(1.5f);
            Assert.Equal(0, stove.FertilizeCost);
            Assert.True(stove.Fertilize());
            Assert.Equal(2, Gems);
        }

        [Fact]
        public void QuickServeFinishesTheDishForSocialPoints()
        {
            StartGame(2.5f);
            // Quick serve takes 2 social points, 10 down to 8, in place of gems.
            AppUserInfo.Instance.SocialPoint = 10;
            Cook(kStove, "Tomato Soup");
            Tap(CellOf(kStove));

            Find<CraftingProgressView>().OnQuickServeTapped();
            Run(0.1f);

            Assert.Equal(8, AppUserInfo.Instance.SocialPoint);
            Assert.True(CellOf(kStove).GetComponent<CookingCellBehaviour>().IsReadyToHarvest());
            Assert.Contains("FertilizeSocialCookingCraftChangeEventMessage", ChangeEvents);
            Assert.Empty(Errors);
        }

        [Fact]
        public void QuickServeWithoutSocialPointsAsksToSignIn()
        {
            StartGame(2.5f);
            Cook(kStove, "Tomato Soup");
            Tap(CellOf(kStove));

            // Without social points set, quick serve asks for a sign-in and the dish keeps
            // cooking.
            Find<CraftingProgressView>().OnQuickServeTapped();
            Run(0.1f);

            Assert.NotNull(Find<FBLoginView>());
            Assert.True(CellOf(kStove).GetComponent<CookingCellBehaviour>().IsCrafting());
            Assert.Empty(Errors);
        }

        [Fact]
        public void ADishWithoutAFreeCounterStaysAndTheMarketShowsCounters()
        {
            StartGame(2.5f);
            // Fills every counter with 3 servings of item 1000 so the burger experiment has
            // nowhere to go.
            foreach (CounterCellBehaviour counter in Object.FindObjectsOfType<CounterCellBehaviour>())
            {
                counter.PlaceFood(1000, 3);
            }
            Press(OpenAndSelect(kStove, "Burger"), "_learnButton");
            Run(4.5f);

            // The harvest fails: the stove keeps craft 3, a message reports too few counters, and
            // closing it opens the shop.
            Tap(CellOf(kStove));

            Assert.Equal(3, Record(kStove).craftId);
            MessageView message = Find<MessageView>();
            Assert.Equal(AppSharedStrings.FailMessageBodyNotEnoughCounters, Field<FontController>(message, "_bodyLabel").text);
            Click(Field<Button>(message, "_closeButton"));
            Run(0.5f);
            Assert.NotNull(Find<ShopView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void AnIngredientWithoutStorageSpaceStaysOnTheAppliance()
        {
            StartGame(2.5f);
            // Storing 12 tomatoes leaves no room for the Roasted Beans, craft 12, so the harvest
            // keeps them on the machine and shows the storage-full view.
            BoardStorageManager.Instance.StoreBoardItem(kTomato, 12, true);
            Press(OpenAndSelect(kEspressoMachine, "Roasted Beans"), "_cookButton");
            Run(2.5f);

            Tap(CellOf(kEspressoMachine));

            Assert.Equal(12, Record(kEspressoMachine).craftId);
            Assert.NotNull(Find<StorageFullView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void MasteryInfoListsTheRecipeRewards()
        {
            StartGame(2.5f);
            // Hot Cocoa lacks ingredients, so it offers buying them and hides mastery info; Tomato
            // Soup shows the info button.
            CookingView cocoa = OpenAndSelect(kEspressoMachine, "Hot Cocoa");
            Assert.True(Shows(cocoa, "_buyIngredientsButton"));
            Assert.False(Shows(cocoa, "_masteryInfoButton"));
            Press(cocoa, "_closeButton");

            Press(OpenAndSelect(kStove, "Tomato Soup"), "_masteryInfoButton");

            CraftMasteryInfoView info = Find<CraftMasteryInfoView>();
            // Progress reads done/needed: 0 of 2 cooks, with three rewards: coins, an extra
            // serving and 20% off the cook time.
            Assert.Equal("0/2", Field<FontController>(info, "_masteryProgressLabel").text);
            Assert.Equal(new[] { "20 Coins", "+1 servings", "-20% cook time" }, Field<List<FontController>>(info, "_rewardNameLabels").Select(l => l.text));
            Assert.Equal(new[] { "x20", "+1", "-20%" }, Field<List<FontController>>(info, "_rewardAmountLabels").Select(l => l.text));
            Assert.Empty(Errors);
        }

        [Fact]
        public void CookingARecipeOftenEnoughMastersIt()
        {
            StartGame(2.5f);
            // Two full cook-and-harvest rounds meet the 2 cooks in the mastery info, bringing item
            // 1000 to mastery level 1.
            for (int i = 0; i < 2; i++)
            {
                Cook(kStove, "Tomato Soup");
                Run(5.5f);
                Tap(CellOf(kStove));
            }

            Assert.NotNull(Find<CookingMasteredView>());
            Assert.Equal(1, Belsavel.Game.Mastery.ItemMasteryManager.Instance.GetMasteryInfoForItem(1000).MasteryLevel);
            Assert.Empty(Errors);
        }

        [Fact]
        public void MasteredCookTimeCutsTheCookingTime()
        {
            StartGame(2.5f);
            // Sets item 1000's mastery data to 8 through the game context; the next cook then gets
            // maturity 4, which matches 20% off the delay of 5 that the reminder test schedules
            // for Tomato Soup.
            Belsavel.Core.GameContext.GameContextController.UpdateGameContext(new Dictionary<string, object>
            {
                { "UserItemMastery", Newtonsoft.Json.Linq.JObject.Parse("{\"data\": {\"1000\": 8}}") },
            });

            Cook(kStove, "Tomato Soup");

            Assert.Equal(4, CellOf(kStove).GetComponent<CookingCellBehaviour>().CraftMaturity);
        }

        /// <summary>Learns the burger and cooks its experiment: four burgers on a counter.</summary>
        internal static CounterCellBehaviour BurgersOnACounter()
        {
            // Starts from the standard player, so callers can expect 470 coins and four servings
            // afterwards.
            Press(OpenAndSelect(kStove, "Burger"), "_learnButton");
            Run(4.5f);
            Tap(CellOf(kStove));
            Find<CookingRecipeLearnedView>().OnClosePressed();
            Run(0.1f);
            return Object.FindObjectsOfType<CounterCellBehaviour>().Single(c => c.TotalOrderQuantity > 0);
        }

        [Fact]
        public void TheCounterSliderSellsTheServingsForGems()
        {
            StartGame(2.5f);
            CounterCellBehaviour counter = BurgersOnACounter();

            // Sell opens a confirm offering 36 coins; its gem cost is read from the label rather
            // than fixed by the test.
            Tap(counter);
            CounterProgressView slider = Find<CounterProgressView>();
            Assert.Equal("Burger", Field<FontController>(slider, "_itemName").text);
            slider.OnSellTapped();
            Run(0.1f);
            CounterConfirmQuickSellView confirm = Find<CounterConfirmQuickSellView>();
            Assert.Equal("36", Field<FontController>(confirm, "_itemRewardValue").text);
            string gemCost = Field<FontController>(confirm, "_itemFavorCost").text;
            confirm.OnSellFavorTapped();
            Run(0.1f);

            // The sale empties the counter, takes the shown gem cost from 20 and adds 36 to the
            // 470 coins.
            Assert.Equal(0, counter.TotalOrderQuantity);
            Assert.Equal(20 - int.Parse(gemCost), Gems);
            Assert.Equal(470 + 36, Cash);
            Assert.Null(Find<CounterConfirmQuickSellView>());
            Assert.Contains("FertilizeServingCraftChangeEventMessage", ChangeEvents);
            Assert.Empty(Errors);
        }

        [Fact]
        public void SellingServingsNeedsTheGemsOrTheSocialPoints()
        {
            StartGame(2.5f);
            CounterCellBehaviour counter = BurgersOnACounter();
            // With no gems the favor sell opens the upsell, and the social sell asks for a
            // sign-in; all four servings stay.
            CurrencyManager.Instance.SpendCurrency(20, CurrencyManager.CurrencyType.FAVORPOINTS);
            Tap(counter);
            Find<CounterProgressView>().OnQuickserveTapped();
            Run(0.1f);
            CounterConfirmQuickSellView confirm = Find<CounterConfirmQuickSellView>();

            confirm.OnSellFavorTapped();
            Run(0.1f);
            Assert.NotNull(Find<NotEnoughCurrencyView>());
            confirm.OnSellSocialTapped();
            Run(0.1f);
            Assert.NotNull(Find<FBLoginView>());
            Assert.Equal(4, counter.TotalOrderQuantity);

            // With 10 social points the social sell goes through for the same 36 coins and uses up
            // some of them.
            AppUserInfo.Instance.SocialPoint = 10;
            confirm.OnSellSocialTapped();
            Run(0.1f);
            Assert.Equal(0, counter.TotalOrderQuantity);
            Assert.Equal(470 + 36, Cash);
            Assert.True(AppUserInfo.Instance.SocialPoint < 10);
            Assert.Empty(Errors);
        }

        [Fact]
        public void DiscardingThrowsTheServingsAway()
        {
            StartGame(2.5f);
            CounterCellBehaviour counter = BurgersOnACounter();
            Tap(counter);
            // Discarding empties the counter without any coins and closes both the confirm and the
            // slider.
            Find<CounterProgressView>().OnDiscardTapped();
            Run(0.1f);

            Find<CounterConfirmDiscardView>().OnDiscardTapped();
            Run(0.1f);

            Assert.Equal(0, counter.TotalOrderQuantity);
            Assert.Equal(470, Cash);
            Assert.Null(Find<CounterConfirmDiscardView>());
            Assert.Null(Find<CounterProgressView>());
            Assert.Contains("DiscardServingCraftChangeEventMessage", ChangeEvents);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AReminderTellsWhenTheDishIsReady()
        {
            StartGame(2.5f);
            Cook(kStove, "Tomato Soup");

            // Once the engine is paused, exactly one category-0 notification is scheduled, naming
            // the dish, with a delay of 5.
            EngineLoop.Pause(true);

            var reminder = PushNotifications.PushNotificationService.Scheduled.Single(n => n.Category == 0);
            Assert.Equal("Tomato Soup is ready!", reminder.Message);
            Assert.Equal(5, reminder.Delay);
            Assert.Empty(Errors);
        }
    }
}
