/*
 * Drives the quest features through the same calls a player's taps make, and checks the log, the
 * intro, the complete, expired and last-chance dialogs, and the rewards. Each test starts a new
 * game with StartGame, and the private helpers build on one another. OpenLog presses the HUD quest
 * button. Select finds a quest's row by the quest's position in VisibleQuestList, taps it and
 * closes any intro that appears. ShowMe opens the log, selects the quest and presses one task's
 * show-me button. Later moves the synced server clock forward so quests with deadlines can lapse,
 * and each test ends by asserting that Errors is empty.
 */
using System;
using System.Linq;
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.QuestActions;
using Belsavel.Quests;
using Belsavel.Rewards;
using Belsavel.UI;
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    public class QuestTests : RewardAreaTest
    {
        /// <summary>
        /// Looks the quest up through QuestManager by id on every call, so each assert reads the
        /// quest after the steps that come before it.
        /// </summary>
        private static IQuest Quest(int id)
        {
            return QuestManager.Instance.LoadQuestById(id);
        }

        private static void OpenLog()
        {
            Find<HUDView>().OnQuestButtonPressed();
            // The short run after the press gives the log time to open before the next Find looks
            // for its views.
            Run(0.1f);
        }

        private static void CloseIntro()
        {
            Find<QuestIntroView>().OnClosePressed();
            Run(0.1f);
        }

        /// <summary>Taps the quest in the open log (its intro, shown when it is new, is closed).</summary>
        private static void Select(int questId)
        {
            // List rows carry an Index rather than a quest id, so the quest's position in
            // VisibleQuestList links the id to its row; an id that is not listed gives -1, which
            // matches no row.
            int index = VisibleQuestList.Instance.QuestList.FindIndex(quest => quest.Id == questId);
            Press(Array.Find(FindAll<QuestListItemView>(), cell => cell.Index == index), "_button");
            // If the tap opened an intro, it is closed so that the log's task rows can be pressed.
            if (Find<QuestIntroView>())
            {
                CloseIntro();
            }
        }

        private static void ShowMe(int questId, int task)
        {
            OpenLog();
            // Opening the log can itself show a new quest's intro, which has to be closed before a
            // row can be tapped.
            if (Find<QuestIntroView>())
            {
                CloseIntro();
            }
            Select(questId);
            // Task rows are matched by Index, so task is the task's zero-based position within the
            // selected quest.
            Press(Array.Find(FindAll<QuestTaskItemView>(), cell => cell.Index == task), "_showMeButton");
        }

        private static void BuyTomato()
        {
            // Tapping the stand at item 610 opens the grocer, and row 0 is the item bought; the
            // grocer is then hidden, so each call starts from the board.
            Tap(CellOf(610));
            Field<GrocerElementViewController>(Find<GrocerElementView>(), "_controller").OnItemTapped(0);
            Find<GrocerView>().GetComponent<ReusableView>().Hide();
            Run(0.1f);
        }

        /// <summary>The server's clock moves on (the game was away).</summary>
        private static void Later(long seconds)
        {
            // Adds the given seconds to the current time and syncs the result as server time, so
            // timers read against the server clock see that much time pass at once; the tests use
            // 700 seconds to make quest 2 lapse and 1300 for quest 5.
            TimeUtils.SyncServerTime(TimeUtils.Now + seconds);
        }

        [Fact]
        public void HudQuestButtonOpensTheLogWhereANewQuestShowsItsIntroOnce()
        {
            StartGame(2.5f);
            OpenLog();

            // The log lists quests 1, 2, 3, 5 and 6; quest 4 is absent because it starts only once
            // quest 3 completes, as the chain test shows.
            Assert.True(Find<QuestView>());
            Assert.Equal(new[] { 1, 2, 3, 5, 6 }, VisibleQuestList.Instance.QuestList.Select(quest => quest.Id));
            Assert.Equal(5, FindAll<QuestListItemView>().Length);
            Assert.Equal("Cook Tomato Soup", Field<FontController>(Find<QuestTaskItemView>(), "_descriptionLabel").text);
            Assert.Equal("Cook a tomato soup on the stove.", Field<FontController>(Find<QuestIntroView>(), "_questDescriptionLabel").text);
            CloseIntro();
            Find<QuestView>().GetComponent<ReusableView>().Hide();
            Run(0.1f);

            // Once its intro has been seen, quest 1 is no longer new and moves from the front of
            // the list to the end.
            Assert.False(Quest(1).IsNew);
            Assert.Equal(new[] { 2, 3, 5, 6, 1 }, VisibleQuestList.Instance.QuestList.Select(quest => quest.Id));
            OpenLog();
            // Reopening the log shows the intro of the next new quest instead, so each quest's
            // intro appears only once.
            Assert.Equal("Set the Table", Field<FontController>(Find<QuestIntroView>(), "_questTitleLabel").text);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ShowMeClosesTheLogAndPerformsEachTasksAction()
        {
            StartGame(2.5f);
            ShowMe(1, 0);
            // Show-me closes the log first; the arrow for quest 1's task is compared with the
            // stove's anchor on x and z only, so its height does not matter.
            Assert.False(Find<QuestView>());
            Vector3 arrow = Find<HighlightArrow>().transform.position, stove = CellOf(200).Anchor.position;
            Assert.Equal(new Vector2(stove.x, stove.z), new Vector2(arrow.x, arrow.z));

            // Each task kind has its own action: quest 2 opens the grocer, quest 5's two tasks
            // open storage and the shop, and quest 6's tasks select an expansion sign and point at
            // the order board; each view that opens is hidden before the next ShowMe.
            ShowMe(2, 0);
            Assert.True(Find<GrocerView>());
            Find<GrocerView>().GetComponent<ReusableView>().Hide();
            ShowMe(5, 0);
            Assert.True(Find<StorageView>());
            Find<StorageView>().GetComponent<ReusableView>().Hide();
            ShowMe(5, 1);
            Assert.True(Find<ShopView>());
            Find<ShopView>().GetComponent<ReusableView>().Hide();
            ShowMe(6, 0);
            GameObject sign = BoardExpansionFeature.GetAnyActiveExpansionSign();
            Assert.True(sign && SelectionManager.Instance.IsSelected(sign));
            ShowMe(6, 1);
            Vector3 orderBoard = CellOf(650).Anchor.position;
            // Several arrows can be present by this point, so the check passes if any one of them
            // stands over the order board.
            Assert.Contains(FindAll<HighlightArrow>(), a => a.transform.position.x == orderBoard.x && a.transform.position.z == orderBoard.z);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ChainQuestStartsWithItsIntroOnceTheOneBeforeCompletesAndTeachesARecipe()
        {
            StartGame(2.5f);
            // Quest 3 needs two purchases: after the first, its first task shows progress 1 and
            // quest 4 has not started; the second completes quest 3 and makes quest 4 new.
            BuyTomato();
            Assert.Equal(1, Quest(3).Tasks[0].GetProgressAsInt());
            Assert.False(Quest(3).IsComplete);
            Assert.False(Quest(4).IsNew);
            BuyTomato();
            Assert.True(Quest(3).IsComplete);
            Assert.True(Quest(4).IsNew);
            // Collecting quest 3's reward then opens the intro of the next chain quest, titled
            // Coffee Break.
            Press(Find<QuestCompleteView>(), "_collectButton");
            Run(0.1f);
            Assert.Equal("Coffee Break", Field<FontController>(Find<QuestIntroView>(), "_questTitleLabel").text);
            CloseIntro();
            QuestView log = Find<QuestView>();
            // The log now shows the chain header, with its progress bar at 1.
            Assert.True(Field<GameObject>(log, "_chainQuestHeaderContainer").activeSelf);
            Assert.Equal(1f, Field<UnityEngine.UI.Slider>(log, "_chainQuestProgressBar").value);
            Press(Find<QuestTaskItemView>(), "_showMeButton");
            Vector3 arrow = Find<HighlightArrow>().transform.position, machine = CellOf(201).Anchor.position;
            Assert.Equal(new Vector2(machine.x, machine.z), new Vector2(arrow.x, arrow.z));

            // Experience is read before cooking so that quest 4's reward can be checked as a
            // difference of 5.
            int xp = UserInfo.Instance.Experience;
            Tap(CellOf(201));
            CookingViewController cooking = Field<CookingViewController>(Find<CookingView>(), "_controller");
            // Cooking row 1 on the machine completes quest 4, which teaches recipe 2, stores one
            // of item 660 and adds the 5 experience.
            cooking.OnCraftTapped(1);
            cooking.PerformCraft();
            Run(0.1f);
            Assert.True(Quest(4).IsComplete);
            Assert.True(DiscoveryManager.Instance.IsKnownRecipe(2));
            Assert.Equal(1, Stored(660));
            Assert.Equal(xp + 5, UserInfo.Instance.Experience);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ExpiredQuestNoLongerAdvancesAndItsNoticeClosesIt()
        {
            StartGame(2.5f);
            // Moving the clock 1300 seconds on before cooking lets quest 5 lapse first, so the
            // soup that completes quest 1 no longer adds to quest 5's second task; the cooking
            // test shows that task counting 1 when no time has passed.
            Later(1300);
            Cook(200, 0, 6f);
            Press(Find<QuestCompleteView>(), "_collectButton");
            Assert.True(Quest(1).IsComplete);
            Assert.Equal(0, Quest(5).Tasks[1].GetProgressAsInt());
            Assert.True(Quest(5).IsExpired);
            // Cash is read after quest 1 has paid out, so the final check shows that the expired
            // quest pays nothing.
            int cash = UserInfo.Instance.Cash;

            OpenLog();
            // Tapping an expired quest in the log shows its expired notice instead of its tasks.
            Select(5);
            QuestExpiredView expired = Find<QuestExpiredView>();
            Assert.Equal("Room to Grow Expired!", Field<FontController>(expired, "_questExpiredTitle").text);
            // Closing the notice also closes the log and removes the quest from the list; after
            // that, CompleteExpiredQuest reports false for it.
            expired.OnClosePressed();
            Run(0.1f);
            Assert.False(Find<QuestExpiredView>());
            Assert.False(Find<QuestView>());
            Assert.DoesNotContain(VisibleQuestList.Instance.QuestList, quest => quest.Id == 5);
            Assert.False(QuestManager.Instance.CompleteExpiredQuest(5, false));
            Assert.Equal(cash, UserInfo.Instance.Cash);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LastChanceBuysTheExpiredQuestsRewardWithGems()
        {
            StartGame(2.5f);
            Later(700);
            // Gems are the FavorAmount currency; both balances are read first so the purchase can
            // be checked by difference.
            int gems = UserInfo.Instance.FavorAmount, cash = UserInfo.Instance.Cash;
            OpenLog();
            CloseIntro();
            Select(2);
            QuestLastChanceView lastChance = Find<QuestLastChanceView>();
            Assert.Equal("Painting", Field<FontController>(lastChance, "_rewardItemName").text);
            // The offer names quest 2's item reward and asks 5 gems for it.
            Assert.Equal("5", Field<FontController>(lastChance, "_questLastChanceCost").text);

            lastChance.OnBuyPressed();
            Run(0.1f);
            // Buying takes the 5 gems and pays the whole reward: 20 cash and one of item 710 into
            // storage.
            Assert.Equal(gems - 5, UserInfo.Instance.FavorAmount);
            Assert.Equal(cash + 20, UserInfo.Instance.Cash);
            Assert.Equal(1, Stored(710));
            QuestLastChanceConfirmView confirm = Find<QuestLastChanceConfirmView>();
            // The confirm view shows its purchased panel, and closing it ends the offer and
            // removes quest 2 from the log.
            Assert.True(Field<GameObject>(confirm, "_purchasedRewardView").activeSelf);
            confirm.OnClosePressed();
            Run(0.1f);
            Assert.False(Find<QuestLastChanceView>());
            Assert.DoesNotContain(VisibleQuestList.Instance.QuestList, quest => quest.Id == 2);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LastChanceWithoutTheGemsSendsToTheGemShopAndClosingForgoesIt()
        {
            StartGame(2.5f);
            Later(700);
            // Spending 18 gems leaves 2, short of the offer's 5; the later check that the balance
            // is still 2 shows the failed purchase took nothing.
            CurrencyManager.Instance.SpendCurrency(18, CurrencyManager.CurrencyType.FAVORPOINTS);
            OpenLog();
            CloseIntro();
            Select(2);
            QuestLastChanceView lastChance = Find<QuestLastChanceView>();

            lastChance.OnBuyPressed();
            Run(0.1f);
            Assert.True(Find<NotEnoughCurrencyView>());
            // The failed purchase keeps the quest expired and the offer open behind the currency
            // prompt.
            Assert.True(Quest(2).IsExpired);
            Find<NotEnoughCurrencyView>().GetComponent<ReusableView>().Hide();
            // Closing the offer shows the confirm view's close panel; confirming forgoes the
            // reward, so no item 710 is stored and quest 2 leaves the log.
            lastChance.OnClosePressed();
            Run(0.1f);
            QuestLastChanceConfirmView confirm = Find<QuestLastChanceConfirmView>();
            Assert.True(Field<GameObject>(confirm, "_closeConfirmView").activeSelf);
            confirm.OnClosePressed();
            Run(0.1f);
            Assert.False(Find<QuestLastChanceView>());
            Assert.Equal(2, UserInfo.Instance.FavorAmount);
            Assert.Equal(0, Stored(710));
            Assert.DoesNotContain(VisibleQuestList.Instance.QuestList, quest => quest.Id == 2);
            Assert.Empty(Errors);
        }

        [Fact]
        public void CookingCompletesAQuestWhichPaysAndIsAnnounced()
        {
            StartGame(2.5f);
            int cash = UserInfo.Instance.Cash;
            // Cooking row 0 on the stove, item 200, is what completes quest 1.
            Cook(200, 0, 6f);
            Run(0.5f);

            Assert.True(Quest(1).IsComplete);
            QuestCompleteView complete = Find<QuestCompleteView>();
            Assert.Equal("First Dish", Field<FontController>(complete, "_titleLabel").text);
            // The dialog lists both of quest 1's rewards, experience first, and the 30 cash has
            // already been paid before Collect is pressed.
            Assert.Equal(2, complete.RewardsContainer.childCount);
            Assert.IsType<ExperienceReward>(Quest(1).Rewards[0]);
            Assert.Equal(cash + 30, UserInfo.Instance.Cash);
            // The same soup counts 1 toward quest 5's second task but nothing toward quest 3,
            // whose task counts grocer purchases.
            Assert.Equal(1, Quest(5).Tasks[1].GetProgressAsInt());
            Assert.Equal(0, Quest(3).Tasks[0].GetProgressAsInt());
            Press(complete, "_collectButton");
            // Collecting closes the dialog and drops the completed quest from the log.
            Assert.False(Find<QuestCompleteView>());
            Assert.DoesNotContain(VisibleQuestList.Instance.QuestList, quest => quest.Id == 1);
            Assert.Empty(Errors);
        }

        [Fact]
        public void UnknownOrIncompleteActionCommandDoesNothing()
        {
            StartGame();
            // A command is its name and then an argument, separated by a space; an unknown name, a
            // known name with no argument and an empty string must each do nothing and log no
            // error.
            QuestActionManager.Instance.PerformAction("openTheMoon 3");
            QuestActionManager.Instance.PerformAction("highLightItem");
            QuestActionManager.Instance.PerformAction("");
            Assert.False(Find<HighlightArrow>());
            Assert.False(Find<ShopView>());
            Assert.Empty(Errors);
        }
    }
}
