// Stand-in for the Unity engine's coroutines and yield instructions. Not the engine itself.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running routine of a script: stepped once when started, then once a frame after its
    /// yield instruction is done.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        internal readonly IEnumerator Routine;
        private object _waitingOn;
        private float _resumeTime;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            Routine = routine;
        }

        internal bool WaitsForEndOfFrame
        {
            get { return _waitingOn is WaitForEndOfFrame; }
        }

        internal void Stop()
        {
            Done = true;
            _owner.Coroutines.Remove(this);
        }

        internal void Resume()
        {
            if (Done || IsWaiting())
            {
                return;
            }
            Step();
        }

        private bool IsWaiting()
        {
            if (_waitingOn is WaitForSeconds)
            {
                return Time.time < _resumeTime;
            }
            Coroutine nested = _waitingOn as Coroutine;
            if (nested != null)
            {
                return !nested.Done;
            }
            IEnumerator enumerator = _waitingOn as IEnumerator;
            if (enumerator != null)
            {
                bool more;
                try
                {
                    more = enumerator.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                return more;
            }
            return false;
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Stop();
                return;
            }
            _waitingOn = Routine.Current;
            WaitForSeconds wait = _waitingOn as WaitForSeconds;
            if (wait != null)
            {
                _resumeTime = Time.time + wait.Seconds;
            }
            IEnumerator nested = _waitingOn as IEnumerator;
            if (nested != null && !(nested is CustomYieldInstruction))
            {
                _waitingOn = _owner.StartCoroutine(nested);
            }
        }
    }
}
