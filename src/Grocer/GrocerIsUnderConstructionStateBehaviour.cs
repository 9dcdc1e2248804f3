/*
 * While the grocer awaits repair, the animator's object carries ShowRepairDialogOnSelected; it is
 * added on state enter, before StateEntered is raised, and removed on exit.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Grocer
{
	//!===================================================================
	//! @brief Behaviour when the grocer is trying to be built.
	//!===================================================================
	public class GrocerIsUnderConstructionStateBehaviour : GrocerStateMachineBehaviour
	{		
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{			
			animator.gameObject.GetOrAddComponent<ShowRepairDialogOnSelected>();
			
			base.OnStateEnter(animator, stateInfo, layerIndex);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.gameObject.RemoveComponent<ShowRepairDialogOnSelected>();
		}
	}
}
