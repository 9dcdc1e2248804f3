/*
 * Extends the board expansion feature with an accessor that treats its model as the app-specific
 * expansion model.
 */
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Expansion;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.CellBoard
{
    public class AppBoardExpansionFeature : BoardExpansionFeature
    {
        protected AppBoardExpansionFeatureModel AppModel
        {
            // The cast throws if Model is of another type.
            get { return (AppBoardExpansionFeatureModel)this.Model; }
        }
    }
}
