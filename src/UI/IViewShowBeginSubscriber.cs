using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Told when a view starts to show.</summary>
    public interface IViewShowBeginSubscriber : IViewEventSubscriber
    {
        void OnViewShowBegin(GameObject view);
    }
}
