// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): the engine's messages, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal virtual void Attach(GameObject owner)
        {
            _gameObject = owner;
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public bool CompareTag(string value)
        {
            return _gameObject.CompareTag(value);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
    }

    /// <summary>
    /// A component that can be enabled; the engine calls its messages while it is enabled and its
    /// object is active.
    /// </summary>
    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool Awoken;
        internal bool Started;
        internal bool EnabledCalled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                EngineLoop.EnabledChanged(this);
            }
        }

        internal void SetEnabledSilently(bool value)
        {
            _enabled = value;
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>The engine's own per-frame work for built-in behaviours (the animator).</summary>
        internal virtual void EngineUpdate()
        {
        }
    }

    /// <summary>
    /// Base of game scripts: coroutines, and the engine messages found by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();

        internal class InvokeEntry
        {
            public string Method;
            public float Time;
            public float Repeat;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException("routine");
            }
            // The first step runs at once even when the object is inactive, while Unity refuses to
            // start a coroutine on an inactive object and logs an error.
            Coroutine coroutine = new Coroutine(this, routine);
            Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutines.ToArray())
            {
                c.Stop();
            }
        }
    }
}
