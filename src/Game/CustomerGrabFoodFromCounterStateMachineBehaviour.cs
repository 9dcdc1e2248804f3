using System.Linq;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The customer takes a serving from the first counter with food ("FoodGrabbed"), or finds
    /// none ("NoFood").
    /// </summary>
    public class CustomerGrabFoodFromCounterStateMachineBehaviour : CustomerStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Bind(animator);
            CounterCellBehaviour counter = Singleton<CookingProductManager>.Instance.CountersWithFood().FirstOrDefault();
            animator.SetTrigger(Customer.GrabFoodFromCounter(counter) ? "FoodGrabbed" : "NoFood");
        }
    }
}
