/*
 * Protobuf record of one wall piece, fields 1 to 4; the parameterless constructor is there for
 * deserialization and leaves every field at 0.
 */
using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>A wall piece: its item, square and rotation.</summary>
    [Serializable, ProtoContract]
    public class WallMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        /// <summary>
        /// A board square coordinate; NavigationHandler counts the square (x, z) as blocked.
        /// </summary>
        [ProtoMember(2)]
        public int x;

        [ProtoMember(3)]
        public int z;

        [ProtoMember(4)]
        public int rotation;

        public WallMessage()
        {
        }

        public WallMessage(int itemId, int x, int z, int rotation)
        {
            this.itemId = itemId;
            this.x = x;
            this.z = z;
            this.rotation = rotation;
        }
    }
}
