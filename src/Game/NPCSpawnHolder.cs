/*
 * A singleton whose transform serves as the NPC spawn parent. It destroys every NPC found beneath
 * it when a game context update includes the "Board" key, or when spawn points report that spawns
 * have stopped. Initialize only enables the component. Subscriptions are made in Awake and removed
 * in OnDestroy.
 */
using System.Collections.Generic;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Events;

namespace Belsavel.Game
{
    public class NPCSpawnHolder : Singleton<NPCSpawnHolder>
    {
        public static UnityEngine.Transform GetSpawnTransform()
        {
            return Instance.transform;
        }

        public static void Initialize()
        {
            Instance.enabled = true;
        }

        private void Awake()
        {
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
            NPCSpawnPoint.NPCSpawnsStopped += HandleNPCSpawnsStopped;
        }

        protected override void OnDestroy()
        {
            // The handlers are unsubscribed before the base singleton teardown runs.
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
            NPCSpawnPoint.NPCSpawnsStopped -= HandleNPCSpawnsStopped;
            base.OnDestroy();
        }

        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (!updatedKeys.ContainsKey("Board"))
            {
                return;
            }

            DestroySpawnedNPCs();
        }

        private void HandleNPCSpawnsStopped()
        {
            DestroySpawnedNPCs();
        }

        /// <summary>
        /// GetComponentsInChildren returns an array of the NPCs active at the moment of the call,
        /// so destroying NPCs during the loop does not change what is iterated, and inactive ones
        /// are not included.
        /// </summary>
        private void DestroySpawnedNPCs()
        {
            NPC[] npcs = GetComponentsInChildren<NPC>();
            foreach (var npc in npcs)
            {
                npc.DestroyNPC();
            }
        }
    }
}
