using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Plays a view's show and hide on its animator: the "Show" trigger when the view starts to
    /// show, "Hide" when it starts to hide. Subclasses add their own triggers through Adapter.
    /// </summary>
    public abstract class AnimatorShowHideDelegate : MonoBehaviour, IViewShowBeginSubscriber, IViewHideBeginSubscriber
    {
        private const string kShowTrigger = "Show";
        private const string kHideTrigger = "Hide";

        private AnimatorStateMachineAdapter _adapter;

        protected AnimatorStateMachineAdapter Adapter
        {
            get
            {
                if (_adapter == null)
                {
                    _adapter = this.GetOrAddComponent<AnimatorStateMachineAdapter>();
                }
                return _adapter;
            }
        }

        private void Awake()
        {
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        public void OnViewShowBegin(GameObject view)
        {
            Adapter.SetTrigger(kShowTrigger);
        }

        public void OnViewHideBegin(GameObject view)
        {
            Adapter.SetTrigger(kHideTrigger);
        }
    }
}
