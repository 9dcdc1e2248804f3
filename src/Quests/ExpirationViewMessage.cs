using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>The dialog shown for an expired quest.</summary>
    [Serializable, ProtoContract]
    public class ExpirationViewMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string image;

        [ProtoMember(2)]
        public string text;
    }
}
