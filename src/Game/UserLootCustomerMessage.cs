using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's record of one loot customer: when it last left (server seconds).
    /// </summary>
    [Serializable, ProtoContract]
    public class UserLootCustomerMessage : ProtobufMessage
    {
        [ProtoMember(1, Name = "lastLeaveTime")]
        public long LastLeaveTime;
    }
}
