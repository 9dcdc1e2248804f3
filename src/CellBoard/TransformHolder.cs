using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>Names the transform that stands for its object (where food sits, where the camera aims).</summary>
    public class TransformHolder : MonoBehaviour
    {
        public Transform transformRef;

        /// <summary>The reference of the first holder on the object or its children, or null.</summary>
        public static Transform GetTransformReference(GameObject obj)
        {
            TransformHolder holder = obj.GetComponentInChildren<TransformHolder>();
            return holder != null ? holder.transformRef : null;
        }
    }
}
