using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The customer walks out through a door (to its entry side) and is gone when it gets there,
    /// or at once when there is no way out.
    /// </summary>
    public class CustomerLeaveStateMachineBehaviour : CustomerStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Bind(animator);
            Customer customer = Customer;
            NPCNavigationCallbacks callbacks = new NPCNavigationCallbacks();
            callbacks.SetPathNotFoundCallback(customer.DestroyNPC);
            callbacks.SetArrivedToDestinationCallback(waypoint => customer.DestroyNPC());
            customer.NavigateToFirstPathableWaypoint(NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.DoorEntry), callbacks);
        }
    }
}
