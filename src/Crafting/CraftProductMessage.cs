using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Crafting
{
    /// <summary>What a craft makes and the experience a harvest gives.</summary>
    [ProtoContract, Serializable]
    public class CraftProductMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int xp;
    }
}
