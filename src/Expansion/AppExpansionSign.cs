using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.Expansion
{
    /// <summary>
    /// The app's expansion sign. A tap finishes the expansion once it has matured; on a block not
    /// yet taken it buys the parts the expansion's quest still lacks with gems (or shows what gems
    /// are missing) and starts the expansion.
    /// </summary>
    public class AppExpansionSign : ExpansionSign
    {
        /// <summary>The ground tile of a finished expansion: the board's plain ground.</summary>
        private const int kGroundTileId = 0;

        private AppExpansionModel _model;

        private void OnObjectTapEnded(TappableObject tappableObject)
        {
            if (_model == null)
            {
                _model = new AppExpansionModel(Expansion, Feature.Model);
            }
            if (_model.TapToFinishExpansion())
            {
                Feature.Model.FinishUserExpansion(_model.ExpansionId, kGroundTileId);
            }
            else if (Feature.Model.UserExpansion(_model.ExpansionId) == null)
            {
                StartExpansion();
            }
        }

        private void StartExpansion()
        {
            if (_model.ExpansionItems.NeedsParts && !_model.BuyAllMissingParts())
            {
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(_model.BuyAllMissingPartsCurrencyMissing, null), ViewPresentation.Immediate);
                return;
            }
            if (_model.CanStartUserExpansion())
            {
                _model.StartUserExpansion();
            }
        }

        private void OnDestroy()
        {
            if (_model != null)
            {
                _model.CleanUp();
            }
        }
    }
}
