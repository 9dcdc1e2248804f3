/*
 * While restocking, the grocer is asked to update its fully-stocked status at most once every 5
 * seconds of game time, not every frame.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Grocer
{
	//!===================================================================
	//! @brief   While a grocer is restocking, it is put into this state.
	//!===================================================================
	public class GrocerStateRestockingStateBehaviour : GrocerStateMachineBehaviour
	{
		//!-----------------------------------------
		//! Method Overriding
		//!-----------------------------------------
		private const float kSecondsBetweenCheckForStateUpdate = 5.0f;

        /// <summary>
        /// Starts at 0, so the first check happens once Time.time reaches 5; the value carries over
        /// if the state is entered again.
        /// </summary>
        private float lastTimeChecked = 0.0f;

		public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (UnityEngine.Time.time - lastTimeChecked < kSecondsBetweenCheckForStateUpdate)
			{
				return;
			}

            lastTimeChecked = UnityEngine.Time.time;
            Grocer.UpdateGrocerFullyStocked();

		}
	}
}
