using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Finds the live view managers by their object's name. The main one ("MainViewManager") is
    /// made as a root object on first use; others ("HUDViewManager") exist only where the scene
    /// holds them.
    /// </summary>
    public static class ViewManagerRegistry
    {
        private const string kMainViewManagerName = "MainViewManager";
        private static readonly List<ViewManager> s_managers = new List<ViewManager>();

        public static ViewManager MainViewManager
        {
            get { return NamedViewManager(kMainViewManagerName) ?? new GameObject(kMainViewManagerName).AddComponent<ViewManager>(); }
        }

        /// <summary>The live manager on an object of that name, or null.</summary>
        public static ViewManager NamedViewManager(string name)
        {
            return s_managers.Find(manager => manager != null && manager.name == name);
        }

        internal static void Register(ViewManager manager)
        {
            s_managers.Add(manager);
        }

        internal static void Unregister(ViewManager manager)
        {
            s_managers.Remove(manager);
        }
    }
}
