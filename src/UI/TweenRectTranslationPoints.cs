using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>The path a TweenController moves its object along: start to target, in local space.</summary>
    public class TweenRectTranslationPoints : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _startLocalPosition;

        [SerializeField]
        private Vector3 _targetLocalPosition;

        public Vector3 StartLocalPosition
        {
            set { _startLocalPosition = value; }
        }

        public Vector3 TargetLocalPosition
        {
            set { _targetLocalPosition = value; }
        }

        /// <summary>Places the object at the fraction of the path (0 start, 1 target).</summary>
        internal void Apply(float progress)
        {
            transform.localPosition = Vector3.Lerp(_startLocalPosition, _targetLocalPosition, progress);
        }
    }
}
