/*
 * Defers moving the HUD in the view hierarchy until its animator reaches the matching animation
 * state. HUD stack changes only update the reparent data and set a pending flag. Entering any
 * state named after a HUDStack.State then applies a pending push, and exiting one applies a
 * pending pop or removal. Callbacks are registered for every state name in Awake and removed in
 * OnDestroy.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
namespace Belsavel.Game
{
    /// <summary>
    /// HUD hierarchy utility that subscribes to HUDStack events and attaches/dettaches
    /// the HUD based on the unity animation state of the object.
    /// </summary>
    public class HUDHierarchyUtility : MonoBehaviour {

        /// <summary>
        /// Must be assigned before Awake, since Awake registers callbacks on it for each HUD state
        /// name.
        /// </summary>
        public AnimatorStateMachineAdapter animatorAdapter;

        /// <summary>
        /// Holds the parent bookkeeping that is added on push, dropped by index on pop or remove,
        /// and applied by RefreshInHierarchy.
        /// </summary>
        ViewReparentStackBehaviour _viewReparentStackBehaviour;
        bool _shouldMoveToTop;
        bool _shouldMoveBack;

        void Awake()
        {
            HUDStack.Instance.OnStackChanged += OnStackChanged;
            _viewReparentStackBehaviour = gameObject.GetOrAddComponent<ViewReparentStackBehaviour>();
            
            // Animation Events
            foreach (HUDStack.State state in HUDStack.State.AllStates)
            { 
                animatorAdapter.AddAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateEnter, OnAnimationStateEntered);
                animatorAdapter.AddAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateExit, OnAnimationStateExited);
            }
        }
        
        void OnDestroy()
        {
            // The check keeps a missing HUDStack from throwing during destruction.
            if (HUDStack.Instance != null)
            {
                HUDStack.Instance.OnStackChanged -= OnStackChanged;
            }

            foreach (HUDStack.State state in HUDStack.State.AllStates)
            { 
                animatorAdapter.RemoveAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateEnter, OnAnimationStateEntered);
                animatorAdapter.RemoveAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateExit, OnAnimationStateExited);
            }
        }      

        /// <summary>
        /// Pop and Remove are handled identically: drop the parent data at index and wait for a
        /// state exit. Push adds data and waits for a state entry. Any other action type is
        /// ignored.
        /// </summary>
        void OnStackChanged(ListenerStackActionType action, int index)
        {
            switch (action)
            {
                case ListenerStackActionType.Pop:
                    _shouldMoveBack = true;
                    _viewReparentStackBehaviour.RemoveParentData(index);
                    break;
                case ListenerStackActionType.Remove:
                    _shouldMoveBack = true;
                    _viewReparentStackBehaviour.RemoveParentData(index);
                    break;
                case ListenerStackActionType.Push:
                    _shouldMoveToTop = true;
                    _viewReparentStackBehaviour.PushParentData();
                    break;
            }
        }

        void OnAnimationStateEntered()
        {
            if (_shouldMoveToTop)
            {
                // The flag is cleared before refreshing, so several pushes made before one state
                // entry produce a single hierarchy refresh.
                _shouldMoveToTop = false;
                _viewReparentStackBehaviour.RefreshInHierarchy();
            }
        }

        void OnAnimationStateExited()
        {
            if (_shouldMoveBack)
            {
                // As with pushes, several pops or removals made before one state exit collapse
                // into one refresh.
                _shouldMoveBack = false;
                _viewReparentStackBehaviour.RefreshInHierarchy();
            }
        }
    }
}
