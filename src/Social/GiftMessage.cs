using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Social
{
    /// <summary>A gift a friend sent the player: what, how many, and from whom.</summary>
    [Serializable, ProtoContract]
    public class GiftMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string giftId;

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int itemQuantity;

        [ProtoMember(4)]
        public string senderFbuid;

        [ProtoMember(5)]
        public string senderFBName;

        [ProtoMember(6)]
        public int senderLevel;
    }
}
