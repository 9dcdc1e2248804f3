using System;
using System.Collections.Generic;

namespace Belsavel.Core
{
    public enum ListenerStackActionType
    {
        Push,
        Pop,
        Remove
    }

    /// <summary>
    /// A stack of distinct items that tells its listener of each change with the index changed:
    /// Push (an item added on top), Pop (the top removed) or Remove (an item below the top removed).
    /// </summary>
    public class ListenerStack<T>
    {
        private readonly List<T> _items = new List<T>();

        public Action<ListenerStackActionType, int> OnStackChanged { get; set; }

        /// <summary>The items, bottom first.</summary>
        public List<T> ItemList
        {
            get { return _items; }
        }

        public T Peek()
        {
            return _items.Count == 0 ? default(T) : _items[_items.Count - 1];
        }

        public void Initialize(T[] items)
        {
            _items.Clear();
            foreach (T item in items)
            {
                Push(item);
            }
        }

        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>Adds the item on top; an item already in the stack stays where it is.</summary>
        public void Push(T item)
        {
            if (_items.Contains(item))
            {
                return;
            }
            _items.Add(item);
            Notify(ListenerStackActionType.Push, _items.Count - 1);
        }

        public void Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
            {
                return;
            }
            bool wasTop = index == _items.Count - 1;
            _items.RemoveAt(index);
            Notify(wasTop ? ListenerStackActionType.Pop : ListenerStackActionType.Remove, index);
        }

        private void Notify(ListenerStackActionType action, int index)
        {
            if (OnStackChanged != null)
            {
                OnStackChanged(action, index);
            }
        }
    }
}
