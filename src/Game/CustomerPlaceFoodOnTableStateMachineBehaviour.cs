using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The seated customer puts its food on the seat's table ("FoodPlaced"); "NoTable" when the
    /// table went meanwhile.
    /// </summary>
    public class CustomerPlaceFoodOnTableStateMachineBehaviour : CustomerStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Bind(animator);
            if (Seat == null || Seat.Table == null)
            {
                animator.SetTrigger("NoTable");
                return;
            }
            Customer.PlaceFoodOnTable(Seat.Table, Seat.GetComponentInParent<ChairCellBehaviour>());
            animator.SetTrigger("FoodPlaced");
        }
    }
}
