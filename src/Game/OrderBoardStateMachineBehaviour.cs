/*
 * Each animator state hooks HandleTapped onto the cell's OrderBoardWasTapped event on entry and
 * unhooks it on exit, so a tap is handled by the current state, read from the stored state info.
 * OrderBoardCell must be set before any state is entered, since entering a state uses it.
 */
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A state of the order board's animator ("Start", "Locked", "Idle", "Boxing", "Finished"):
    /// "Start" asks the manager for the board's state, "Boxing" ends the box after
    /// kBoxingDuration, and a tap on the board opens the locked dialog, the order board or the
    /// sent order's rewards.
    /// </summary>
    public class OrderBoardStateMachineBehaviour : StateMachineBehaviour
    {
        /// <summary>
        /// Seconds spent in "Boxing" before the manager hears that the box is done.
        /// </summary>
        private const float kBoxingDuration = 1.5f;

        private AnimatorStateInfo _state;
        private float _enterTime;
        /// <summary>
        /// Keeps FinishProcessing to one call per entry into "Boxing", because OnStateUpdate keeps
        /// running every frame after the duration passes.
        /// </summary>
        private bool _boxed;

        public OrderBoardBehaviour OrderBoardCell { private get; set; }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _state = stateInfo;
            _enterTime = Time.time;
            _boxed = false;
            OrderBoardCell.OrderBoardWasTapped += HandleTapped;
            if (stateInfo.IsName("Start"))
            {
                OrderBoardManager.Instance.AnnounceState(OrderBoardCell.ItemMessage);
            }
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.IsName("Boxing") && !_boxed && Time.time - _enterTime >= kBoxingDuration)
            {
                _boxed = true;
                OrderBoardManager.Instance.FinishProcessing();
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OrderBoardCell.OrderBoardWasTapped -= HandleTapped;
        }

        private void HandleTapped()
        {
            AppItemMessage boardItem = OrderBoardCell.ItemMessage;
            if (_state.IsName("Locked"))
            {
                // If the board unlocked while this state was shown, its state is announced again,
                // raising OrderBoardReadyToProcess or OrderBoardDoneProcessing instead of showing
                // the locked dialog.
                if (boardItem.IsUnlocked)
                {
                    OrderBoardManager.Instance.AnnounceState(boardItem);
                }
                else
                {
                    OrderBoardLockedViewController.Present(new OrderBoardLockedViewController(boardItem), ViewPresentation.Immediate);
                }
            }
            else if (_state.IsName("Idle"))
            {
                OrderBoardViewController.Present(new OrderBoardViewController(), ViewPresentation.Immediate);
            }
            else if (_state.IsName("Finished"))
            {
                // PresentRewards returns at once when no rewards wait, so later taps in this state
                // show nothing.
                OrderBoardManager.Instance.PresentRewards();
            }
        }
    }
}
