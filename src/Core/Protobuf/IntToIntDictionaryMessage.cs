/*
 * Closes the generic dictionary message over int keys and int values.
 */
using System;
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    [Serializable, ProtoContract]
    public class IntToIntDictionaryMessage : ProtobufDictionary<int, int>
    {
    }
}
