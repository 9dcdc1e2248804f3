using Belsavel.CellBoard;

namespace Belsavel.Game
{
    // The class doesn't have any extra as the EditMenuSlot will take care of sending
    //  the DragMotionBegin and DragMotionEnd. The class subscribes to these 2 message
    //  so that we can have different behavior when dealing with walld eco.
    public class AppWallDecoItemEditMenu : AppItemEditMenu
    {

        /// <summary>
        /// Attach and detach must subscribe and unsubscribe the same handlers, or the handlers stay
        /// registered on the static events.
        /// </summary>
        protected override void AttachEvents()
        {
            WallDecoEventManager.OnWallDecoDragStarted += HandleDragMovementStarted;
            WallDecoEventManager.OnWallDecoDragEnded += HandleDragMovementEnded;
        }

        protected override void DetachEvents()
        {
            WallDecoEventManager.OnWallDecoDragStarted -= HandleDragMovementStarted;
            WallDecoEventManager.OnWallDecoDragEnded -= HandleDragMovementEnded;
        }
    }
}
