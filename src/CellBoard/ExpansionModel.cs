using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// One expansion as the player can take it: its game data and the player's record of it, if
    /// any. Starting it adds a record maturing after the expansion's build time
    /// and tells the server.
    /// </summary>
    public class ExpansionModel
    {
        protected UserExpansionMessage _userExpansion;
        protected IExpansionFeatureDatasource _datasource;
        private readonly IExpansionMessage _expansion;

        public ExpansionModel(IExpansionMessage expansion, IExpansionFeatureDatasource datasource)
        {
            _expansion = expansion;
            _datasource = datasource;
            _userExpansion = datasource.UserExpansion(ExpansionId);
        }

        public int ExpansionId
        {
            get { return _expansion.BaseExpansion.expansionId; }
        }

        public ExpansionMessage ExpansionMessage
        {
            get { return _expansion.BaseExpansion; }
        }

        /// <summary>Lets go of what the model listens to.</summary>
        public virtual void CleanUp()
        {
        }

        /// <summary>Not started yet, and its block borders the player's restaurant.</summary>
        public virtual bool CanStartUserExpansion()
        {
            return _userExpansion == null && _datasource.IsAdjacentExpansion(_expansion);
        }

        public virtual void StartUserExpansion()
        {
            SetupNewUserExpansion(new UserExpansionMessage(ExpansionId, TimeUtils.Now + ExpansionMessage.maturity));
            _datasource.AddUserExpansion(_userExpansion);
            ChangeEventController.Instance.AddChangeEvent(new AddExpansionChangeEventMessage(ExpansionId, false));
        }

        /// <summary>The new record becomes the model's.</summary>
        protected virtual void SetupNewUserExpansion(UserExpansionMessage newUserExpansion)
        {
            _userExpansion = newUserExpansion;
        }
    }
}
