/*
 * Animator state behaviour active while a grocer's build timer runs. On enter it adds the
 * contextual repair progress view, shows a progress bar and subscribes to the cell's item-loaded
 * event; on exit it undoes all three. Every frame it copies the grocer's remaining time into the
 * animator's "TimeLeft" float.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.Grocer
{
    //!===================================================================
    //! @brief   While a grocer is being built, it is put into this state.
    //!===================================================================
    public class GrocerIsBeingBuiltStateBehaviour : GrocerStateMachineBehaviour
    {
        #region Method Overriding
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The base call comes last so StateEntered listeners see the progress view and bar
            // already in place.
            ContextualCellBehaviour.AddContextualCellBehaviour<GrocerRepairProgressViewController>(Grocer);
            ShowProgressBar();
            StartListeningForItemLoaded();

            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetFloat("TimeLeft", Grocer.TimeLeft);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            ContextualCellBehaviour.RemoveContextualCellBehaviour<GrocerRepairProgressViewController>(Grocer);
            HideProgressBar();
            StopListeningForItemLoaded();
        }
        #endregion

        #region Public Methods
        public void ShowProgressBar()
        {
            if (_progressBarViewController == null)
            {
                // Created once with the remaining time and maturity at that moment, then reused
                // while the state lasts.
                _progressBarViewController = new ProgressBarViewController(Grocer.gameObject, Grocer.TimeLeft, Grocer.Maturity, null);
            }
            // Presented on every call, including reuse, so an item reload puts the same bar back
            // into the grocer's object.
            ProgressBarViewController.PresentWithViewInObject(_progressBarViewController);
        }

        public void HideProgressBar()
        {
            if (_progressBarViewController != null)
            {
                _progressBarViewController.SetActive(false);
                // Dropping the controller makes the next entry build a fresh bar with current
                // times.
                _progressBarViewController = null;
            }
        }
        #endregion

        private void StartListeningForItemLoaded()
        {
            // A grocer without a Cell gets no subscription; the stop method checks the same way,
            // so adds and removes stay paired.
            Cell cell = Grocer.GetComponent<Cell>();
            if (cell != null)
            {
                cell.CellItemLoaded += HandleCellItemLoaded;
            }
        }

        private void StopListeningForItemLoaded()
        {
            Cell cell = Grocer.GetComponent<Cell>();
            if (cell != null)
            {
                cell.CellItemLoaded -= HandleCellItemLoaded;
            }
        }

        /// <summary>
        /// Re-presents the bar after the cell's item reloads.
        /// </summary>
        private void HandleCellItemLoaded(Cell sender)
        {
            ShowProgressBar();
        }

        #region Private Members
        private ProgressBarViewController _progressBarViewController;
        #endregion
    }
}
