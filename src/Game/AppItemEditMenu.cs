using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The buttons shown over an item being edited: hidden while the item is dragged (its slot
    /// sends DragMotionBegin and DragMotionEnd), shown again when the drag ends. Subclasses attach
    /// to further drag events while the menu is enabled.
    /// </summary>
    public class AppItemEditMenu : MonoBehaviour
    {
        private void OnEnable()
        {
            AttachEvents();
        }

        private void OnDisable()
        {
            DetachEvents();
        }

        protected virtual void AttachEvents()
        {
        }

        protected virtual void DetachEvents()
        {
        }

        private void DragMotionBegin()
        {
            HandleDragMovementStarted();
        }

        private void DragMotionEnd()
        {
            HandleDragMovementEnded();
        }

        protected void HandleDragMovementStarted()
        {
            SetShown(false);
        }

        protected void HandleDragMovementEnded()
        {
            SetShown(true);
        }

        private void SetShown(bool shown)
        {
            CanvasGroup group = gameObject.GetOrAddComponent<CanvasGroup>();
            group.alpha = shown ? 1f : 0f;
            group.interactable = shown;
            group.blocksRaycasts = shown;
        }
    }
}
