using System.Collections.Generic;
using System.IO;
using Belsavel.Loot;
using GameServer;
using UnityEngine;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// Queues the player's change events and sends them to the game server in order, once a frame,
    /// as protobuf bytes. An event the server does not accept stays at the head of the queue. An
    /// event that can drop loot drops it as it is added.
    /// </summary>
    public class ChangeEventController : Singleton<ChangeEventController>
    {
        private readonly Queue<IChangeEvent> _queue = new Queue<IChangeEvent>();

        public void AddChangeEvent(IChangeEvent changeEvent)
        {
            _queue.Enqueue(changeEvent);
            ILootDropChangeEvent lootEvent = changeEvent as ILootDropChangeEvent;
            if (lootEvent != null)
            {
                LootDropManager.Instance.DropLoot(lootEvent);
            }
        }

        void Update()
        {
            while (_queue.Count > 0)
            {
                IChangeEvent next = _queue.Peek();
                using (MemoryStream stream = new MemoryStream())
                {
                    ProtoBuf.Serializer.NonGeneric.Serialize(stream, next);
                    if (!GameServerStandIn.Instance.SendChangeEvent(next.GetType().Name, stream.ToArray()))
                    {
                        return;
                    }
                }
                _queue.Dequeue();
            }
        }
    }
}
