/*
 * While a grocer is locked, selecting it shows the locked dialog. The behaviour listens for user
 * level changes and, once the grocer reports it is unlocked, fires the "IsUnderConstruction"
 * trigger to leave this state.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Grocer
{
	//!===================================================================
	//! @brief Behaviour when the grocer has been completely locked.
	//!===================================================================
	public class GrocerIsLockedStateBehaviour : GrocerStateMachineBehaviour
	{
		#region Method Overriding		
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Kept because the level callback receives no animator.
			_animator = animator;
			
			animator.gameObject.GetOrAddComponent<ShowLockedDialogOnSelected>();
			UserLevelManager.OnUserLevelChanged += OnUserLevelChanged;
			
			base.OnStateEnter(animator, stateInfo, layerIndex);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.gameObject.RemoveComponent<ShowLockedDialogOnSelected>();
			
			UserLevelManager.OnUserLevelChanged -= OnUserLevelChanged;
		}
		
		/// <summary>
		/// Also unsubscribes when destroyed without an exit, so the static event keeps no handler
		/// to a destroyed behaviour.
		/// </summary>
		private void OnDestroy()
		{
			UserLevelManager.OnUserLevelChanged -= OnUserLevelChanged;
		}
		#endregion
		
		#region Event Callback
		private void OnUserLevelChanged(int level)
		{
			if (Grocer.IsUnlocked)
			{
				_animator.SetTrigger("IsUnderConstruction");
			}
		}
		#endregion
		
		#region Private Members
		private Animator _animator;
		#endregion
	}
}
