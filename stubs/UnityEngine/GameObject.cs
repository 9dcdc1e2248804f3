// Stand-in for the Unity engine (UnityEngine.GameObject): a named holder of components, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>
    /// A scene object: its transform, its components and its active flag. Activation runs the
    /// components' Awake and OnEnable in the engine's order.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        internal bool IsAsset;
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public int layer;
        /// <summary>
        /// The tag is a plain string: any value is accepted and CompareTag is string equality,
        /// while Unity only allows tags defined in its tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            IsAsset = EngineLoop.BuildingAsset > 0;
            // Every object gets a RectTransform here, even outside any UI, where Unity gives a
            // plain Transform.
            _transform = new RectTransform();
            _transform.Attach(this);
            ComponentList.Add(_transform);
            if (!IsAsset)
            {
                EngineLoop.Register(this);
            }
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed)
                {
                    return false;
                }
                Transform parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            EngineLoop.ActiveChanged(this, wasActive);
        }

        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                return _transform;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            ComponentList.Add(component);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in ComponentList)
            {
                if (!c._destroyed && c is T typed)
                {
                    return typed;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return ComponentList.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return ComponentList.Where(c => !c._destroyed).OfType<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return ComponentList.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.IsAsset)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.Children)
            {
                CollectInChildren(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            // The walk here includes inactive objects, whereas Unity's parameterless form skips
            // components on inactive objects.
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in ComponentList.ToArray())
            {
                if (c is MonoBehaviour && !c._destroyed)
                {
                    received |= Messages.Send(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so a missing receiver is never logged, unlike Unity
            // with RequireReceiver.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in _transform.Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
