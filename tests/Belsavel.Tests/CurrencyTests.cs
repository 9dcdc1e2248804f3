/*
 * Drives the currency shop, the not-enough-currency upsells and the wallet through the running
 * game, acting like a player with HUD buttons and offer taps, then reading view labels, UserInfo
 * balances and what GameServerStandIn and StoreStandIn recorded. The helpers find views with
 * FindObjectsOfType, read labels by field name and decode the last BuyAllItemsChangeEventMessage
 * sent. UI steps are followed by Run so dialogs open, close and animate before the assertions. Gem
 * payments fail with a message until StoreStandIn.SetPaid is called for the product, so the gem
 * tests check both outcomes. The later tests call CurrencyManager, CurrencyPackageFactory and
 * AppCoinPackage directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.CurrencyShop;
using Belsavel.Game;
using Belsavel.UI;
using GameServer;
using Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CurrencyType = Belsavel.Currency.CurrencyManager.CurrencyType;

namespace Belsavel.Tests
{
    public class CurrencyTests : GameTest
    {
        /// <summary>The offer cells shown, in slot order, as "amount/cost".</summary>
        private static string[] Offers()
        {
            // Cells of every open shop dialog are included, so when two upsells are stacked the
            // array holds the offers of both.
            return UnityEngine.Object.FindObjectsOfType<CurrencyShopItemView>()
                .Select(c => Text(c, "_amountText") + "/" + Text(c, "_costText")).ToArray();
        }

        private static CurrencyShopItemView Offer(int index)
        {
            // Uses the same lookup as Offers, so index n is the nth entry of that array.
            return UnityEngine.Object.FindObjectsOfType<CurrencyShopItemView>()[index];
        }

        private static string MessageBody()
        {
            MessageView message = Find<MessageView>();
            // Null when no MessageView is open, which lets a test assert that no message appeared.
            return message == null ? null : Text(message, "_bodyLabel");
        }

        private static void HideMessage()
        {
            Find<MessageView>().GetComponent<Dialog>().Hide();
            Run(0.1f);
        }

        private static BuyAllItemsChangeEventMessage LastBuyAll()
        {
            // Other change events can follow the purchase, so the search filters by name instead
            // of taking the last event.
            GameServerStandIn.ReceivedChangeEvent sent = GameServerStandIn.Instance.ChangeEvents.Last(e => e.Name == "BuyAllItemsChangeEventMessage");
            return ProtoBuf.Serializer.Deserialize<BuyAllItemsChangeEventMessage>(new MemoryStream(sent.Payload));
        }

        private static void BuyTomatoAtTheGrocer()
        {
            Tap(CellOf(610));
            // The grocer element at index 0 is the tomato; clicking its button starts a coin
            // purchase.
            GrocerElementItemView tomato = UnityEngine.Object.FindObjectsOfType<GrocerElementItemView>().First(v => v.Index == 0);
            Click(Field<Button>(tomato, "_button"));
        }

        [Fact]
        public void CoinButtonOpensTheShopAndTheGemTabUnlocksAtLevel2()
        {
            StartGame(2.5f);
            Find<HUDView>().OnCoinButtonPressed();
            Run(0.2f);

            Assert.Equal(new[] { "50/5", "150/12", "450/30" }, Offers());

            // Below level 2 the gem tab is refused with a message, and the coin offers stay on
            // screen.
            Find<CurrencyShopView>().ShowGemShop();
            Run(0.2f);
            Assert.Equal("The gem store unlocks at level 2.", MessageBody());
            HideMessage();
            Assert.Equal(new[] { "50/5", "150/12", "450/30" }, Offers());

            UserInfo.Instance.Level = 2;
            Find<CurrencyShopView>().ShowCoinShop();
            Find<CurrencyShopView>().ShowGemShop();
            Run(0.2f);
            Assert.Null(Find<MessageView>());
            // Gem offers show store prices where coin offers show a gem cost.
            Assert.Equal(new[] { "20/$1.99", "120/$9.99" }, Offers());
            Assert.Equal("+20 bonus", Text(Offer(1), "_bonusAmountText"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void BuyingACoinPackageSpendsGemsAndFliesCoinsToTheHud()
        {
            int animationsDone = 0;
            Action onDone = () => animationsDone++;
            // The event is static, so the handler is removed in finally to keep other tests from
            // adding to this count.
            CurrencyShopAnimatedCoinViewController.OnAnimationComplete += onDone;
            try
            {
                StartGame(2.5f);
                Find<HUDView>().OnCoinButtonPressed();
                Run(0.2f);
                Offer(0).OnBuyButtonPressed();
                Run(0.2f);

                // Adding 50 coins and spending 5 gems takes cash from 500 to 550 and gems from 20
                // to 15.
                Assert.Equal(550, UserInfo.Instance.Cash);
                Assert.Equal(15, UserInfo.Instance.FavorAmount);
                Assert.Equal(new List<int> { 1 }, LastBuyAll().itemIds);
                Assert.Equal("You got 50 coins!", Text(Find<CurrencyShopConfirmationView>(), "_itemPurchased"));

                Find<CurrencyShopConfirmationView>().GetComponent<Dialog>().Hide();
                Run(0.1f);
                // Closing the confirmation starts the fly-in: four coin views exist and the shop
                // ignores input while they move.
                Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<CurrencyShopAnimatedCoinView>().Length);
                Assert.False(Find<CurrencyShopView>().GetComponent<CanvasGroup>().interactable);

                // After two seconds every coin has landed, the views are gone, the completion
                // event has fired once for the group and the shop is interactive again.
                Run(2f);
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<CurrencyShopAnimatedCoinView>());
                Assert.Equal(1, animationsDone);
                Assert.True(Find<CurrencyShopView>().GetComponent<CanvasGroup>().interactable);
                Assert.Equal("550", Text(Find<HUDView>(), "_coinLabel"));
                Assert.Empty(Errors);
            }
            finally
            {
                CurrencyShopAnimatedCoinViewController.OnAnimationComplete -= onDone;
            }
        }

        [Fact]
        public void GemPackageUnpaidChangesNothingAndPaidAddsTheGems()
        {
            StartGame(2.5f);
            UserInfo.Instance.Level = 2;
            Find<HUDView>().OnGemButtonPressed();
            Run(0.2f);

            // Unpaid, the purchase shows a message, leaves gems at 20 and opens no confirmation.
            Offer(0).OnBuyButtonPressed();
            Run(0.2f);
            Assert.Equal("Payment was not completed", MessageBody());
            Assert.Equal(20, UserInfo.Instance.FavorAmount);
            Assert.Null(Find<CurrencyShopConfirmationView>());
            HideMessage();

            StoreStandIn.Instance.SetPaid("gems_small");
            Offer(0).OnBuyButtonPressed();
            Run(0.2f);
            Assert.Equal(40, UserInfo.Instance.FavorAmount);
            Assert.Equal("You got 20 gems!", Text(Find<CurrencyShopConfirmationView>(), "_itemPurchased"));
            // Both attempts reached the store, so the failed one was also sent as a purchase
            // request.
            Assert.Equal(new[] { "gems_small", "gems_small" }, StoreStandIn.Instance.PurchaseRequests);
        }

        [Fact]
        public void GemTabShowsTheErrorPanelWhenTheStoreListsNothing()
        {
            // Set before StartGame so the catalogue is read from this file; with no products
            // listed the gem tab shows its error view and no cells.
            StoreStandIn.Instance.CatalogueFile = "none.json";
            StartGame();
            UserInfo.Instance.Level = 2;
            Find<HUDView>().OnGemButtonPressed();
            Run(0.2f);

            CurrencyShopView shop = Find<CurrencyShopView>();
            Assert.True(Field<GameObject>(shop, "_errorView").activeSelf);
            Assert.Empty(Offers());
        }

        [Fact]
        public void NotEnoughCoinsOffersTheUpsellAndRetriesThePurchase()
        {
            StartGame(2.5f);
            UserInfo.Instance.Cash = 1;
            BuyTomatoAtTheGrocer();

            NotEnoughCurrencyView dialog = Find<NotEnoughCurrencyView>();
            // The tomato costs 2, so one coin leaves a gap of 1, which the smallest coin package
            // alone covers.
            Assert.Equal("You need 1 more coins.", Text(dialog, "_requiredActionLabel"));
            Assert.Equal(new[] { "50/5" }, Offers());

            Offer(0).OnBuyButtonPressed();
            Run(0.2f);
            Assert.Equal(15, UserInfo.Instance.FavorAmount);
            // The package adds 50 coins, then the tomato purchase is retried and spends 2, so the
            // last change event is the ingredient purchase and the upsell closes.
            Assert.Equal(1 + 50 - 2, UserInfo.Instance.Cash);
            BuyAllItemsChangeEventMessage sent = LastBuyAll();
            Assert.Equal(AppBuyAllItemsChangeEventSource.COIN_UPSELL, sent.source);
            Assert.Equal(new List<int> { 1 }, sent.itemIds);
            Assert.Equal("PurchaseIngredientChangeEventMessage", GameServerStandIn.Instance.ChangeEvents.Last().Name);
            Assert.Null(Find<NotEnoughCurrencyView>());
        }

        [Fact]
        public void UpsellWithoutGemsOpensNotEnoughGemsWhichBuysOnlyWhenPaid()
        {
            StartGame(2.5f);
            UserInfo.Instance.Cash = 1;
            // With no gems even the 5 gem coin package cannot be paid, so tapping it opens a
            // second upsell for gems.
            UserInfo.Instance.FavorAmount = 0;
            BuyTomatoAtTheGrocer();
            Offer(0).OnBuyButtonPressed();
            Run(0.2f);

            // Two upsells are open and the header tells them apart; Offers now lists the coin cell
            // beneath plus both gem packages.
            NotEnoughCurrencyView gems = UnityEngine.Object.FindObjectsOfType<NotEnoughCurrencyView>().Single(v => Text(v, "_headerLabel") == "The gem store");
            Assert.Equal("You need 5 more gems.", Text(gems, "_requiredActionLabel"));
            Assert.Equal(new[] { "50/5", "20/$1.99", "120/$9.99" }, Offers());

            Offer(1).OnBuyButtonPressed();
            Run(0.2f);
            Assert.Equal("Payment was not completed", MessageBody());
            Assert.Equal(0, UserInfo.Instance.FavorAmount);
            HideMessage();
            Assert.True(gems.gameObject.activeInHierarchy);

            // Once paid the gems arrive but cash stays at 1, so the coin package is not bought
            // automatically afterwards.
            StoreStandIn.Instance.SetPaid("gems_small");
            Offer(1).OnBuyButtonPressed();
            Run(0.2f);
            Assert.Equal(20, UserInfo.Instance.FavorAmount);
            Assert.Equal(1, UserInfo.Instance.Cash);
            // Unity's bool conversion is false for a destroyed object, so this checks the gem
            // dialog is gone while the coin upsell stays.
            Assert.False(gems);
            Assert.Equal("Need more coins?", Text(Find<NotEnoughCurrencyView>(), "_headerLabel"));
        }

        [Fact]
        public void CoinRewardFollowsTheRedemptionBasisOfTheLevel()
        {
            StartGame();
            AppCoinPackage package = new AppCoinPackage(AppCoinPackageList.Instance.LoadById(3));

            // RewardAmount is read after each Level change: 0 at level 0, 450 at levels 1 and 2,
            // 675 at 3, 900 at 5 and 9.
            int[] rewards = new[] { 0, 1, 2, 3, 5, 9 }.Select(level =>
            {
                UserInfo.Instance.Level = level;
                return package.RewardAmount;
            }).ToArray();

            Assert.Equal(new[] { 0, 450, 450, 675, 900, 900 }, rewards);
        }

        [Fact]
        public void CashGapIsPricedWithTheCheapestPackageMix()
        {
            StartGame();
            CurrencyManager wallet = CurrencyManager.Instance;

            // Two 50 coin packages (10 gems, 100 coins) cover 60 more cheaply than one 150 coin
            // package at 12 gems.
            Assert.Equal(10, wallet.FavorCostForCurrency(60, CurrencyType.CASH));
            Assert.Equal(100, wallet.RewardAmountForCurrency(60, CurrencyType.CASH));
            Assert.Equal(new[] { "1x2" }, wallet.PurchaseListForCurrency(60, CurrencyType.CASH).Select(p => p.itemId + "x" + p.Quantity));
            // For 200, 150 plus 50 coins costs 12 + 5 = 17 gems, below four small packages at 20;
            // the larger package is listed first.
            Assert.Equal(17, wallet.FavorCostForCurrency(200, CurrencyType.CASH));
            Assert.Equal(new[] { "2x1", "1x1" }, wallet.PurchaseListForCurrency(200, CurrencyType.CASH).Select(p => p.itemId + "x" + p.Quantity));
            // One 30 gem package beats three 150 coin packages at 36 gems.
            Assert.Equal(30, wallet.FavorCostForCurrency(450, CurrencyType.CASH));
            Assert.Equal(0, wallet.FavorCostForCurrency(0, CurrencyType.CASH));
            Assert.Empty(wallet.PurchaseListForCurrency(0, CurrencyType.CASH));
            Assert.Throws<NotImplementedException>(() => wallet.FavorCostForCurrency(5, CurrencyType.FAVORPOINTS));
        }

        [Fact]
        public void WalletAffordsTheExactAmountAndRefusesAShortSpend()
        {
            StartGame();
            CurrencyManager wallet = CurrencyManager.Instance;

            // StartGame leaves 500 coins, 20 gems and 10 food, so exactly 500 is affordable and 21
            // gems is short by 1.
            Assert.True(wallet.CheckIfUserCanAfford(500, CurrencyType.CASH));
            Assert.False(wallet.CheckIfUserCanAfford(21, CurrencyType.FAVORPOINTS));
            Assert.Equal(1, wallet.CurrencyMissing(21, CurrencyType.FAVORPOINTS));
            Assert.Equal(0, wallet.CurrencyMissing(5, CurrencyType.FOOD));
            // A spend above the balance returns false and changes nothing; an exact spend succeeds
            // and empties the balance.
            Assert.False(wallet.SpendCurrency(11, CurrencyType.FOOD));
            Assert.Equal(10, UserInfo.Instance.Food);
            Assert.True(wallet.SpendCurrency(500, CurrencyType.CASH));
            Assert.Equal(0, UserInfo.Instance.Cash);
        }

        [Fact]
        public void GemUpsellOffersThePackagesCoveringTheGapOrElseTheLargest()
        {
            StartGame();
            List<ICurrencyShopItem> covering = null, fallback = null;

            // The callbacks have run by the time the asserts read the lists. The 20 gem package
            // cannot cover a 50 gap, so only the 120 one is offered; no package covers 500, so the
            // largest is the fallback.
            CurrencyPackageFactory.Instance.GetFavorPackages(50, items => covering = items);
            CurrencyPackageFactory.Instance.GetFavorPackages(500, items => fallback = items);

            Assert.Equal(new[] { "gems_large" }, covering.Select(i => i.ProductId));
            Assert.Equal(new[] { "gems_large" }, fallback.Select(i => i.ProductId));
        }

        [Fact]
        public void QuickServeCostsOnePerTwoGemsRoundedUp()
        {
            StartGame();

            // The result is the gem count halved and rounded up: 1 gives 1, 4 gives 2, 5 gives 3,
            // and 0 gives 0.
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { 0, 1, 4, 5 }.Select(AppCurrencyConverter.QuickServeAmountForGem));
        }
    }
}
