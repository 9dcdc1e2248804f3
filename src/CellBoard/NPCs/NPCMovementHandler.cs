using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>Walks an NPC along its path, a step each frame, unless held.</summary>
    public class NPCMovementHandler
    {
        private const float kSpeed = 2f;

        private readonly Transform _transform;
        private Vector3[] _path = new Vector3[0];
        private int _next;
        private bool _held;

        public NPCMovementHandler(Transform transform)
        {
            _transform = transform;
        }

        public bool IsMoving
        {
            get { return !_held && _next < _path.Length; }
        }

        public void SetPath(Vector3[] path)
        {
            _path = path;
            _next = 0;
            _held = false;
        }

        /// <summary>Drops the path and holds the NPC where it is.</summary>
        public void Reset()
        {
            _path = new Vector3[0];
            _next = 0;
            _held = true;
        }

        public void ResumeMovement()
        {
            _held = false;
        }

        /// <summary>Moves on by the frame's distance; true on the step that reaches the path's end.</summary>
        public bool Step(float deltaTime)
        {
            if (!IsMoving)
            {
                return false;
            }
            Vector3 target = _path[_next];
            _transform.position = Vector3.MoveTowards(_transform.position, target, kSpeed * deltaTime);
            if (_transform.position == target)
            {
                _next++;
                return _next == _path.Length;
            }
            _transform.LookAt(target);
            return false;
        }
    }
}
