using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>Where a cell stood: its position and rotation.</summary>
    public class TransformData
    {
        public Vector3 position;

        public TransformData(Transform transform)
        {
            position = transform.position;
        }
    }
}
