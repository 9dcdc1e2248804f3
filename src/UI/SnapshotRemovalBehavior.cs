using Belsavel.UI.Snapshotter;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// On a view shown over the main canvas snapshot: when the view goes away (hidden, destroyed or
    /// this component removed) the snapshot is removed.
    /// </summary>
    public class SnapshotRemovalBehavior : MonoBehaviour
    {
        private void OnDisable()
        {
            MainCanvasSnapshotter.Remove();
        }
    }
}
