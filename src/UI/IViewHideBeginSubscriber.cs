using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Told when a view starts to hide.</summary>
    public interface IViewHideBeginSubscriber : IViewEventSubscriber
    {
        void OnViewHideBegin(GameObject view);
    }
}
