using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Takes an NPC to a waypoint: a breadth-first search over the board's squares finds the
    /// shortest way round the cells and walls (a door's square lets NPCs through, and is the way
    /// in from outside the board), and the NPC walks it. Waypoints the NPC comes within half a
    /// square of, and leaves again, are told.
    /// </summary>
    public class NavigationHandler
    {
        private const float kWaypointReach = 0.55f;
        private static readonly List<NavigationHandler> s_active = new List<NavigationHandler>();

        protected NPC _npc;
        protected NPCWaypoint _targetWaypoint;
        protected NPCMovementHandler _movementHandler;
        protected NPCNavigationCallbacks _navigationCallbacks;
        private readonly HashSet<NPCWaypoint> _waypointsInReach = new HashSet<NPCWaypoint>();

        public NavigationHandler(NPC npc)
        {
            _npc = npc;
            _movementHandler = new NPCMovementHandler(npc.transform);
            s_active.Add(this);
        }

        public static (int x, int z) Square(Vector3 position)
        {
            return (Mathf.FloorToInt(position.x + 0.5f), Mathf.FloorToInt(position.z + 0.5f));
        }

        /// <summary>Goes to the first waypoint with a way to it; no way to any is reported.</summary>
        public void NavigateToFirstPathableWaypoint(NPCWaypoint[] waypoints, NPCNavigationCallbacks callbacks)
        {
            _navigationCallbacks = callbacks;
            foreach (NPCWaypoint waypoint in waypoints)
            {
                Vector3[] path = FindPath(_npc.transform.position, waypoint.transform.position);
                if (path != null)
                {
                    _targetWaypoint = waypoint;
                    _movementHandler.SetPath(path);
                    callbacks.PathFound(waypoint, path);
                    return;
                }
            }
            _targetWaypoint = null;
            _movementHandler.Reset();
            _movementHandler.ResumeMovement();
            callbacks.PathNotFound();
        }

        /// <summary>Finds the way to the current target again; no way is reported.</summary>
        public virtual void RestartNavigation()
        {
            if (_targetWaypoint == null)
            {
                return;
            }
            _movementHandler.Reset();
            Vector3[] path = FindPath(_npc.transform.position, _targetWaypoint.transform.position);
            if (path == null)
            {
                _targetWaypoint = null;
                _movementHandler.ResumeMovement();
                _navigationCallbacks.PathNotFound();
                return;
            }
            _movementHandler.SetPath(path);
        }

        internal static void RestartNavigationTo(NPCWaypoint waypoint)
        {
            foreach (NavigationHandler handler in s_active.ToArray())
            {
                if (handler._targetWaypoint == waypoint)
                {
                    handler.RestartNavigation();
                }
            }
        }

        /// <summary>A frame of walking, unless NPC navigation is paused.</summary>
        public void Update(float deltaTime)
        {
            if (NPCEventManager.IsNavigationPaused)
            {
                return;
            }
            bool arrived = _movementHandler.Step(deltaTime);
            UpdateWaypointsInReach();
            if (arrived && _targetWaypoint != null)
            {
                NPCWaypoint reached = _targetWaypoint;
                _targetWaypoint = null;
                _navigationCallbacks.ArrivedToDestination(reached);
            }
        }

        public void Stop()
        {
            s_active.Remove(this);
        }

        /// <summary>Tells the waypoints the NPC has come within reach of, and those it has left.</summary>
        private void UpdateWaypointsInReach()
        {
            foreach (NPCWaypoint waypoint in NPCWaypointManager.Waypoints)
            {
                bool inReach = Vector3.Distance(waypoint.transform.position, _npc.transform.position) <= kWaypointReach;
                if (inReach && _waypointsInReach.Add(waypoint))
                {
                    waypoint.Arrived(_npc);
                }
                else if (!inReach && _waypointsInReach.Remove(waypoint))
                {
                    waypoint.Left(_npc);
                }
            }
        }

        /// <summary>The square centres from start to goal, ending on the goal itself; null when there is no way.</summary>
        private static Vector3[] FindPath(Vector3 start, Vector3 goal)
        {
            (int x, int z) from = Square(start);
            (int x, int z) to = Square(goal);
            HashSet<(int x, int z)> blocked = BlockedSquares();
            Dictionary<(int x, int z), (int x, int z)> cameFrom = new Dictionary<(int x, int z), (int x, int z)>();
            Queue<(int x, int z)> open = new Queue<(int x, int z)>();
            cameFrom[from] = from;
            open.Enqueue(from);
            while (open.Count > 0 && !cameFrom.ContainsKey(to))
            {
                (int x, int z) square = open.Dequeue();
                foreach ((int x, int z) next in new[] { (square.x + 1, square.z), (square.x - 1, square.z), (square.x, square.z + 1), (square.x, square.z - 1) })
                {
                    bool free = next == to || (!blocked.Contains(next) && BoardModel.Instance.Contains(next.x, next.z, 0));
                    if (free && !cameFrom.ContainsKey(next))
                    {
                        cameFrom[next] = square;
                        open.Enqueue(next);
                    }
                }
            }
            if (!cameFrom.ContainsKey(to))
            {
                return null;
            }
            List<Vector3> path = new List<Vector3> { goal };
            for ((int x, int z) square = cameFrom[to]; square != from; square = cameFrom[square])
            {
                path.Insert(0, new Vector3(square.x, start.y, square.z));
            }
            return path.ToArray();
        }

        /// <summary>The squares of cells and walls, less the squares of doors.</summary>
        private static HashSet<(int x, int z)> BlockedSquares()
        {
            HashSet<(int x, int z)> blocked = new HashSet<(int x, int z)>();
            HashSet<(int x, int z)> doors = new HashSet<(int x, int z)>();
            foreach (Cell cell in CellRegistry.Instance.Cells)
            {
                (int x, int z) square = (cell.CellInfo.BaseCell.x, cell.CellInfo.BaseCell.z);
                blocked.Add(square);
                if (cell.GetComponentsInChildren<NPCWaypoint>().Any(w => w.waypointType == NPCWaypointType.DoorEntry || w.waypointType == NPCWaypointType.DoorExit))
                {
                    doors.Add(square);
                }
            }
            foreach (WallMessage wall in BoardModel.Instance.Walls.walls)
            {
                blocked.Add((wall.x, wall.z));
            }
            blocked.ExceptWith(doors);
            return blocked;
        }
    }
}
