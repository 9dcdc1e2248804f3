/*
 * Keeps a list whose positions match the delegate's indices: the controller at position i is the
 * one made for i, or last refreshed with i. Count, the indexer and enumeration all read that same
 * list, which only Refresh and Clear change.
 */
using System.Collections;
using System.Collections.Generic;

namespace Belsavel.UI
{
    /// <summary>
    /// Keeps as many view controllers as the delegate's PoolCount: Refresh rebinds the ones it has,
    /// makes and presents the missing ones and dismisses the extra ones; Clear dismisses them all.
    /// </summary>
    public class ViewControllerPool<T> : IEnumerable<T> where T : IPoolableViewController
    {
        private readonly IViewControllerPoolDelegate<T> _delegate;
        private readonly List<T> _controllers = new List<T>();

        public ViewControllerPool(IViewControllerPoolDelegate<T> poolDelegate)
        {
            _delegate = poolDelegate;
        }

        public int Count
        {
            get { return _controllers.Count; }
        }

        public T this[int index]
        {
            get { return _controllers[index]; }
        }

        public void Refresh()
        {
            int count = _delegate.PoolCount;
            // Extras are trimmed first and from the end, so the controllers that stay keep their
            // indices. For example, going from 5 to 3 dismisses the controllers at 4, then 3.
            while (_controllers.Count > count)
            {
                T extra = _controllers[_controllers.Count - 1];
                _controllers.RemoveAt(_controllers.Count - 1);
                extra.Dismiss();
            }
            // Existing positions are rebound and missing ones appended in index order. With 2
            // controllers and a count of 4, indices 0 and 1 are refreshed, and 2 and 3 are made
            // and presented.
            for (int i = 0; i < count; i++)
            {
                if (i < _controllers.Count)
                {
                    _delegate.RefreshPoolableViewController(_controllers[i], i);
                }
                else
                {
                    T controller = _delegate.MakePoolableViewController(i);
                    _controllers.Add(controller);
                    controller.Present();
                }
            }
        }

        public void Clear()
        {
            // Dismissing over a copy lets a Dismiss that changes the pool run without breaking the
            // loop. The list is emptied only after every controller has been told.
            foreach (T controller in _controllers.ToArray())
            {
                controller.Dismiss();
            }
            _controllers.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _controllers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
