using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Brings NPCs (the prefab npcPrefabName) onto the board at its position, one every
    /// spawnInterval seconds while there are fewer NPCs than open chairs, under SpawnParent (the
    /// start sets it). NPCSpawnsStopped tells when a spawn point goes.
    /// </summary>
    public class NPCSpawnPoint : MonoBehaviour
    {
        public static event Action NPCSpawnsStopped;

        /// <summary>Where spawned NPCs are kept.</summary>
        public static Transform SpawnParent;

        public string npcPrefabName = "Customer";
        public float spawnInterval = 5f;

        private float _nextSpawnTime;

        private void Start()
        {
            _nextSpawnTime = Time.time + spawnInterval;
        }

        private void Update()
        {
            if (Time.time < _nextSpawnTime || NPCEventManager.IsNavigationPaused)
            {
                return;
            }
            _nextSpawnTime = Time.time + spawnInterval;
            if (FindObjectsOfType<NPC>().Length < NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair).Length)
            {
                Spawn();
            }
        }

        /// <summary>Brings one NPC on; a game's spawn point may choose which, or none.</summary>
        protected virtual void Spawn()
        {
            Spawn(npcPrefabName, null);
        }

        /// <summary>Brings on the prefab's NPC here, then lets the caller set it up.</summary>
        protected void Spawn(string prefabName, Action<GameObject> setup)
        {
            PrefabLoader.InstantiateOnObject(SpawnParent != null ? SpawnParent.gameObject : null, prefabName, npc =>
            {
                npc.transform.position = transform.position;
                if (setup != null)
                {
                    setup(npc);
                }
            });
        }

        private void OnDestroy()
        {
            if (NPCSpawnsStopped != null)
            {
                NPCSpawnsStopped();
            }
        }
    }
}
