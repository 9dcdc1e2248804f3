using System;
using Belsavel.CellBoard;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's record of a board cell: the framework part, the servings on a counter, and
    /// whether a finished build still waits for the player's tap.
    /// </summary>
    [Serializable, ProtoContract]
    public class AppCellMessage : ProtobufMessage, ICellMessage
    {
        [ProtoMember(1, Name = "baseCell")]
        private CellMessage _baseCell = new CellMessage();

        [ProtoMember(2)]
        public int quantity;

        [ProtoMember(3)]
        public bool needsTap;

        public AppCellMessage() {}

        public AppCellMessage(CellMessage baseCell)
        {
            _baseCell = baseCell;
        }

        public CellMessage BaseCell { get { return _baseCell; } }
    }
}
