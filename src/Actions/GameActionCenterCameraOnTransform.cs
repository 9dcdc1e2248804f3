/*
 * Keeps a target and offset until Execute hands them to the shared camera controller.
 */
using Belsavel.CameraTools;
using UnityEngine;

namespace Belsavel.Actions
{
    /// <summary>Moves the camera to center on a transform (plus an offset).</summary>
    public class GameActionCenterCameraOnTransform
    {
        private readonly Transform _target;
        private readonly Vector3 _offset;

        public GameActionCenterCameraOnTransform(Transform target, Vector3 offset = default(Vector3))
        {
            _target = target;
            _offset = offset;
        }

        public void Execute()
        {
            // The target's position is read at each call, so repeated runs follow a moving target;
            // the default offset is zero.
            CameraController.Instance.CenterOn(_target.position + _offset);
        }
    }
}
