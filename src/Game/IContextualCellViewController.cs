using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A view shown while its cell is selected: configured with the cell's behaviour, presented on
    /// selection, dismissed on deselection.
    /// </summary>
    public interface IContextualCellViewController : IConfigurable<MonoBehaviour>
    {
        void Present();
        void Dismiss();
    }
}
