using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The customer clears its food and pays its tip.
    /// </summary>
    public class CustomerRemoveFoodFromTableStateMachineBehaviour : CustomerStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Bind(animator);
            Customer.RemoveFoodFromTable();
        }
    }
}
