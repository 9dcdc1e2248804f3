using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>The ground of one finished expansion: its expansion and ground tile item.</summary>
    [Serializable, ProtoContract]
    public class GroundBlockMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int expansionId;

        [ProtoMember(2)]
        public int groundTileId;

        public GroundBlockMessage()
        {
        }

        public GroundBlockMessage(int expansionId, int groundTileId)
        {
            this.expansionId = expansionId;
            this.groundTileId = groundTileId;
        }
    }
}
