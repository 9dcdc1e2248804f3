using System.Linq;
using Belsavel.CellBoard;
using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Expansion;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.InputHandling;
using Belsavel.Quests;
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    public class ExpansionTests : PlayerStateTest
    {
        /// <summary>
        /// kBricks is replaced by kBricksTo to add 2 of item 1200 to the saved storage, so the
        /// expansion can start without buying parts.
        /// </summary>
        private const string kBricks = "\"1103\": 2}", kBricksTo = "\"1103\": 2, \"1200\": 2}";

        private static GameObject Sign(int expansionId)
        {
            // Only signs active in the hierarchy count, so this gives null when no sign shows for
            // the id, as after the expansion is finished.
            return Object.FindObjectsOfType<ExpansionSign>().Select(s => s.gameObject).FirstOrDefault(s => s.activeInHierarchy && s.GetComponent<ExpansionSign>().Expansion.BaseExpansion.expansionId == expansionId);
        }

        private static UserExpansionMessage Record(int expansionId)
        {
            UserExpansionMessage record;
            // Null when the user has no entry for the expansion, that is, it was never started.
            return SharedBoard.Instance.UserExpansions.data.TryGetValue(expansionId, out record) ? record : null;
        }

        [Fact]
        public void TapOnTheSignStartsTheExpansionAndPaysItsQuest()
        {
            UsePlayer(kBricks, kBricksTo);
            StartGame();

            Tap(Sign(6).transform);

            Assert.Equal(UserExpansionMessage.UserExpansionState.NeedClick, Record(6).ExpansionState);
            Assert.False(Record(6).IsMature);
            Assert.NotNull(Sent<AddExpansionChangeEventMessage>());
            Assert.True(QuestManager.Instance.LoadQuestById(6).IsComplete);
            // Starting uses both stored 1200 parts; cash, stored parts and favor are compared as
            // one array so a failure shows all three at once.
            Assert.Equal(new[] { 460, 0, 20 }, new[] { UserInfo.Instance.Cash, Stored(1200), UserInfo.Instance.FavorAmount });
            Assert.NotNull(Sign(6));
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheQuestCompletingLeavesAModelWhoseExpansionIsNotStartedAlone()
        {
            UsePlayer(kBricks, kBricksTo);
            StartGame();
            // Built before the tap so that its clean-up runs after the quest completes, which must
            // log no error.
            var notStarted = new AppExpansionModel(AppExpansionList.Instance.GetExpansionById(6), Find<AppBoardExpansionFeature>().Model);

            Tap(Sign(6).transform);

            Assert.True(QuestManager.Instance.LoadQuestById(6).IsComplete);
            notStarted.CleanUp();
            Assert.Empty(Errors);
        }

        [Theory]
        [InlineData(20, 16)]
        [InlineData(3, 3)]
        public void MissingPartsAreBoughtWithGemsBeforeTheStart(int gems, int gemsLeft)
        {
            UsePlayer("\"favorAmount\": 20", "\"favorAmount\": " + gems);
            StartGame();

            Tap(Sign(6).transform);

            // With 20 gems the missing 1200 parts cost 4 and the expansion starts; with 3 nothing
            // is spent and the NotEnoughCurrencyView shows instead.
            bool bought = gems > gemsLeft;
            Assert.Equal(gemsLeft, UserInfo.Instance.FavorAmount);
            Assert.Equal(bought, Record(6) != null);
            Assert.Equal(!bought, Find<NotEnoughCurrencyView>() != null);
            BuyAllItemsChangeEventMessage buyAll = Sent<BuyAllItemsChangeEventMessage>();
            // When bought, the BuyAll event carries source 1000, target expansion 6, and the one
            // missing item 1200 with quantity 2; otherwise no event is sent.
            Assert.Equal(bought ? new[] { 1000, 6, 1200, 2 } : null, buyAll == null ? null : new[] { buyAll.source, buyAll.targetItemId, buyAll.itemIds.Single(), buyAll.quantities.Single() });
        }

        [Fact]
        public void TapOnAMaturedSignFinishesTheExpansionWithItsWallAndGround()
        {
            UsePlayer(kBricks, kBricksTo);
            StartGame();
            int walls = BoardModel.Instance.Walls.walls.Count;
            Tap(Sign(6).transform);

            // A tap before maturity leaves the state at NeedClick and sends no finish event; the
            // 10 seconds run below let the expansion mature.
            Tap(Sign(6).transform);
            Assert.Equal(UserExpansionMessage.UserExpansionState.NeedClick, Record(6).ExpansionState);
            Assert.Null(Sent<ClickToFinishExpansionChangeEventMessage>());

            Run(10f);
            Tap(Sign(6).transform);
            Assert.True(Record(6).IsComplete);
            Assert.NotNull(Sent<ClickToFinishExpansionChangeEventMessage>());
            WallMessage wall = BoardModel.Instance.Walls.walls.Last();
            // Finishing adds one wall of item 900 at x 1, z 0, and ground tagged with expansion 6;
            // sign 6 then gives way to sign 7.
            Assert.Equal(new[] { walls + 1, 900, 1, 0 }, new[] { BoardModel.Instance.Walls.walls.Count, wall.itemId, wall.x, wall.z });
            Assert.Equal(6, BoardModel.Instance.Ground.groundBlocks.Last().expansionId);
            Assert.Null(Sign(6));
            Assert.NotNull(Sign(7));
            Assert.Empty(Errors);
        }

        [Theory]
        [InlineData("", 6)]
        [InlineData(", \"6\": {\"expansionId\": 6, \"matureTime\": 0, \"expansionState\": 0}", 6)]
        [InlineData(", \"6\": {\"expansionId\": 6, \"matureTime\": 0, \"expansionState\": 1}", 7)]
        public void SignsStandOnBlocksNextToFinishedExpansionsWhoseRequiredOnesAreDone(string saved, int onlySign)
        {
            // Cuts the closing braces after the saved expansion dictionary's last entry and
            // inserts the saved text before them, adding an entry for expansion 6 or nothing.
            UsePlayer("\"expansionState\": 1}}}", "\"expansionState\": 1}" + saved + "}}");
            StartGame();

            // An unfinished saved expansion 6 (state 0) keeps sign 6; a finished one (state 1)
            // moves the only sign to 7, which then counts as adjacent.
            Assert.Equal(new[] { onlySign }, Object.FindObjectsOfType<ExpansionSign>().Where(s => s.gameObject.activeInHierarchy).Select(s => s.Expansion.BaseExpansion.expansionId));
            var feature = Find<AppBoardExpansionFeature>().Model;
            Assert.Equal(onlySign == 7, feature.IsAdjacentExpansion(AppExpansionList.Instance.GetExpansionById(7)));
        }

        [Fact]
        public void QuestActionHighlightsAndSelectsTheSign()
        {
            StartGame();

            // The action returns true and leaves sign 6 selected.
            Assert.True(new AppHighLightExpansionSignQuestAction().Perform(new[] { "highLightExpansionSign" }));
            Assert.True(SelectionManager.Instance.IsSelected(Sign(6)));
        }
    }
}
