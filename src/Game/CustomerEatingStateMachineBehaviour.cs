using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The customer eats from entering the state until its eating time is over ("DoneEating").
    /// </summary>
    public class CustomerEatingStateMachineBehaviour : CustomerStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Bind(animator);
            Customer.StartEating();
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (Customer.IsDoneEating())
            {
                animator.SetTrigger("DoneEating");
            }
        }
    }
}
