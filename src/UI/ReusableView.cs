using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A view made by a ViewManager. Show activates it and tells show-begin subscribers; Hide tells
    /// hide-begin and hide-end subscribers, deactivates it and tells dismiss subscribers. A hidden
    /// reusable view is stored for the next ReuseOrCreate of its prefab.
    /// </summary>
    [RequireComponent(typeof(ViewShowHideHelper))]
    public class ReusableView : MonoBehaviour
    {
        private bool _shown;

        /// <summary>The prefab the view was made from.</summary>
        internal string PrefabName { get; set; }

        internal bool IsShown
        {
            get { return _shown; }
        }

        /// <summary>True while the view is hidden and kept for reuse.</summary>
        internal bool IsStored
        {
            get { return !_shown && !gameObject.activeSelf && !DestroyOnDismiss; }
        }

        /// <summary>A dialog is destroyed after its dismiss; a reusable view is kept.</summary>
        protected virtual bool DestroyOnDismiss
        {
            get { return false; }
        }

        private ViewShowHideHelper Helper
        {
            get { return this.GetOrAddComponent<ViewShowHideHelper>(); }
        }

        public void SubscribeToViewEvents(IViewEventSubscriber subscriber)
        {
            Helper.Subscribe(subscriber);
        }

        public void UnsubscribeToViewEvents(IViewEventSubscriber subscriber)
        {
            Helper.Unsubscribe(subscriber);
        }

        /// <summary>Does nothing while the view is shown.</summary>
        public void Show()
        {
            if (_shown)
            {
                return;
            }
            _shown = true;
            gameObject.SetActive(true);
            Helper.Notify<IViewShowBeginSubscriber>((s, view) => s.OnViewShowBegin(view));
        }

        /// <summary>Does nothing unless the view is shown, so a second Hide is harmless.</summary>
        public void Hide()
        {
            if (!_shown)
            {
                return;
            }
            _shown = false;
            ViewShowHideHelper helper = Helper;
            helper.Notify<IViewHideBeginSubscriber>((s, view) => s.OnViewHideBegin(view));
            helper.Notify<IViewHideEndSubscriber>((s, view) => s.OnViewHideEnd(view));
            gameObject.SetActive(false);
            helper.Notify<IViewDismissSubscriber>((s, view) => s.OnViewDismiss(view));
            if (DestroyOnDismiss)
            {
                Destroy(gameObject);
                return;
            }
            foreach (IRecyclable recyclable in GetComponentsInChildren<IRecyclable>(true))
            {
                recyclable.OnStore();
            }
        }
    }
}
