using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Keeps the subscribers of a view's show and hide events and tells them, in subscription
    /// order, what the view does.
    /// </summary>
    public class ViewShowHideHelper : MonoBehaviour
    {
        private readonly List<IViewEventSubscriber> _subscribers = new List<IViewEventSubscriber>();

        /// <summary>Adds the subscriber once; a second call changes nothing.</summary>
        public void Subscribe(IViewEventSubscriber subscriber)
        {
            if (!_subscribers.Contains(subscriber))
            {
                _subscribers.Add(subscriber);
            }
        }

        public void Unsubscribe(IViewEventSubscriber subscriber)
        {
            _subscribers.Remove(subscriber);
        }

        /// <summary>Calls each subscriber of type T still subscribed when its turn comes.</summary>
        internal void Notify<T>(Action<T, GameObject> call) where T : class
        {
            foreach (IViewEventSubscriber subscriber in _subscribers.ToArray())
            {
                T typed = subscriber as T;
                if (typed != null && _subscribers.Contains(subscriber))
                {
                    call(typed, gameObject);
                }
            }
        }
    }
}
