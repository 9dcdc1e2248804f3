/*
 * While the grocer waits for a click to finish its build, the animator's object carries
 * FinishRepairingOnSelected. Leaving the state spawns the completion particle prefab under the
 * grocer's pivot and removes the component.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Grocer
{
	//!===================================================================
	//! @brief Behaviour when the grocer's animations have finished and
	//! requires a click to occur.
	//!===================================================================
	public class GrocerNeedsClickStateBehaviour : GrocerStateMachineBehaviour
	{
		#region Constants
		private const string kParticleSystemPrefabPath = @"BundledContent/Particles/particle_prefabs/ResourceCompleteParticles";
		#endregion
				
		#region Method Overriding			
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.gameObject.GetOrAddComponent<FinishRepairingOnSelected>();
			
			base.OnStateEnter(animator, stateInfo, layerIndex);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			GameObject particleController = GameObject.Instantiate(Resources.Load(kParticleSystemPrefabPath)) as GameObject;
			// Passing false keeps the prefab's local position, rotation and scale relative to the
			// pivot instead of its world placement.
			particleController.transform.SetParent(Grocer.GrocerPivot, false);
            
			animator.gameObject.RemoveComponent<FinishRepairingOnSelected>();
		}
		#endregion
	}
}
