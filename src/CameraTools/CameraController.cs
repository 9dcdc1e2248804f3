using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.CameraTools
{
    /// <summary>
    /// The main camera: it looks at the board from kViewOffset above a point, moves to center on
    /// a point, zooms in on one (undone zoom by zoom), and keeps the layers it takes touches from.
    /// </summary>
    public class CameraController : Singleton<CameraController>
    {
        private static readonly Vector3 kViewOffset = new Vector3(0f, 10f, -10f);
        private const float kZoomFactor = 0.5f;

        private static LayerMask s_layerMask = -1;
        private readonly Stack<Vector3> _zooms = new Stack<Vector3>();

        public static LayerMask GetLayerMask()
        {
            return s_layerMask;
        }

        public static void SetLayerMask(LayerMask mask)
        {
            s_layerMask = mask;
        }

        private void Awake()
        {
            gameObject.GetOrAddComponent<Camera>();
            gameObject.tag = "MainCamera";
            transform.position = kViewOffset;
            transform.LookAt(Vector3.zero);
        }

        public void CenterOn(Vector3 point)
        {
            transform.position = point + kViewOffset;
        }

        public void ZoomTo(Vector3 point)
        {
            _zooms.Push(transform.position);
            transform.position = point + kViewOffset * kZoomFactor;
        }

        /// <summary>Back to where the last zoom began; false when no zoom is left to undo.</summary>
        public bool UndoZoom()
        {
            if (_zooms.Count == 0)
            {
                return false;
            }
            transform.position = _zooms.Pop();
            return true;
        }
    }
}
