using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    /// <summary>A protobuf message holding one keyed map, "data".</summary>
    [Serializable, ProtoContract]
    public class ProtobufDictionary<TKey, TValue> : ProtobufMessage
    {
        [ProtoMember(1, Name = "data")]
        public Dictionary<TKey, TValue> data = new Dictionary<TKey, TValue>();
    }
}
