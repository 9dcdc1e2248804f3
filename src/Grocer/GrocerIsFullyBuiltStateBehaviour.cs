/*
 * On entering the fully built state machine it adds the popup-on-select component and notifies the
 * grocer, then runs OnStateEnter itself so StateEntered fires; leaving removes the component.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Grocer
{
	//!===================================================================
	//! @brief   Once a grocer is built, it is put into this state.
	//!===================================================================
	public class GrocerIsFullyBuiltStateBehaviour : GrocerStateMachineBehaviour
	{
		#region Method Overriding
		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
			animator.gameObject.GetOrAddComponent<ShowGrocerPopupOnSelected>();
			
			Grocer.OnIsFullyBuilt();
			// Default state info and layer 0 are enough because the base only reports this type.
			OnStateEnter(animator, new AnimatorStateInfo(), 0);
		}
		
		public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
		{
			animator.gameObject.RemoveComponent<ShowGrocerPopupOnSelected>();
		}
		#endregion
	}
}
