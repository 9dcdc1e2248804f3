using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using Belsavel.OrderBoard;
using ProtoBuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's order board: its slots, the seconds a slot rests after an order is sent, and
    /// the loot drops of each loot entry key (OrderBoardLootSchedule).
    /// </summary>
    [Serializable, ProtoContract]
    public class OrderBoardMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<SingleOrderSlotMessage> slots = new List<SingleOrderSlotMessage>();

        [ProtoMember(2)]
        public long submitCooldown;

        [ProtoMember(3)]
        public Dictionary<string, AppLootDropMessage[]> loot = new Dictionary<string, AppLootDropMessage[]>();
    }
}
