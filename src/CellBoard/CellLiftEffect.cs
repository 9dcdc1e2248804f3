using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>Holds the cell's item up off the board while the cell is being moved.</summary>
    public class CellLiftEffect : MonoBehaviour
    {
        private const float kLiftHeight = 0.5f;

        private Transform _lifted;

        private void Awake()
        {
            Cell cell = GetComponent<Cell>();
            _lifted = cell != null ? cell.item.transform : transform;
            _lifted.localPosition += Vector3.up * kLiftHeight;
        }

        private void OnDestroy()
        {
            _lifted.localPosition -= Vector3.up * kLiftHeight;
        }
    }
}
