using System;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// A character walking the board: its animator, and a navigation handler that takes it to
    /// waypoints a step each frame. GameObjectDestroyedEvent tells when any NPC goes.
    /// </summary>
    public abstract class NPC : MonoBehaviour
    {
        public static event Action<NPC> GameObjectDestroyedEvent;

        protected Animator _animator;
        private NavigationHandler _navigationHandler;

        private void Awake()
        {
            HandleAwake();
        }

        private void OnDestroy()
        {
            HandleNPCDestroy();
        }

        private void Update()
        {
            _navigationHandler.Update(Time.deltaTime);
        }

        protected virtual void HandleAwake()
        {
            _animator = GetComponentInChildren<Animator>();
            if (_animator == null)
            {
                _animator = gameObject.AddComponent<Animator>();
            }
            _navigationHandler = LoadNavigationHandler();
        }

        protected virtual NavigationHandler LoadNavigationHandler()
        {
            return new NavigationHandler(this);
        }

        protected virtual void HandleNPCDestroy()
        {
            _navigationHandler.Stop();
            if (GameObjectDestroyedEvent != null)
            {
                GameObjectDestroyedEvent(this);
            }
        }

        /// <summary>Walks to the first of the waypoints there is a way to.</summary>
        public void NavigateToFirstPathableWaypoint(NPCWaypoint[] waypoints, NPCNavigationCallbacks callbacks)
        {
            _navigationHandler.NavigateToFirstPathableWaypoint(waypoints, callbacks);
        }

        public void DestroyNPC()
        {
            Destroy(gameObject);
        }
    }
}
