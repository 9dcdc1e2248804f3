using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Moves its object (the HUD) above the views around it and back, following a stack kept in
    /// step with a ListenerStack: each pushed entry remembers where the object was, so when the
    /// top entry goes the object returns there. The move itself waits for RefreshInHierarchy.
    /// </summary>
    public class ViewReparentStackBehaviour : MonoBehaviour
    {
        private readonly List<ParentData> _stack = new List<ParentData>();
        private ParentData _restore;
        private bool _raise;

        private class ParentData
        {
            public Transform Parent;
            public int SiblingIndex;
        }

        public void PushParentData()
        {
            _stack.Add(new ParentData { Parent = transform.parent, SiblingIndex = transform.GetSiblingIndex() });
            _raise = true;
        }

        /// <summary>
        /// Drops the entry at the stack index. Leaving the top, the object is to return where that
        /// entry found it; below the top, the entry above takes over that place.
        /// </summary>
        public void RemoveParentData(int index)
        {
            if (index < 0 || index >= _stack.Count)
            {
                return;
            }
            ParentData removed = _stack[index];
            _stack.RemoveAt(index);
            if (index == _stack.Count)
            {
                _restore = removed;
                _raise = false;
            }
            else
            {
                _stack[index] = removed;
            }
        }

        /// <summary>Makes the pending move: back to the remembered place, or to the top of its siblings.</summary>
        public void RefreshInHierarchy()
        {
            if (_restore != null)
            {
                transform.SetParent(_restore.Parent, false);
                transform.SetSiblingIndex(_restore.SiblingIndex);
                _restore = null;
            }
            if (_raise)
            {
                transform.SetAsLastSibling();
                _raise = false;
            }
        }
    }
}
