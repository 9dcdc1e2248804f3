using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.OrderBoard
{
    /// <summary>What filling an order pays: coins, experience and gems.</summary>
    [ProtoContract, Serializable]
    public class SingleOrderRewardsMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int coinCount;

        [ProtoMember(2)]
        public int expCount;

        [ProtoMember(3)]
        public int favorCount;
    }
}
