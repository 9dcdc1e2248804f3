using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>The quest log's header for a quest: flavor text and quest giver image.</summary>
    [Serializable, ProtoContract]
    public class DetailsViewMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string text;

        [ProtoMember(2)]
        public string image;
    }
}
