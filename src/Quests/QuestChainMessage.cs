using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>Quests done one after the other, in the order of questIds.</summary>
    [Serializable, ProtoContract]
    public class QuestChainMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int[] questIds = new int[0];
    }
}
