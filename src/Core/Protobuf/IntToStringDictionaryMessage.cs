/*
 * Closes the generic dictionary message over int keys and string values.
 */
using System;
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    [Serializable, ProtoContract]
    public class IntToStringDictionaryMessage : ProtobufDictionary<int, string>
    {
    }
}
