using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.OrderBoard
{
    /// <summary>One item an order asks for: how many, and how many were handed in.</summary>
    [ProtoContract, Serializable]
    public class SingleOrderItemRequirementMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int requiredCount;

        [ProtoMember(3)]
        public int fulfilledCount;
    }
}
