/*
 * Protobuf change event for a tap on a constructed cell, carrying the cell's change header and the
 * tapped item id. Its ChangeEventMessage is not stored directly; it is read through the nested
 * cell header.
 */
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    [ProtoContract]
    public class TapOnConstructedCellChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;

        [ProtoMember(2)]
        public int itemId;
        
        public TapOnConstructedCellChangeEventMessage() {}

        public TapOnConstructedCellChangeEventMessage(ulong cellId, int itemId) : this()
        {
           cellChangeEventMessage = new CellChangeEventMessage(cellId); 
           this.itemId = itemId;
        }

        public Core.ChangeEvents.ChangeEventMessage ChangeEventMessage {
            // Throws NullReferenceException if cellChangeEventMessage was never set.
            get { return cellChangeEventMessage.ChangeEventMessage; }
        }
    }
}
