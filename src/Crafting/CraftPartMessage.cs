using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Crafting
{
    /// <summary>An ingredient of a recipe: the item and how many.</summary>
    [ProtoContract, Serializable]
    public class CraftPartMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public int quantity;
    }
}
