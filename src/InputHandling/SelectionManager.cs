/*
 * Tracks a single selected object and tells the active subscriber components on the old and new
 * objects about each change. IsSelected compares with the stored object and answers false for
 * null.
 */
using UnityEngine;

namespace Belsavel.InputHandling
{
    /// <summary>
    /// The one selected object: selecting another deselects it, selecting null deselects only.
    /// The active ISelectionSubscriber components of the object hear each change.
    /// </summary>
    public class SelectionManager : Singleton<SelectionManager>
    {
        private GameObject _selected;

        public bool IsSelected(GameObject obj)
        {
            return obj != null && _selected == obj;
        }

        public void SelectObject(GameObject obj)
        {
            GameObject previous = _selected;
            // The new selection is stored before any subscriber is called, so IsSelected already
            // reflects it inside the callbacks.
            _selected = obj;
            // Reselecting the current object sends its subscribers no deselection, only a second
            // selection.
            if (previous != null && previous != obj)
            {
                Notify(previous, false);
            }
            if (obj != null)
            {
                Notify(obj, true);
            }
        }

        private static void Notify(GameObject obj, bool selected)
        {
            foreach (ISelectionSubscriber subscriber in obj.GetComponents<ISelectionSubscriber>())
            {
                if (!subscriber.IsActive())
                {
                    continue;
                }
                if (selected)
                {
                    subscriber.OnManagedSelection();
                }
                else
                {
                    subscriber.OnManagedDeselection();
                }
            }
        }
    }
}
