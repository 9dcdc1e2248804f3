using Belsavel.CellBoard;
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.InputHandling
{
    /// <summary>
    /// Lets the player drag its object over the board plane (the layers of dragAlongLayerMask):
    /// the host's drag calls BeginDrag, DragTo for each point, then EndDrag. Dragging a wall
    /// decoration is told to WallDecoEventManager.
    /// </summary>
    public class DraggableObjectAlongPlane : MonoBehaviour
    {
        public LayerMask dragAlongLayerMask;

        private bool IsWallDecoration
        {
            get { return AppItemMessage.LoadById(GetComponent<Cell>().ItemId).IsWallDeco; }
        }

        public void BeginDrag()
        {
            if (IsWallDecoration)
            {
                WallDecoEventManager.WallDecoDragStarted();
            }
        }

        /// <summary>Moves the object over the point; its height stays.</summary>
        public void DragTo(Vector3 point)
        {
            transform.position = new Vector3(point.x, transform.position.y, point.z);
        }

        public void EndDrag()
        {
            if (IsWallDecoration)
            {
                WallDecoEventManager.WallDecoDragEnded();
            }
        }
    }
}
