using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Which moments of an animator state a callback hears.</summary>
    [Flags]
    public enum AnimatorStateEventBitmask
    {
        StateEnter = 1,
        StateExit = 2
    }

    /// <summary>
    /// Calls back by state name when the Animator beside it enters or leaves a state. The states
    /// must carry an AnimatorStateEventBehaviour in the controller file, which reports to this.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimatorStateMachineAdapter : MonoBehaviour
    {
        private readonly List<StateCallback> _callbacks = new List<StateCallback>();

        private class StateCallback
        {
            public string State;
            public AnimatorStateEventBitmask Events;
            public Action Callback;
        }

        public void AddAnimatorStateCallback(string state, AnimatorStateEventBitmask events, Action callback)
        {
            _callbacks.Add(new StateCallback { State = state, Events = events, Callback = callback });
        }

        public void RemoveAnimatorStateCallback(string state, AnimatorStateEventBitmask events, Action callback)
        {
            _callbacks.RemoveAll(c => c.State == state && c.Events == events && c.Callback == callback);
        }

        public void RemoveAllAnimatorStateEventCallbacks()
        {
            _callbacks.Clear();
        }

        public void SetTrigger(string trigger)
        {
            this.GetOrAddComponent<Animator>().SetTrigger(trigger);
        }

        /// <summary>Calls the callbacks registered for the state and event.</summary>
        internal void OnAnimatorStateEvent(AnimatorStateInfo stateInfo, AnimatorStateEventBitmask stateEvent)
        {
            foreach (StateCallback c in _callbacks.ToArray())
            {
                if ((c.Events & stateEvent) != 0 && stateInfo.IsName(c.State) && _callbacks.Contains(c))
                {
                    c.Callback();
                }
            }
        }
    }
}
