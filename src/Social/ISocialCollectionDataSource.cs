using System.Collections.Generic;
using Belsavel.UI;

namespace Belsavel.Social
{
    /// <summary>The rows of one social section and what its execute button does with the selection.</summary>
    public interface ISocialCollectionDataSource : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber
    {
        ISocialSelectionDelegate SelectionDelegate { get; set; }
        string ExecuteButtonText { get; }

        void SelectAll(HashSet<string> selectedItems);

        /// <summary>Acts on the selection; false ends the social flow.</summary>
        bool OnExecuteTapped(HashSet<string> selectedItems);
    }
}
