using System;
using Belsavel.Core;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The board's expansion rules over the player's expansion records (SharedBoard.UserExpansions):
    /// an expansion may start when the player has none on its block yet and its block borders the
    /// starting block (0,0) or a finished expansion's block.
    /// </summary>
    public class BoardExpansionFeatureModel : IExpansionFeatureDatasource
    {
        /// <summary>The game's expansions (the expansion list registers itself when made).</summary>
        public static IExpansionList ExpansionListModel { get; internal set; }

        /// <summary>A record was added or finished.</summary>
        public event Action UserExpansionsChanged;

        protected BoardModel BoardModel
        {
            get { return BoardModel.Instance; }
        }

        protected GroundFeatureMessage Ground
        {
            get { return BoardModel.Instance.Ground; }
        }

        public UserExpansionMessage UserExpansion(int expansionId)
        {
            UserExpansionMessage userExpansion;
            return SharedBoard.Instance.UserExpansions.data.TryGetValue(expansionId, out userExpansion) ? userExpansion : null;
        }

        public void AddUserExpansion(UserExpansionMessage userExpansion)
        {
            SharedBoard.Instance.UserExpansions.data[userExpansion.expansionId] = userExpansion;
            BroadcastExpansionStartedForQuests(userExpansion.expansionId);
            Changed();
        }

        public virtual bool IsAdjacentExpansion(IExpansionMessage expansion)
        {
            ExpansionMessage block = expansion.BaseExpansion;
            if (UserExpansion(block.expansionId) != null)
            {
                return false;
            }
            if (Math.Abs(block.ServerX) + Math.Abs(block.ServerZ) == 1)
            {
                return true;
            }
            foreach (UserExpansionMessage userExpansion in SharedBoard.Instance.UserExpansions.data.Values)
            {
                IExpansionMessage owned = ExpansionListModel != null ? ExpansionListModel.GetExpansionById(userExpansion.expansionId) : null;
                if (owned != null && !UserExpansionNotFinished(userExpansion)
                    && Math.Abs(owned.BaseExpansion.ServerX - block.ServerX) + Math.Abs(owned.BaseExpansion.ServerZ - block.ServerZ) == 1)
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual bool UserExpansionNotFinished(UserExpansionMessage userExpansion)
        {
            return userExpansion == null || !userExpansion.IsComplete;
        }

        /// <summary>Where the app tells its quests an expansion started.</summary>
        protected virtual void BroadcastExpansionStartedForQuests(int expansionId)
        {
        }

        /// <summary>The expansion is finished: its record is marked complete.</summary>
        public virtual void FinishUserExpansion(int expansionId, int groundTileId)
        {
            UserExpansionMessage userExpansion = UserExpansion(expansionId);
            if (userExpansion != null)
            {
                userExpansion.ExpansionState = UserExpansionMessage.UserExpansionState.Complete;
            }
            Changed();
        }

        private void Changed()
        {
            if (UserExpansionsChanged != null)
            {
                UserExpansionsChanged();
            }
        }
    }
}
