using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Tutorials
{
    /// <summary>A tutorial step: the TutorialAction classes it runs (full names) and how long, in seconds.</summary>
    [Serializable, ProtoContract]
    public class TutorialStepMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string[] actions = new string[0];

        [ProtoMember(3)]
        public float duration;
    }
}
