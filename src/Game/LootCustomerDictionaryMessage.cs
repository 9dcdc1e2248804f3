using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The loot customers by item id.
    /// </summary>
    [Serializable, ProtoContract]
    public class LootCustomerDictionaryMessage : ProtobufDictionary<int, LootCustomerMessage>
    {
    }
}
