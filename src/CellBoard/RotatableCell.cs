using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>Present while the cell may be turned; each turn is a quarter about the up axis.</summary>
    public class RotatableCell : MonoBehaviour
    {
        private const float kStep = 90f;

        public void Rotate()
        {
            transform.localRotation = transform.localRotation * Quaternion.Euler(0f, kStep, 0f);
        }
    }
}
