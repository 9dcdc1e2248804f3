using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Told when a view is gone (hidden and stored or destroyed).</summary>
    public interface IViewDismissSubscriber : IViewEventSubscriber
    {
        void OnViewDismiss(GameObject view);
    }
}
