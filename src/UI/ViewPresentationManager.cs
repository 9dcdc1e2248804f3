/*
 * Holds the actions now presented and the actions waiting, both matched through
 * PresentViewAction's Equals, so pushing an equal action again is dropped or promoted rather than
 * added twice. Update draws from the queue only while nothing is presented, and Remove is what
 * frees the way for the next queued action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Decides when views are shown. An Immediate push runs its action at once; a Background push
    /// waits in the queue (by CompareTo, then arrival) until nothing is presented and its delay has
    /// passed. A shown action stays presented until it is removed.
    /// </summary>
    public class ViewPresentationManager : Singleton<ViewPresentationManager>
    {
        private readonly List<PresentViewAction> _presented = new List<PresentViewAction>();
        private readonly List<QueuedAction> _queue = new List<QueuedAction>();
        /// <summary>
        /// Stamped on each queued entry so that entries which CompareTo finds equal keep their push
        /// order.
        /// </summary>
        private int _arrivals;

        private class QueuedAction
        {
            public PresentViewAction Action;
            public float ReadyTime;
            public int Arrival;
        }

        public void Push(Action action, ViewPresentation type, float delay = 0f)
        {
            Push(new PresentViewAction(action, delay), type);
        }

        public void Push(PresentViewAction action, ViewPresentation type)
        {
            if (IndexOf(_presented, action) >= 0)
            {
                return;
            }
            // Looked up before the type split. A Background push of an action already queued keeps
            // its first ready time and place. An Immediate push takes it out of the queue and runs
            // it at once, even while another view is presented.
            int queued = _queue.FindIndex(q => action.Equals(q.Action));
            if (type == ViewPresentation.Background)
            {
                if (queued < 0)
                {
                    // The ready time is fixed when the action is pushed: pushed at 10 s with a
                    // delay of 2, it can show from 12 s.
                    _queue.Add(new QueuedAction { Action = action, ReadyTime = Time.time + action.Delay, Arrival = _arrivals++ });
                    _queue.Sort(CompareQueued);
                }
                return;
            }
            if (queued >= 0)
            {
                _queue.RemoveAt(queued);
            }
            Present(action);
        }

        public void Remove(Action action)
        {
            Remove(new PresentViewAction(action, 0f));
        }

        /// <summary>Drops the matching entry, presented or queued.</summary>
        public void Remove(PresentViewAction action)
        {
            int index = IndexOf(_presented, action);
            if (index >= 0)
            {
                _presented.RemoveAt(index);
            }
            _queue.RemoveAll(q => action.Equals(q.Action));
        }

        private void Update()
        {
            if (_presented.Count > 0)
            {
                return;
            }
            // Find takes the first ready entry in sort order, so a later-sorted entry whose delay
            // has passed can go before an earlier one still waiting.
            QueuedAction next = _queue.Find(q => q.ReadyTime <= Time.time);
            if (next != null)
            {
                _queue.Remove(next);
                Present(next.Action);
            }
        }

        private void Present(PresentViewAction action)
        {
            // The action is added before it runs, so a Background push made from inside the action
            // waits behind it.
            _presented.Add(action);
            action.Action();
        }

        private static int IndexOf(List<PresentViewAction> list, PresentViewAction action)
        {
            return list.FindIndex(action.Equals);
        }

        private static int CompareQueued(QueuedAction a, QueuedAction b)
        {
            int order = a.Action.CompareTo(b.Action);
            return order != 0 ? order : a.Arrival.CompareTo(b.Arrival);
        }
    }
}
