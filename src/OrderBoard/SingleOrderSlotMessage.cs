using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.OrderBoard
{
    /// <summary>An order-board slot: its order, when it started and when it is ready (seconds), its rewards and the items it asks for.</summary>
    [ProtoContract, Serializable]
    public class SingleOrderSlotMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3)]
        public long startTime;

        [ProtoMember(4)]
        public long readyTime;

        [ProtoMember(5)]
        public SingleOrderRewardsMessage rewards = new SingleOrderRewardsMessage();

        [ProtoMember(6)]
        public SingleOrderItemRequirementMessage[] ticketInfos;
    }
}
