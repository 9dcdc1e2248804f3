/*
 * When the animator enters this state, the customer's ShouldDrink result is copied into the
 * "ShouldDrink" bool, so its transitions can choose between drinking and eating.
 */
using UnityEngine;

namespace Belsavel.Game
{
    public class CustomerEatOrDrinkStateMachineBehaviour : CustomerStateMachineBehaviour
    {
        private const string kCustomerShouldDrinkBoolParameter = "ShouldDrink";

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (Customer.ShouldDrink())
            {
                animator.SetBool(kCustomerShouldDrinkBoolParameter, true);
            }
            else
            {
                animator.SetBool(kCustomerShouldDrinkBoolParameter, false);
            }
        }
    }
}
