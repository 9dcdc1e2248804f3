/*
 * Supplies board expansion data and rules for the app. An expansion counts as adjacent only if
 * every prerequisite expansion is complete, and a user expansion still waiting for its tap counts
 * as unfinished. Finishing an expansion adds its wall and ground tile to the board. Quests are
 * linked to expansions through rewardUnlockExpansionId, and starting an expansion broadcasts spend
 * events for the linked quest's coin and item tasks before base handling runs.
 */
using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.Quests;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Expansion;

namespace Belsavel.Game
{
    public class AppBoardExpansionFeatureModel : BoardExpansionFeatureModel, IAppExpansionFeatureDatasource, IExpansionFeatureDatasource
    {
        public QuestManager QuestModel
        {
            get { return QuestManager.Instance; }
        }

        public CurrencyManager CurrencyModel
        {
            get { return CurrencyManager.Instance; }
        }

        public WallFeatureMessage Walls
        {
            get
            {
                return BoardModel.Walls;
            }
        }

        public override bool IsAdjacentExpansion(IExpansionMessage expansion)
        {
            var isAdjacent = base.IsAdjacentExpansion(expansion);

            if (!isAdjacent)
            {
                return false;
            }

            // The cast throws if the expansion is not an AppExpansionMessage.
            if (!HasAllRequiredExpansions((AppExpansionMessage)expansion))
            {
                return false;
            }

            return true;
        }

        protected override bool UserExpansionNotFinished(UserExpansionMessage userExpansion)
        {
            // A missing record counts as unfinished, and so does one still waiting for the
            // finishing tap.
            if (userExpansion == null)
            {
                return true;
            }

            if (userExpansion.ExpansionState == UserExpansionMessage.UserExpansionState.NeedClick)
            {
                return true;
            }

            return false;
        }
           

        protected override void BroadcastExpansionStartedForQuests(int expansionId)
        {
            var quest = QuestForExpansion(expansionId);

            foreach(var task in quest.Tasks)
            {
                if (task.GetTaskType() == QuestTaskType.QuestTaskSpendCoins)
                {
                    // The task's value, cast to int, is the coin amount reported for that quest
                    // task.
                    EventManager.BroadcastEvent(new SpendCoinsOnQuestEvent((int)task.GetData().value, task.QuestId, task.TaskIndex));
                }
                else if (task.GetTaskType() == QuestTaskType.QuestTaskSpendInventoryItems)
                {
                    var data = task.GetData();
                    var amount = data.value;
                    // Item tasks without criteria broadcast nothing.
                    if (data.criteria.Length > 0)
                    {
                        int itemIdNeeded = (int)data.criteria[0].itemId;
                        EventManager.BroadcastEvent(new SpendInventoryItemOnQuestEvent(itemIdNeeded, amount, task.QuestId, task.TaskIndex));
                    }
                }
            }

            base.BroadcastExpansionStartedForQuests(expansionId);
        }

        public override void FinishUserExpansion(int expansionId, int groundTileId)
        {
            var expansionData = ExpansionListModel.GetExpansionById(expansionId).BaseExpansion;
            // Places a wall piece with the configured expansion wall item id at the expansion's
            // server X and Z coordinates.
            var wall = new WallMessage(AppConstants.Instance.ExpansionWallTileItemId, expansionData.ServerX, expansionData.ServerZ, 0);
            Walls.walls.Add(wall);

            var groundTile = new GroundBlockMessage(expansionId, groundTileId);
            Ground.groundBlocks.Add(groundTile);
            
            BoardModel.ClearBoundingRectCache(); //Extents of the board have changed, clear the cache so next time we go to query for it we get something up-to-date.
            
            // Base handling runs only after the wall, the ground tile and the cache reset are in
            // place.
            base.FinishUserExpansion (expansionId, groundTileId);
        }

        /// <summary>
        /// Returns the first quest in QuestMap whose reward unlocks this id, or a NullQuest when
        /// none does; if several match, the map's enumeration order decides.
        /// </summary>
        public IQuest QuestForExpansion(int expansionId)
        {
            var quests = QuestModel.QuestMap;
            IQuest expansionQuest = new NullQuest();

            foreach (var kvp in quests)
            {
                var quest = kvp.Value;
                if (quest.GetData().rewardUnlockExpansionId == expansionId)
                {
                    expansionQuest = quest;
                    break;
                }
            }

            return expansionQuest;
        }

        private bool HasAllRequiredExpansions(AppExpansionMessage expansion)
        {
            // Every required id must have a user expansion that is complete; a missing one fails
            // the check, and an empty list passes.
            foreach (var id in expansion.requiredExpansionIds)
            {
                var userExpansion = UserExpansion(id);

                if (userExpansion == null || !userExpansion.IsComplete)
                {
                    return false;
                }
            }

            return true;
        }

    }
}
