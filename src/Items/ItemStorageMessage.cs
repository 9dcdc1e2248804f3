using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Items
{
    /// <summary>The storage an item gives when placed (a pantry's capacity).</summary>
    [ProtoContract, Serializable]
    public class ItemStorageMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int capacity;
    }
}
