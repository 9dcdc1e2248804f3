/*
 * Drives a door's animator from the NPCs passing through it. Awake creates any missing entry and
 * exit waypoints, finds or adds an Animator, and subscribes to waypoint, NPC-destroyed and
 * navigation-pause events; OnDestroy undoes all of these. Two sets track NPCs by direction, and
 * their combined size is pushed into the animator's count parameter. As a wall decoration, the
 * door hides the host wall's mesh while attached and shows it again when detached.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Game.ChangeEvents;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class Door : MonoBehaviour, IWallDecoration
    {
        public NPCWaypoint entryPoint;

        public NPCWaypoint exitPoint;

        protected Animator _animator;

        protected string AnimatorControllerName
        {
            get { return "DoorController"; }
        }

        /// <summary>
        /// NPCs heading out: added when they reach the exit waypoint, removed when they reach the
        /// entry.
        /// </summary>
        private HashSet<NPC> npcsExiting;

        /// <summary>
        /// NPCs heading in: added when they reach the entry waypoint, removed when they leave the
        /// exit.
        /// </summary>
        private HashSet<NPC> npcsEntering;

        private string kDoorUsingNpcParameterName = "NPCsGoingThroughCount";

        private string kDoorIsBlockedParameterName = "DoorIsBlocked";

        private void Awake()
        {
            SetupWaypoints();
            SetupStateMachine();

            npcsExiting = new HashSet<NPC>();
            npcsEntering = new HashSet<NPC>();

            // The event is static, so this door hears about every destroyed NPC, including ones it
            // never tracked; removing those from the sets has no effect.
            NPC.GameObjectDestroyedEvent += RemoveNpc;
            entryPoint.OnNPCArrivedToWaypoint += HandleOnNPCArrivedToEntry;
            exitPoint.OnNPCArrivedToWaypoint += HandleOnNPCArrivedToExit;
            exitPoint.OnNPCLeftWaypoint += HandleOnNPCLeftExit;

            NPCEventManager.NPCNavigationPaused += HandleNPCNavigationPaused;
            NPCEventManager.NPCNavigationResumed += HandleNPCNavigationResumed;
        }

        private void OnDestroy()
        {
            CleanupStateMachine();
            NPC.GameObjectDestroyedEvent -= RemoveNpc;
            entryPoint.OnNPCArrivedToWaypoint -= HandleOnNPCArrivedToEntry;
            exitPoint.OnNPCArrivedToWaypoint -= HandleOnNPCArrivedToExit;
            exitPoint.OnNPCLeftWaypoint -= HandleOnNPCLeftExit;

            NPCEventManager.NPCNavigationPaused -= HandleNPCNavigationPaused;
            NPCEventManager.NPCNavigationResumed -= HandleNPCNavigationResumed;
        }

        #region IWallDecoration implementation 

        public void OnParentDecoration(WallBlock wall)
        {
            var meshRenderer = wall.GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                meshRenderer.enabled = false;
            }

            exitPoint.UpdateState();
        }

        public void OnDeparentDecoration(WallBlock oldWall)
        {
            var meshRenderer = oldWall.GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                meshRenderer.enabled = true;
            }

            exitPoint.UpdateState();
        }

        #endregion

        void SetupWaypoints()
        {
            if (entryPoint == null)
            {
                entryPoint = NPCWaypoint.MakeWaypoint(NPCWaypointType.DoorEntry, "Door Entry Waypoint", transform);
                // The entry sits one unit behind the door on its local forward axis; the exit sits
                // half a unit in front, turned 180 degrees.
                entryPoint.transform.localPosition = Vector3.forward * -1f;
                entryPoint.transform.localRotation = Quaternion.Euler(Vector3.up * 0);
            }

            if (exitPoint == null)
            {
                exitPoint = NPCWaypoint.MakeWaypoint(NPCWaypointType.DoorExit, "Door Exit Waypoint", transform);
                exitPoint.transform.localPosition = Vector3.forward * 0.5f;
                exitPoint.transform.localRotation = Quaternion.Euler(Vector3.up * 180);
            }

            var loader = gameObject.AddComponent<PrefabLoader>();
            // When the loader hands back the spawned object, the callback removes the loader
            // component and moves the object to the entry waypoint's position.
            loader.InstantiateObject("CustomerSpawnPoint", obj =>
            {
                gameObject.RemoveComponent<PrefabLoader>();
                obj.transform.position = entryPoint.transform.position;
            });
        }

        protected virtual void SetupStateMachine()
        {
            _animator = GetComponentInChildren<Animator>();

            if (_animator == null)
            {
                _animator = gameObject.GetOrAddComponent<Animator>();
            }
        }

        private void CleanupStateMachine()
        {
            Destroy(_animator);
            _animator = null;
        }

        #region On NPC Enter / Exit

        private void HandleOnNPCArrivedToEntry(NPCWaypoint waypoint, NPC npc)
        {
            // Reaching the entry ends an exit in progress; only an NPC that was not exiting starts
            // an entry.
            var wasExiting = npcsExiting.Remove(npc);

            if (!wasExiting)
            {
                // Inverse, so we don't get added to exiting set
                npcsEntering.Add(npc);
                // The door is flagged as blocked when the exit waypoint lies inside a cell.
                bool isBlocked = exitPoint.IsInsideCell();
                _animator.SetBool(kDoorIsBlockedParameterName, isBlocked);
            }

            _animator.SetInteger(kDoorUsingNpcParameterName, npcsExiting.Count + npcsEntering.Count);
        }

        private void HandleOnNPCLeftExit(NPCWaypoint sender, NPC npc)
        {
            // An exiting NPC that leaves the exit waypoint stays counted until it reaches the
            // entry.
            if (npcsExiting.Contains(npc))
            {
                return;
            }

            npcsEntering.Remove(npc);
            _animator.SetInteger(kDoorUsingNpcParameterName, npcsExiting.Count + npcsEntering.Count);

        }

        private void HandleOnNPCArrivedToExit(NPCWaypoint sender, NPC npc)
        {
            // An NPC that is already entering and then arrives at the exit does not become an
            // exiting one.
            if (npcsEntering.Contains(npc))
            {
                return;
            }

            npcsExiting.Add(npc);
            _animator.SetInteger(kDoorUsingNpcParameterName, npcsExiting.Count + npcsEntering.Count);
        }

        private void RemoveNpc(NPC npc)
        {
            if (npcsExiting != null)
            {
                npcsExiting.Remove(npc);
            }

            if (npcsEntering != null)
            {
                npcsEntering.Remove(npc);
            }

            // Sets ignore an untracked NPC, so for those this rewrites the same total.
            _animator.SetInteger(kDoorUsingNpcParameterName, npcsExiting.Count + npcsEntering.Count);

        }

        #endregion

        private void HandleNPCNavigationPaused()
        {
            // Pausing navigation also clears the blocked flag, and resuming does not set it back.
            _animator.SetBool(kDoorIsBlockedParameterName, false);
            _animator.SetBool("NavigationIsPaused", true);
        }

        private void HandleNPCNavigationResumed()
        {
            _animator.SetBool("NavigationIsPaused", false);
        }
    }
}
