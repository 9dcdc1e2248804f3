/*
 * Exercises the view presentation queue and the dialogs built on it: start-up progress, FAQ and
 * help links, the rating prompt, order board help, background and delayed presentation, view
 * reuse, the grocer carousel and the cooking ingredient pool. Many tests end with
 * CloseAndExpectNextQueued, which proves that closing the view under test frees the queue for the
 * next background view. Opened links are read from Application.OpenedUrls, and shown messages are
 * found by their title labels.
 */
using System.IO;
using System.Linq;
using Belsavel.Game;
using Belsavel.Game.UI;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    /// <summary>The presentation queue, the dialogs of the UI framework, collection views and controller pools.</summary>
    public class UITests : GameTest
    {
        private static MessageViewController Message(string title)
        {
            return new MessageViewController(title, "", "MessageDialog");
        }

        private static string[] MessageTitles()
        {
            // Titles of every message view present; an empty array means no message is shown.
            return Object.FindObjectsOfType<MessageView>().Select(m => Field<FontController>(m, "_titleLabel").text).ToArray();
        }

        /// <summary>Queues a message behind the view, closes the view and expects the message next.</summary>
        private static void CloseAndExpectNextQueued(Component view)
        {
            // A background message must stay hidden while the view is up and appear once it is
            // hidden; this fails if closing the view leaves the queue held.
            MessageViewController.Present(Message("Next"), ViewPresentation.Background);
            Run(0.1f);
            Assert.Empty(MessageTitles());
            view.GetComponent<ReusableView>().Hide();
            Run(0.1f);
            Assert.Equal(new[] { "Next" }, MessageTitles());
        }

        [Fact]
        public void StartUpStepReportsFullProgressCompletesAndGoes()
        {
            // Starting AppStart shows the start-up prompt; within 0.1 seconds its step must report
            // progress 1, mark start-up complete and remove the prompt.
            Start = new GameObject("AppStart").AddComponent<AppStart>();
            float progress = 0f;
            Find<StartUpNotificationPrompt>().ProgressUpdatedEvent += (step, value) => progress = value;
            Assert.False(Start.StartUpComplete);

            Run(0.1f);

            Assert.Equal(1f, progress);
            Assert.True(Start.StartUpComplete);
            Assert.Null(Find<StartUpNotificationPrompt>());
        }

        [Fact]
        public void FaqFromTheSettingsOpensEachLinkOnlyAfterItIsConfirmed()
        {
            StartGame(2.5f);
            Find<HUDView>().OnSettingsButtonPressed();
            Find<SettingsView>().OnHelpPressed();
            FAQView faq = Find<FAQView>();

            faq.OpenTOSURL();
            // Closing the confirmation opens nothing; only the primary button opens a link, and
            // each of the three links is confirmed on its own.
            Click(Field<Button>(Find<MessageView>(), "_closeButton"));
            Assert.Empty(Application.OpenedUrls);
            faq.OpenTOSURL();
            Click(Field<Button>(Find<MessageView>(), "_primaryButton"));
            faq.OpenPrivacyURL();
            Click(Field<Button>(Find<MessageView>(), "_primaryButton"));
            faq.OpenHelpURL();
            Click(Field<Button>(Find<MessageView>(), "_primaryButton"));

            Assert.Equal(new[] { "http://www.publisher.example/terms", "http://www.publisher.example/privacy", "http://www.publisher.example/help" },
                Application.OpenedUrls);
            // Settings is closed first so that the FAQ is the only view left for the queue check.
            Find<SettingsView>().OnClosePressed();
            CloseAndExpectNextQueued(faq);
            Assert.Empty(Errors);
        }

        [Fact]
        public void HelpDialogOpensTermsAndPrivacy()
        {
            StartGame(2.5f);
            HelpViewController.Present(new HelpViewController(), ViewPresentation.Immediate);
            HelpView help = Find<HelpView>();
            Run(0.1f);
            Assert.StartsWith("Cook recipes at your appliances", Text(help, "_bodyText"));

            help.OpenTermsURL();
            help.OpenPrivacyURL();

            Assert.Equal(new[] { "http://www.gamemaker.example/terms", "http://www.gamemaker.example/privacy" }, Application.OpenedUrls);
            Assert.NotNull(help.GetComponent<AndroidBackDefaultHideBehavior>());
            CloseAndExpectNextQueued(help);
            Assert.Null(Find<HelpView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void FiveStarPromptFromTheHudHoldsTheSnapshotAndFreesTheQueueWhenClosed()
        {
            StartGame(2.5f);
            Find<HUDView>().OnStarRatingButtonPressed();
            // While the prompt is shown, the main canvas snapshot is displayed; closing the prompt
            // must end that.
            Dialog prompt = Object.FindObjectsOfType<Dialog>().Single(d => d.name == "5StarComingSoonDialog(Clone)");

            Assert.True(MainCanvasSnapshotter.IsDisplaying);
            CloseAndExpectNextQueued(prompt);
            Assert.False(MainCanvasSnapshotter.IsDisplaying);
            Assert.Empty(Errors);
        }

        [Fact]
        public void OrderBoardInfoButtonShowsItsHelpDialog()
        {
            StartGame(2.5f);
            Tap(CellOf(650));
            OrderBoardView board = Find<OrderBoardView>();

            board.OnInfoButtonPressed();

            OrderboardTutorialView help = Find<OrderboardTutorialView>();
            Assert.NotNull(help);
            // The board is hidden first so that only the help view stands between the queue and
            // the next message.
            board.GetComponent<Dialog>().Hide();
            CloseAndExpectNextQueued(help);
            Assert.Empty(Errors);
        }

        [Fact]
        public void BackgroundViewsWaitUntilNothingIsShownAndComeOnceEachInArrivalOrder()
        {
            StartGame(2.5f);
            MessageViewController first = Message("first");
            MessageViewController second = Message("second");
            // Help and FAQ are shown at once; the background messages, with first queued twice,
            // wait until both are hidden and then come one at a time: first, then second, and
            // first never again.
            HelpViewController.Present(new HelpViewController(), ViewPresentation.Immediate);
            MessageViewController.Present(first, ViewPresentation.Background);
            MessageViewController.Present(second, ViewPresentation.Background);
            MessageViewController.Present(first, ViewPresentation.Background);
            FAQViewController.Present(new FAQViewController(), ViewPresentation.Immediate);
            Run(0.5f);

            Assert.NotNull(Find<FAQView>());
            Assert.Empty(MessageTitles());
            Find<HelpView>().GetComponent<Dialog>().Hide();
            Run(0.1f);
            Assert.Empty(MessageTitles());
            Find<FAQView>().GetComponent<Dialog>().Hide();
            Run(0.1f);
            Assert.Equal(new[] { "first" }, MessageTitles());
            first.OnPrimaryPressed();
            Run(0.1f);
            Assert.Equal(new[] { "second" }, MessageTitles());
            second.OnPrimaryPressed();
            Run(0.5f);
            Assert.Empty(MessageTitles());
        }

        [Fact]
        public void ImmediatePushTakesAQueuedViewOutAndADelayedOneWaitsItsDelay()
        {
            StartGame(2.5f);
            MessageViewController queued = Message("queued");
            int delayedShown = 0;
            HelpViewController.Present(new HelpViewController(), ViewPresentation.Immediate);
            MessageViewController.Present(queued, ViewPresentation.Background);
            // An immediate presentation of a controller that is already queued shows it at once
            // over the help dialog and takes it out of the queue, so closing everything afterwards
            // brings no second copy.
            MessageViewController.Present(queued, ViewPresentation.Immediate);
            Assert.Equal(new[] { "queued" }, MessageTitles());
            queued.OnPrimaryPressed();
            Find<HelpView>().GetComponent<Dialog>().Hide();

            // A background push with a 1-second delay has not run after 0.5 seconds and has run
            // after 1.1, even with nothing else shown.
            ViewPresentationManager.Instance.Push(() => delayedShown++, ViewPresentation.Background, 1f);
            Run(0.5f);
            Assert.Equal(0, delayedShown);
            Assert.Empty(MessageTitles());
            Run(0.6f);
            Assert.Equal(1, delayedShown);
        }

        [Fact]
        public void ShopSliderIsReusedAndItsCollectionsKeepTheirElements()
        {
            StartGame(2.5f);
            Find<HUDView>().OnShopButtonPressed();
            ShopView shop = Find<ShopView>();
            ShopCategoryItemView[] categories = shop.GetComponentsInChildren<ShopCategoryItemView>();
            Assert.NotEmpty(categories);
            // Category views are indexed 0 to n-1 in child order.
            Assert.Equal(Enumerable.Range(0, categories.Length), categories.Select(c => c.Index));

            shop.OnClosePressed();
            Run(0.1f);
            Assert.Null(Find<ShopView>());
            Find<HUDView>().OnShopButtonPressed();

            // Reopening gives back the same ShopView instance with the same category views in the
            // same order.
            Assert.Same(shop, Find<ShopView>());
            Assert.Equal(categories, shop.GetComponentsInChildren<ShopCategoryItemView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void GrocerCarouselShowsTheCurrentGrocerBetweenItsNeighbours()
        {
            JObject player = JObject.Parse(File.ReadAllText(GameServerStandIn.Instance.PlayerFile));
            // Clearing isConstructable on the cell with item 620 gives the carousel two grocers,
            // indexes 0 and 1, so the three slots show the current one between two copies of the
            // other.
            player["Board"].First(c => (int)c["baseCell"]["itemId"] == 620)["baseCell"]["isConstructable"] = false;
            string file = Path.GetTempFileName();
            File.WriteAllText(file, player.ToString());
            GameServerStandIn.Instance.PlayerFile = file;
            StartGame(2.5f);

            Tap(CellOf(610));
            GrocerView popup = Find<GrocerView>();
            int current = popup.GetComponentsInChildren<GrocerElementView>()[1].Index;
            Assert.Equal(new[] { 1 - current, current, 1 - current }, popup.GetComponentsInChildren<GrocerElementView>().Select(e => e.Index));
            // Next moves one step; for current 0, [1, 0, 1] becomes [0, 1, 0].
            Click(Field<Button>(popup, "_nextButton"));

            Assert.Equal(new[] { current, 1 - current, current }, popup.GetComponentsInChildren<GrocerElementView>().Select(e => e.Index));
            File.Delete(file);
            Assert.Empty(Errors);
        }

        [Fact]
        public void IngredientPoolRebindsItsViewsDropsTheExtraOnesAndClearsOnClose()
        {
            StartGame(2.5f);
            Tap(CellOf(200));
            CookingView cooking = Find<CookingView>();
            // Selects a recipe by its name label and returns the sprite names of the ingredients
            // now shown.
            System.Func<string, string[]> select = recipe =>
            {
                CookingRowView row = cooking.GetComponentsInChildren<CookingRowView>().First(r => Field<FontController>(r, "_nameLabel").text == recipe);
                Click(Field<Button>(row, "_button"));
                return cooking.GetComponentsInChildren<CookingIngredientView>().Select(v => Field<Image>(v, "_ingredientImage").sprite.name).ToArray();
            };

            // The two Burger ingredients are sorted because their order is not checked.
            Assert.Equal(new[] { "bread", "tomato" }, select("Burger").OrderBy(n => n));
            CookingIngredientView first = cooking.GetComponentInChildren<CookingIngredientView>();
            Assert.Equal(new[] { "tomato" }, select("Tomato Soup"));
            // Switching to the one-ingredient Tomato Soup keeps the first ingredient view instance
            // and drops the other; going back to Burger shows two views again, not three.
            Assert.Same(first, cooking.GetComponentInChildren<CookingIngredientView>());
            Assert.Equal(2, select("Burger").Length);

            Click(Field<Button>(cooking, "_closeButton"));
            // Closing the dialog must leave no ingredient views in the scene.
            Assert.Empty(Object.FindObjectsOfType<CookingIngredientView>());
            Assert.Empty(Errors);
        }
    }
}
