/*
 * Forwards the Animator's state enter and exit notifications, as single flag values, to the
 * AnimatorStateMachineAdapter on the same object, which then runs the callbacks registered for
 * that state.
 */
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Put on a controller's states ("Belsavel.UI.AnimatorStateEventBehaviour"): reports entering
    /// and leaving the state to the AnimatorStateMachineAdapter beside the Animator.
    /// </summary>
    public class AnimatorStateEventBehaviour : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Report(animator, stateInfo, AnimatorStateEventBitmask.StateEnter);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Report(animator, stateInfo, AnimatorStateEventBitmask.StateExit);
        }

        /// <summary>
        /// Each call passes exactly one flag, which the adapter tests against each callback's event
        /// mask.
        /// </summary>
        private static void Report(Animator animator, AnimatorStateInfo stateInfo, AnimatorStateEventBitmask stateEvent)
        {
            AnimatorStateMachineAdapter adapter = animator.GetComponent<AnimatorStateMachineAdapter>();
            // An Animator without the adapter is skipped silently, so the behaviour can stay on
            // states of objects that have none.
            if (adapter != null)
            {
                adapter.OnAnimatorStateEvent(stateInfo, stateEvent);
            }
        }
    }
}
