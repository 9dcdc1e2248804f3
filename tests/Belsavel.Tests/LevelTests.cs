/*
 * These tests cover experience and level-ups, platform achievements, local reminders scheduled
 * when the engine pauses, and the notification pre-authorization prompt. Most tests set the
 * experience just below a threshold and then cook and collect a soup, so its experience crosses
 * that threshold. Time is advanced with Run, and achievement and notification results are read
 * back from the recorded requests in PlatformGameServices, PushNotificationService and
 * JalneLioEndpoint.
 */
using System.Linq;
using Analytics;
using Belsavel.Actions;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Game.UI;
using Belsavel.UI;
using PlatformGames;
using PushNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    public class LevelTests : GameTest
    {
        /// <summary>Starts cooking a soup at the stove.</summary>
        internal static void CookSoup()
        {
            // The stove cell opens CookingView. OnCraftTapped(0) selects the first recipe through
            // the controller instead of through a row button, then the cook button starts it.
            Tap(CellOf(200));
            Field<CookingViewController>(Find<CookingView>(), "_controller").OnCraftTapped(0);
            Click(Field<Button>(Find<CookingView>(), "_cookButton"));
        }

        /// <summary>Cooks a soup and collects it: 4 experience, then 10 from the first quest.</summary>
        internal static void CookAndCollectSoup()
        {
            CookSoup();
            // 5.5 s covers the cooking time, and the second tap on the same cell collects the
            // dish.
            Run(5.5f);
            Tap(CellOf(200));
        }

        private void LevelUpFrom(int experience)
        {
            StartGame(2.5f);
            // The experience is set after StartGame, and the soup then adds 14 to it. For example,
            // 18 + 14 = 32 takes the player to level 2.
            UserInfo.Instance.Experience = experience;
            CookAndCollectSoup();
        }

        private static void CloseLevelUp()
        {
            Click(Field<Button>(Find<LevelUpView>(), "_closeButton"));
        }

        [Fact]
        public void CookingPastTheLevelScheduleShowsTheLevelUpDialog()
        {
            LevelUpFrom(18);

            LevelUpView view = Find<LevelUpView>();
            Assert.Equal(2, UserInfo.Instance.Level);
            Assert.Equal("2", Field<FontController>(view, "_levelLabel").text);
            Assert.True(view.UnlockedItemSection.activeSelf);
            Assert.Equal("Potted Plant", Field<FontController>(view.UnlockedItemView, "_nameText").text);
            // The level-up dialog keeps the HUD stack hidden while it is open, and closing it must
            // leave the Hidden state.
            Assert.Equal(HUDStack.State.Hidden, HUDStack.Instance.CurrentState);

            CloseLevelUp();
            Assert.Null(Find<LevelUpView>());
            Assert.NotEqual(HUDStack.State.Hidden, HUDStack.Instance.CurrentState);
            Assert.Empty(Errors);
        }

        [Fact]
        public void BuyOnTheUnlockedItemOpensTheShopAtTheItem()
        {
            LevelUpFrom(18);

            // Buying from the unlocked-item card closes the dialog and opens the shop with both
            // the category and the item index of item 660 selected. A highlight arrow points at
            // the item.
            Find<LevelUpView>().UnlockedItemView.OnBuyButtonPressed();
            Run(0.5f);

            Assert.Null(Find<LevelUpView>());
            ShopViewController shop = Field<ShopViewController>(Find<ShopView>(), "_controller");
            Assert.Equal(AppCategorySlotList.Instance.GetCategorySlotIndexForItemId(660), shop.SelectedCategoryIndex);
            Assert.Equal(AppCategorySlotList.Instance.GetItemIndex(shop.SelectedCategoryIndex, 660), shop.InitialItemIndex);
            Assert.NotNull(Find<HighlightArrow>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void SeveralLevelsAtOnceGiveOneDialogForTheLastAndTheTopLevelNone()
        {
            // 118 + 14 = 132 jumps from level 1 to level 4 in one collection. Only one dialog
            // appears, for level 4, and it has no unlocked item.
            LevelUpFrom(118);

            Assert.Equal(4, UserInfo.Instance.Level);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<LevelUpView>());
            Assert.Equal("4", Field<FontController>(Find<LevelUpView>(), "_levelLabel").text);
            Assert.False(Find<LevelUpView>().UnlockedItemSection.activeSelf);
            CloseLevelUp();

            // Level 6 is the top level here: 449 + 14 = 463 keeps the level at 6, caps the
            // progress at 1, and shows no dialog.
            UserInfo.Instance.Level = 6;
            UserInfo.Instance.Experience = 449;
            CookAndCollectSoup();
            Assert.Equal(6, UserInfo.Instance.Level);
            Assert.Equal(1f, Field<HUDViewController>(Find<HUDView>(), "_controller").ExperienceProgress);
            Assert.Null(Find<LevelUpView>());
        }

        [Fact]
        public void AchievementsAreRecordedOnceSignedInToThePlatform()
        {
            PlatformGameServices.AvailablePlayer = "player-0001";
            StartGame(2.5f);
            Find<HUDView>().OnSettingsButtonPressed();
            // Opening achievements signs in to the platform first, so the level-2 achievement is
            // actually unlocked and not only requested.
            Find<SettingsView>().OnOpenAchievements();
            Find<SettingsView>().OnClosePressed();
            UserInfo.Instance.Experience = 18;
            CookAndCollectSoup();

            Assert.Equal(new[] { "achievement_level_2" }, PlatformGameServices.UnlockedAchievements);
        }

        [Fact]
        public void ClosingTheLevelUpDialogSignsInToThePlatform()
        {
            PlatformGameServices.AvailablePlayer = "player-0001";
            LevelUpFrom(18);
            // Without a prior sign-in, the report is requested but nothing is unlocked. Closing
            // the dialog then performs the sign-in.
            Assert.Contains("ReportAchievement achievement_level_2", PlatformGameServices.Asked);
            Assert.Empty(PlatformGameServices.UnlockedAchievements);

            CloseLevelUp();

            Assert.Equal("player-0001", PlatformGameServices.SignedInPlayer);
        }

        [Fact]
        public void NoSignInUntilTheIntervalSinceTheLastHasPassed()
        {
            PlatformGameServices.AvailablePlayer = "player-0001";
            StartGame(2.5f);
            UserInfo.Instance.Experience = 18;
            CookAndCollectSoup();
            // This stores the last sign-in time as one unit less than AndroidAuthenticateElapse
            // before Now. The elapsed time is therefore one short of the interval, and closing the
            // dialog must not authenticate.
            PlayerPrefsX.SetLong("LastAchievementAuthorizeElapse", TimeUtils.Now - AppConstants.Instance.AndroidAuthenticateElapse + 1);
            CloseLevelUp();

            Assert.DoesNotContain("Authenticate", PlatformGameServices.Asked);
        }

        [Fact]
        public void DestroyedAchievementListenersHearNoMoreEvents()
        {
            StartGame(0.5f);
            UnityEngine.Object.Destroy(Find<AppExpansionAchievements>());
            UnityEngine.Object.Destroy(Find<AppDiscoverRecipesAchievements>());
            UnityEngine.Object.Destroy(Find<AppGrocersOpenAchievements>());
            // Object.Destroy takes effect at the end of the frame, so a frame runs before the
            // events are sent. Asked is cleared afterwards, so only requests caused by these
            // events are counted.
            Run(0.1f);
            PlatformGameServices.Asked.Clear();

            EventManager.BroadcastEvent(new ExpandBlockEvent(6));
            EventManager.BroadcastEvent(new DiscoveryEvent(3));
            EventManager.BroadcastEvent(new UpdateHaveItemEvent(610));

            Assert.Empty(PlatformGameServices.Asked);
        }

        [Fact]
        public void GoingToTheBackgroundSchedulesEachSourcesReminder()
        {
            StartGame(2.5f);
            // This builds several reminder sources: a soup cooking, five grocer item taps, a level
            // raised to 3, a stored item, and a grocer repair at cell 620.
            CookSoup();
            Tap(CellOf(610));
            GrocerElementViewController grocer = Field<GrocerElementViewController>(Find<GrocerElementView>(), "_controller");
            for (int i = 0; i < 5; i++)
            {
                grocer.OnItemTapped(0);
            }
            Click(Field<Button>(Find<GrocerView>(), "_closeButton"));
            UserLevelManager.SetLevel(3);
            Run(0.1f);
            Belsavel.CellBoard.BoardStorageManager.Instance.StoreBoardItem(1201, 1, true);
            Tap(CellOf(620));
            Find<GrocerRepairView>().OnRepairClicked();

            // Pausing schedules the reminders, which are grouped by category here. Category 0 is
            // cooking, 1 is restock, 2 is a shop opening and 4 is the critic, whose first entry
            // has a delay of 40.
            EngineLoop.Pause(true);

            ILookup<int, PushNotificationService.LocalNotification> byCategory = PushNotificationService.Scheduled.ToLookup(n => n.Category);
            PushNotificationService.LocalNotification cooking = byCategory[0].Single();
            Assert.Equal(new object[] { 1, 1, "Tomato Soup is ready!", "Your dishes are ready!", "Your restaurant" },
                new object[] { cooking.Id, cooking.Priority, cooking.Message, cooking.Summary, cooking.Header });
            Assert.EndsWith("is back in stock!", byCategory[1].Single().Message);
            Assert.Equal("Dairy Shop is open!", byCategory[2].Single().Message);
            Assert.Equal("Food Critic is waiting for you!", byCategory[4].First().Message);
            Assert.Equal(40, byCategory[4].First().Delay);

            // Resuming the engine clears every scheduled reminder.
            EngineLoop.Pause(false);
            Assert.Empty(PushNotificationService.Scheduled);
        }

        [Fact]
        public void RemindersTurnedOffScheduleNothing()
        {
            StartGame(2.5f);
            CookSoup();
            // The setting is turned off while a soup is still cooking, so a cooking source exists,
            // yet the pause schedules nothing.
            UserInfo.Instance.AllLocalNotificationEnabled = false;

            EngineLoop.Pause(true);

            Assert.Empty(PushNotificationService.Scheduled);
        }

        [Fact]
        public void ReloadedPayloadTakesTheNewValuesAndNoSummaryWhereItsCategoryHasNone()
        {
            StartGame(0.5f);
            // The arguments are priority, category, time remaining, id, message key and name, in
            // that order, as the Reload assert shows. The message fills the key's text with the
            // name.
            AppScheduleLocalNotification payload = new AppScheduleLocalNotification(1, 0, 30, 7, "LN:COOKING:ITEM", "Soup");
            Assert.Equal("Soup is ready!", payload.NotificationMessage);
            Assert.Equal("Your dishes are ready!", payload.SummaryText);

            // Reloading with category 9 replaces every value. The summary becomes null because
            // that category has no summary text.
            payload.ReloadNotification(2, 9, 60, 8, "LN:GROCER:CONSTRUCTED", "Dairy Shop");

            Assert.Equal(new object[] { 2, 9, 60, 8, "Dairy Shop is open!", null },
                new object[] { payload.Priority, payload.Category, payload.TimeRemaining, payload.Id, payload.NotificationMessage, payload.SummaryText });
        }

        [Fact]
        public void PreAuthPromptOpensTheReminderSettingsAndLogsLater()
        {
            StartGame(2.5f);
            int dismissed = 0;
            AppPreAuthNotificationPromptHelper helper = new AppPreAuthNotificationPromptHelper();
            UserInfo.Instance.AllLocalNotificationEnabled = false;

            // The prompt reports true when it is shown. Accepting only opens the settings view,
            // and the dismiss callback runs once reminders are enabled there.
            Assert.True(helper.PromptPreAuthWithSettings(() => dismissed++));
            Run(0.1f);
            Click(Field<Button>(Find<PreAuthorizationView>(), "_acceptButton"));
            Assert.Equal(0, dismissed);
            Click(Field<Button>(Find<PreAuthorizationSettingView>(), "_enableButton"));
            Assert.Equal(1, dismissed);
            Assert.True(UserInfo.Instance.AllLocalNotificationEnabled);

            // With reminders already enabled, no view is shown and the callback runs at once, so
            // dismissed reaches 2.
            Assert.False(helper.PromptPreAuthWithoutViewPresentation(() => dismissed++));
            Assert.Equal(2, dismissed);
            Assert.Null(Find<PreAuthorizationView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void PreAuthPromptIsSkippedOnceAcceptedAndALaterAnswerIsTracked()
        {
            StartGame(2.5f);
            int dismissed = 0;
            AppPreAuthNotificationPromptHelper helper = new AppPreAuthNotificationPromptHelper();
            // When the device has already accepted, the prompt is skipped and the callback runs
            // immediately.
            PushNotificationService.DeviceAccepted = true;
            Assert.False(helper.PromptPreAuthWithSettings(() => dismissed++));
            Assert.Equal(1, dismissed);
            Assert.Null(Find<PreAuthorizationView>());

            PushNotificationService.DeviceAccepted = false;
            Assert.True(helper.PromptPreAuthWithoutViewPresentation(() => dismissed++));
            // Closing with "later" runs the callback and sends exactly one tracking row. Its Level
            // value is the current level as a string.
            Click(Field<Button>(Find<PreAuthorizationView>(), "_closeButton"));

            Assert.Equal(2, dismissed);
            JalneLioEndpoint.SentTrack row = JalneLioEndpoint.Sent.Single();
            Assert.StartsWith("com.belsavel.prod.preauth.", row.TrackId);
            Assert.Equal(new[] { "Game", "ViewName", "ChannelContext", "Status", "Level" }, row.Keys);
            Assert.Equal(new[] { "Bakery2", "PreAuthDefault", "Android", "clickLater", "1" }, row.Values);
        }

        [Fact]
        public void TheLevelAndApplianceTriggersOfThePreAuthPromptAreGone()
        {
            StartGame(2.5f);
            // The prompt's level and appliance triggers are absent, so reaching level 3 (56 + 14 =
            // 70) and cooking at cells 201 and 200 open no pre-authorization view and send no
            // tracking.
            Assert.Null(Find<LevelUpNotificationPrompt>());
            Assert.Null(Find<AppliancePreAuthNotificationPrompt>());

            UserInfo.Instance.Experience = 56;
            CookAndCollectSoup();
            CloseLevelUp();
            Tap(CellOf(201));
            Field<CookingViewController>(Find<CookingView>(), "_controller").OnCraftTapped(0);
            Click(Field<Button>(Find<CookingView>(), "_cookButton"));
            CookSoup();
            Run(0.5f);

            Assert.Equal(3, UserInfo.Instance.Level);
            Assert.Null(Find<PreAuthorizationView>());
            Assert.Empty(JalneLioEndpoint.Sent);
        }
    }
}
