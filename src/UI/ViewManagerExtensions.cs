using System;
using Belsavel.Core;

namespace Belsavel.UI
{
    /// <summary>
    /// Makes views from prefabs by name under a view manager and hands them to a callback, which
    /// configures and shows them.
    /// </summary>
    public static class ViewManagerExtensions
    {
        /// <summary>Makes a new instance of the prefab under the manager's object.</summary>
        public static void Create<T>(this ViewManager manager, string prefab, Action<T> onCreated) where T : ReusableView
        {
            PrefabLoader.InstantiateOnObject(manager.gameObject, prefab, instance =>
            {
                T view = instance.GetOrAddComponent<T>();
                manager.Attach(prefab, view);
                onCreated(view);
            });
        }

        /// <summary>
        /// Hands out a stored (hidden) instance of the prefab, telling its IRecyclable components
        /// of the reuse, or makes a new one.
        /// </summary>
        public static void ReuseOrCreate<T>(this ViewManager manager, string prefab, Action<T> onReady) where T : ReusableView
        {
            T view = manager.FindStored<T>(prefab);
            if (view == null)
            {
                Create(manager, prefab, onReady);
                return;
            }
            foreach (IRecyclable recyclable in view.GetComponentsInChildren<IRecyclable>(true))
            {
                recyclable.OnReuse();
            }
            onReady(view);
        }
    }
}
