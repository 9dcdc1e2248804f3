using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// On an appliance's model: in which cooking states the dish stands on this appliance.
    /// </summary>
    public class CookingStateMachineConfig : MonoBehaviour
    {
        public CookingStateMachineBehaviour.CookingStateData[] states;

        public void Apply(Animator animator)
        {
            foreach (CookingStateMachineBehaviour behaviour in animator.GetBehaviours<CookingStateMachineBehaviour>())
            {
                behaviour.Configure(states);
            }
        }
    }
}
