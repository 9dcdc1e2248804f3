using System;
using System.Collections.Generic;
using System.Reflection;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    ///  A LIFO container that maintains a listener stack for HUDStack.State.
    /// 
    ///  When the container is updated, all observers that are observing the object
    ///  will be updated with the new state.
    /// 
    ///  A State can only appear once in the list for any given time, and will not
    ///  be duplicated if added multiple times.
    /// </summary>
    public class HUDStack : Singleton<HUDStack>
    {
        public class State
        {
            private readonly string _name;

            private State(string name)
            {
                _name = name;
            }

            public static readonly State Idle = new State("Idle");
            public static readonly State Currency = new State("Currency");
            public static readonly State Neighbor = new State("Neighbor");
            public static readonly State Social = new State("Social");
            public static readonly State Hidden = new State("Hidden");
            public static readonly State CoinsExp = new State("CoinsExp");
            public static readonly State Edit = new State("Edit");
            public static readonly State XPCurrency = new State("XPCurrency");
            public static readonly State ExtraCurrency = new State("ExtraCurrency");

            private static List<State> _allStates = null;
            public static List<State> AllStates
            {
                get
                {
                    if (_allStates == null)
                    {
                        _allStates = new List<State>();
                        var fields = typeof(State).GetFields(BindingFlags.Public | BindingFlags.Static);
                        foreach (var field in fields)
                        {
                            if (field.FieldType == typeof(State))
                            {
                                State s = (State)field.GetValue(null);
                                _allStates.Add(s);
                            }
                        }
                    }
                    return _allStates;
                }
            }
            public override string ToString()
            {
                return _name;
            }
        }
        ListenerStack<State> _stack = new ListenerStack<State>();

        static bool _isPaused = false;
        public static void Pause()
        {
            _isPaused = true;
        }

        public static void Unpause()
        {
            _isPaused = false;
        }

        public Action<ListenerStackActionType, int> OnStackChanged
        {
            get { return _stack.OnStackChanged; }
            set { _stack.OnStackChanged = value; }
        }

        /// <summary>
        /// Returns the total list of state objects
        /// </summary>
        public List<State> StateList
        {
            get { return _stack.ItemList; }
        }

        /// <summary>
        /// Returns the state at the top of the stack
        /// </summary>
        public State CurrentState
        {
            get { return _stack.Peek(); }
        }

        void OnLevelWasLoaded(int level)
        {
            Reset();
        }

        /// <summary>
        /// Initializes this stack with pre-existing items (from left to right)
        /// </summary>
        public void Initialize(params State[] items)
        {
            _stack.Initialize(items);
        }

        /// <summary>
        /// Resets this object to its default state.
        /// </summary>
        public void Reset()
        {
            _stack.Clear();    
        }

        /// <summary>
        /// Pushes a state onto the stack
        /// 
        /// If state already exists, nothing will be changed. 
        /// </summary>
        public void Push(State item)
        {
            if (_isPaused)
                return;

            _stack.Push(item);
            RefreshEditor();
        }

        /// <summary>
        /// Removes a state from the stack
        /// </summary>
        public void Remove(State item)
        {
            if (_isPaused)
                return;

            _stack.Remove(item);
            RefreshEditor();
        }

        private void RefreshEditor()
        {
#if UNITY_EDITOR
            _stack.GetState();
#endif
        }
    }
}
