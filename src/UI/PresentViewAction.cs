using System;

namespace Belsavel.UI
{
    /// <summary>
    /// An entry of the presentation queue: the action that shows a view and the seconds it waits
    /// after being pushed.
    /// </summary>
    public class PresentViewAction
    {
        public PresentViewAction(Action action, float delay)
        {
            Action = action;
            Delay = delay;
        }

        public Action Action { get; private set; }

        public float Delay { get; private set; }

        /// <summary>Queue order; equal entries keep their arrival order.</summary>
        public virtual int CompareTo(PresentViewAction other)
        {
            return 0;
        }

        /// <summary>Two entries are the same when they run the same action.</summary>
        public virtual bool Equals(PresentViewAction other)
        {
            return other != null && object.Equals(Action, other.Action);
        }
    }
}
