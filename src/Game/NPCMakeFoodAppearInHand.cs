/*
 * Each time the animator enters this state, it starts spawning the customer's carried food object,
 * with no completion callback.
 */
using UnityEngine;

namespace Belsavel.Game
{
    public class NPCMakeFoodAppearInHand : CustomerStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Customer.InstantiateFood();
        }
    }
}
