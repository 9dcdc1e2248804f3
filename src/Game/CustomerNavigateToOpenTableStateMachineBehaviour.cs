using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The customer walks to a chair at a table; "ArrivedAtTable" when it reaches the chair,
    /// "NoTable" when there is no free table or no way to one.
    /// </summary>
    public class CustomerNavigateToOpenTableStateMachineBehaviour : CustomerStateMachineBehaviour
    {
        private Animator _animator;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Bind(animator);
            _animator = animator;
            Customer.NavigateToOpenTable(HandlePathFound, HandleNoTable, HandleNoTable);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (Seat != null)
            {
                Seat.OnNPCArrivedToWaypoint -= HandleArrived;
            }
        }

        private void HandlePathFound(NPCWaypoint waypoint)
        {
            Seat = waypoint as ChairNPCWaypoint;
            if (Seat != null)
            {
                Seat.OnNPCArrivedToWaypoint += HandleArrived;
            }
        }

        private void HandleArrived(NPCWaypoint waypoint, NPC npc)
        {
            if (npc == Customer)
            {
                waypoint.OnNPCArrivedToWaypoint -= HandleArrived;
                _animator.SetTrigger("ArrivedAtTable");
            }
        }

        private void HandleNoTable()
        {
            _animator.SetTrigger("NoTable");
        }
    }
}
