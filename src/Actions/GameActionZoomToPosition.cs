using System;
using System.Collections;
using Belsavel.CameraTools;
using UnityEngine;

namespace Belsavel.Actions
{
    /// <summary>
    /// Zooms the camera in on a point; Undo takes the camera back from the last zoom (whichever
    /// action made it) and, once that move is over (the next frame), tells
    /// CameraUndoZoomedToPositionFinished.
    /// </summary>
    public class GameActionZoomToPosition
    {
        public static event Action CameraUndoZoomedToPositionFinished;

        private readonly Vector3 _position;

        public GameActionZoomToPosition(Vector3 position)
        {
            _position = position;
        }

        public void Execute()
        {
            CameraController.Instance.ZoomTo(_position);
        }

        public void Undo()
        {
            CameraController.Instance.UndoZoom();
            CameraController.Instance.StartCoroutine(TellUndoFinished());
        }

        private static IEnumerator TellUndoFinished()
        {
            yield return null;
            if (CameraUndoZoomedToPositionFinished != null)
            {
                CameraUndoZoomedToPositionFinished();
            }
        }
    }
}
