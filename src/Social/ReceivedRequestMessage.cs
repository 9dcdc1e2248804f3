using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Social
{
    /// <summary>A friend's request for help (a social point) waiting for the player.</summary>
    [Serializable, ProtoContract]
    public class ReceivedRequestMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string requestId;

        [ProtoMember(2)]
        public string senderFbuid;

        [ProtoMember(3)]
        public string facebookName;

        [ProtoMember(4)]
        public int senderLevel;
    }
}
