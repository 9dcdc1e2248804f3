using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Keeps a UI object over a board object: each frame it moves to the target's position.</summary>
    public class FollowTransformUIObject : MonoBehaviour
    {
        private Transform _targetTransform;

        public Transform TargetTransform
        {
            set
            {
                _targetTransform = value;
                Follow();
            }
        }

        private void LateUpdate()
        {
            Follow();
        }

        private void Follow()
        {
            if (_targetTransform != null)
            {
                transform.position = _targetTransform.position;
            }
        }
    }
}
