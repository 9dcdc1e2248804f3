/*
 * Base class for grocer animator states. Grocer must be assigned before the states run, since
 * subclasses use it directly. Entering a state raises StateEntered with the concrete runtime type,
 * and only overrides that call the base do so.
 */
using UnityEngine;

namespace Belsavel.Grocer
{
	//!===================================================================
	//! @brief A behaviour script that is attached to the grocer.
	//!===================================================================
	public class GrocerStateMachineBehaviour : StateMachineBehaviour
	{
		#region Events
		public event System.Action<System.Type> StateEntered = delegate{};
		#endregion
		
		#region Properties
		public Game.GrocerShopBehaviour Grocer { get; set; }
		#endregion
		
		#region Method Overriding
		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			StateEntered(GetType());
		}
		#endregion
	}
}
