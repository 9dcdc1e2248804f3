using UnityEngine;

namespace Belsavel.Actions
{
    /// <summary>
    /// Points an arrow at a transform (a cell, a button). The arrow slides into place over
    /// translationTime, points the given way from the offset, follows the target when attached,
    /// bobs when bouncing, and goes by itself after kShowSeconds when hideHighlightAfter; Undo
    /// takes it away.
    /// </summary>
    public class GameActionHighlightTransform
    {
        private const float kShowSeconds = 3f;

        private readonly Transform _target;
        private readonly bool _hideHighlightAfter;
        private readonly float _translationTime;
        private readonly Direction _arrowDirection;
        private readonly Vector3 _offset;
        private readonly bool _attachToTarget;
        private readonly bool _bounce;
        private HighlightArrow _arrow;

        public GameActionHighlightTransform(Transform target, bool hideHighlightAfter = true, float translationTime = 0f,
            Direction arrowDirection = Direction.Down, Vector3 offset = default(Vector3), bool attachToTarget = false, bool bounce = true)
        {
            _target = target;
            _hideHighlightAfter = hideHighlightAfter;
            _translationTime = translationTime;
            _arrowDirection = arrowDirection;
            _offset = offset;
            _attachToTarget = attachToTarget;
            _bounce = bounce;
        }

        public void Execute()
        {
            Undo();
            _arrow = new GameObject("Highlight Arrow").AddComponent<HighlightArrow>();
            _arrow.Show(_target, _offset, _attachToTarget, _translationTime, _bounce, _hideHighlightAfter ? kShowSeconds : 0f);
            _arrow.transform.rotation = Quaternion.Euler(0f, 0f, Angle(_arrowDirection));
        }

        public void Undo()
        {
            if (_arrow != null)
            {
                Object.Destroy(_arrow.gameObject);
                _arrow = null;
            }
        }

        private static float Angle(Direction direction)
        {
            switch (direction)
            {
                case Direction.Up: return 180f;
                case Direction.Left: return -90f;
                case Direction.Right: return 90f;
                default: return 0f;
            }
        }
    }
}
