// Stand-in for the Unity engine's player loop: the host-side frame call. Not part of the engine's API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does between frames: it keeps the scene's objects, runs their messages in
    /// the engine's order (Awake, OnEnable, Start, Update, coroutines, animators, LateUpdate, OnDisable,
    /// OnDestroy) and advances Time. The host calls RunFrame or Run.
    /// </summary>
    public static class EngineLoop
    {
        public const float DefaultDeltaTime = 1f / 30f;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static int BuildingAsset;
        private static int s_suspendActivation;

        internal static IEnumerable<GameObject> SceneObjects
        {
            get { return s_objects.Where(go => !go._destroyed).ToArray(); }
        }

        /// <summary>The root objects of the scene.</summary>
        public static GameObject[] RootObjects
        {
            get { return s_objects.Where(go => !go._destroyed && go.transform.parent == null).ToArray(); }
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        /// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale).</summary>
        public static void RunFrame(float deltaTime = DefaultDeltaTime)
        {
            Time.Advance(deltaTime);
            FlushDestroy();

            // No FixedUpdate message or physics step runs anywhere in this loop, unlike Unity.
            Behaviour[] behaviours = LiveBehaviours();
            foreach (Behaviour b in behaviours)
            {
                if (b is MonoBehaviour && !b.Started && IsLive(b))
                {
                    b.Started = true;
                    Messages.Call(b, "Start");
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (b.Started && IsLive(b))
                {
                    Messages.Call(b, "Update");
                }
            }
            foreach (Behaviour b in behaviours)
            {
                MonoBehaviour mb = b as MonoBehaviour;
                // Coroutines of a disabled script are held here until it is enabled again, whereas
                // Unity keeps running coroutines of a disabled MonoBehaviour.
                if (mb != null && IsLive(mb))
                {
                    RunInvokes(mb);
                    foreach (Coroutine c in mb.Coroutines.ToArray())
                    {
                        if (IsLive(mb) && !c.WaitsForEndOfFrame)
                        {
                            c.Resume();
                        }
                    }
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (!(b is MonoBehaviour) && IsLive(b))
                {
                    Guard(b.EngineUpdate);
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (b.Started && IsLive(b))
                {
                    Messages.Call(b, "LateUpdate");
                }
            }
            foreach (Behaviour b in behaviours)
            {
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null && IsLive(mb))
                {
                    foreach (Coroutine c in mb.Coroutines.ToArray())
                    {
                        if (IsLive(mb) && c.WaitsForEndOfFrame)
                        {
                            c.Resume();
                        }
                    }
                }
            }
            FlushDestroy();
        }

        /// <summary>Runs frames of deltaTime until the given seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = DefaultDeltaTime)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / deltaTime - 1e-4));
            for (int i = 0; i < frames; i++)
            {
                RunFrame(deltaTime);
            }
        }

        /// <summary>
        /// Sends OnApplicationPause to every live script, as the engine does when the app is
        /// paused or resumed.
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b is MonoBehaviour)
                {
                    Messages.Send(b, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>
        /// Empties the scene (OnDisable and OnDestroy run, and what they create goes too), clears
        /// PlayerPrefs, time, the random numbers and the loaded resources: a fresh start for the next run.
        /// </summary>
        public static void Reset()
        {
            for (GameObject[] roots = RootObjects; roots.Length > 0; roots = RootObjects)
            {
                foreach (GameObject go in roots)
                {
                    DestroyNow(go);
                }
            }
            s_objects.Clear();
            s_pendingDestroy.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Random.InitState(1);
            Resources.UnloadAll();
            Application.OpenedUrls.Clear();
        }

        private static Behaviour[] LiveBehaviours()
        {
            return s_objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.ComponentList.OfType<Behaviour>())
                .Where(b => b.enabled && b.Awoken && !b._destroyed)
                .ToArray();
        }

        private static bool IsLive(Behaviour b)
        {
            return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void RunInvokes(MonoBehaviour mb)
        {
            foreach (MonoBehaviour.InvokeEntry entry in mb.Invokes.ToArray())
            {
                if (entry.Time > Time.time || !IsLive(mb))
                {
                    continue;
                }
                if (entry.Repeat > 0f)
                {
                    entry.Time += entry.Repeat;
                }
                else
                {
                    mb.Invokes.Remove(entry);
                }
                Messages.Call(mb, entry.Method);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        #region Activation

        internal static void ComponentAdded(Component component)
        {
            Behaviour b = component as Behaviour;
            if (b != null && s_suspendActivation == 0 && !component.gameObject.IsAsset && component.gameObject.activeInHierarchy)
            {
                Activate(b);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (s_suspendActivation > 0 || go.IsAsset || go._destroyed)
            {
                return;
            }
            bool isActive = go.activeInHierarchy;
            if (isActive && !wasActive)
            {
                ActivateTree(go);
            }
            else if (!isActive && wasActive)
            {
                DeactivateTree(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject.IsAsset || s_suspendActivation > 0 || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                Activate(b);
            }
            else if (b.EnabledCalled)
            {
                b.EnabledCalled = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Behaviour b in go.ComponentList.OfType<Behaviour>().ToArray())
            {
                if (!b._destroyed && go.activeInHierarchy)
                {
                    Activate(b);
                }
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                ActivateTree(child.gameObject);
            }
        }

        private static void Activate(Behaviour b)
        {
            if (!b.Awoken)
            {
                b.Awoken = true;
                Messages.Call(b, "Awake");
            }
            if (b.enabled && !b.EnabledCalled && !b._destroyed && b.gameObject.activeInHierarchy)
            {
                b.EnabledCalled = true;
                Messages.Call(b, "OnEnable");
            }
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (Behaviour b in go.ComponentList.OfType<Behaviour>().ToArray())
            {
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null)
                {
                    mb.StopAllCoroutines();
                }
                if (b.EnabledCalled)
                {
                    b.EnabledCalled = false;
                    Messages.Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        /// <summary>Runs build with Awake and OnEnable held back until it returns.</summary>
        internal static void WithoutActivation(Action build)
        {
            s_suspendActivation++;
            try
            {
                build();
            }
            finally
            {
                s_suspendActivation--;
            }
        }

        #endregion

        #region Destruction

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void FlushDestroy()
        {
            foreach (KeyValuePair<Object, float> pending in s_pendingDestroy.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    s_pendingDestroy.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                bool wasActive = go.activeInHierarchy;
                if (wasActive && !go.IsAsset)
                {
                    DeactivateTree(go);
                }
                DestroyTree(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.Children.Remove(go.transform);
                }
                return;
            }
            Component component = obj as Component;
            // A Transform is silently kept here, while Unity refuses with a logged error.
            if (component is Transform)
            {
                return;
            }
            if (component != null)
            {
                DestroyComponent(component);
                component.gameObject.ComponentList.Remove(component);
                return;
            }
            obj._destroyed = true;
        }

        /// <summary>
        /// Runs OnDestroy for the whole tree first and marks it destroyed after, so a script may
        /// still use the components beside it in its OnDestroy, as in the engine.
        /// </summary>
        private static void DestroyTree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject node in tree)
            {
                foreach (Component c in node.ComponentList.ToArray())
                {
                    NotifyDestroy(c);
                }
            }
            foreach (GameObject node in tree)
            {
                foreach (Component c in node.ComponentList)
                {
                    c._destroyed = true;
                }
                node._destroyed = true;
                s_objects.Remove(node);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            foreach (Transform child in go.transform.Children.ToArray())
            {
                CollectTree(child.gameObject, tree);
            }
            tree.Add(go);
        }

        private static void DestroyComponent(Component c)
        {
            NotifyDestroy(c);
            c._destroyed = true;
        }

        private static void NotifyDestroy(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                mb.Invokes.Clear();
            }
            if (b.EnabledCalled)
            {
                b.EnabledCalled = false;
                Messages.Call(b, "OnDisable");
            }
            if (b.Awoken)
            {
                Messages.Call(b, "OnDestroy");
                Animator animator = b as Animator;
                if (animator != null)
                {
                    animator.DestroyBehaviours();
                }
            }
        }

        #endregion
    }
}
