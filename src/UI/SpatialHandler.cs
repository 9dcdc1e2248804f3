using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>Scrolls a collection view's scroll rect to its elements.</summary>
    public class SpatialHandler
    {
        private readonly CollectionView _view;

        internal SpatialHandler(CollectionView view)
        {
            _view = view;
        }

        /// <summary>
        /// Scrolls at once so the element at the index is in view (the first element at the
        /// start, the last at the end).
        /// </summary>
        public void MoveToIndex(int index, float offset, float duration, bool animated)
        {
            ScrollRect scrollRect = _view.GetComponentInParent<ScrollRect>();
            if (scrollRect == null)
            {
                return;
            }
            int count = _view.ElementCount;
            float position = count > 1 ? Mathf.Clamp01((float)index / (count - 1)) : 0f;
            scrollRect.horizontalNormalizedPosition = position;
            scrollRect.verticalNormalizedPosition = 1f - position;
            scrollRect.normalizedPosition = new Vector2(position, 1f - position);
        }
    }
}
