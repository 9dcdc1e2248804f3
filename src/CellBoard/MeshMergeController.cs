using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>An item's place in the baked board mesh; taken out while the item is edited.</summary>
    public class MeshMergeController : MonoBehaviour
    {
        private void Awake()
        {
            MeshBakerManager.SetMerged(gameObject, true);
        }

        private void OnDestroy()
        {
            MeshBakerManager.Remove(gameObject);
        }

        public void DisableMerge()
        {
            MeshBakerManager.SetMerged(gameObject, false);
        }

        public void ReenableMerge()
        {
            MeshBakerManager.SetMerged(gameObject, true);
        }
    }
}
