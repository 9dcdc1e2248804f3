/*
 * Holds the board's wall pieces as protobuf field 1; the list starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>The board's wall pieces.</summary>
    [Serializable, ProtoContract]
    public class WallFeatureMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<WallMessage> walls = new List<WallMessage>();
    }
}
