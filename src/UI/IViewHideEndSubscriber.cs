using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Told when a view has finished hiding.</summary>
    public interface IViewHideEndSubscriber : IViewEventSubscriber
    {
        void OnViewHideEnd(GameObject view);
    }
}
