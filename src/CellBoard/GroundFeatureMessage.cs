/*
 * Protobuf record of the finished expansions' ground blocks; the list starts empty, so a new
 * record never holds a null list.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>The ground blocks of the finished expansions.</summary>
    [Serializable, ProtoContract]
    public class GroundFeatureMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<GroundBlockMessage> groundBlocks = new List<GroundBlockMessage>();
    }
}
