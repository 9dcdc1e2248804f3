using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>Comparing board positions.</summary>
    public static class Vector3Extensions
    {
        /// <summary>Whether the two points lie within the tolerance of each other.</summary>
        public static bool EqualsVector3(this Vector3 a, Vector3 b, float tolerance)
        {
            return Vector3.Distance(a, b) <= tolerance;
        }
    }
}
