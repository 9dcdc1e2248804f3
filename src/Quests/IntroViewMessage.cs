using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>The intro dialog of a quest; a mandatory intro shows by itself when the quest starts.</summary>
    [Serializable, ProtoContract]
    public class IntroViewMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string image;

        [ProtoMember(2)]
        public string text;

        [ProtoMember(3)]
        public float delay;

        [ProtoMember(4)]
        public bool mandatory;
    }
}
