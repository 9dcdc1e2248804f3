using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Loot
{
    /// <summary>The loot entries of each loot-dropping change event, by the event's class name.</summary>
    [Serializable, ProtoContract]
    public class LootDropListMessage : ProtobufDictionary<string, BaseLootDropMessage[]>
    {
    }
}
