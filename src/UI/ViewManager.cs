using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// The root object views are made under (ViewManagerExtensions.Create and ReuseOrCreate); it
    /// remembers its views so hidden reusable ones can be handed out again. Found through
    /// ViewManagerRegistry by its object's name.
    /// </summary>
    public class ViewManager : MonoBehaviour
    {
        private readonly List<ReusableView> _views = new List<ReusableView>();

        private void Awake()
        {
            ViewManagerRegistry.Register(this);
        }

        private void OnDestroy()
        {
            ViewManagerRegistry.Unregister(this);
        }

        /// <summary>The views of this manager that are shown now.</summary>
        public List<ReusableView> GetAttachedViews()
        {
            _views.RemoveAll(view => view == null);
            return _views.FindAll(view => view.IsShown);
        }

        internal void Attach(string prefab, ReusableView view)
        {
            view.PrefabName = prefab;
            _views.Add(view);
        }

        /// <summary>A stored (hidden, reusable) view of the prefab, or null.</summary>
        internal T FindStored<T>(string prefab) where T : ReusableView
        {
            _views.RemoveAll(view => view == null);
            return (T)_views.Find(view => view is T && view.PrefabName == prefab && view.IsStored);
        }
    }
}
