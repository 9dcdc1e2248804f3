/*
 * A change event recording that a cell's item became upgradedItemId, saved as protobuf fields 1
 * and 2. The parameterless constructor leaves the wrapped message null, so ChangeEventMessage
 * throws until deserialization or the other constructor fills it.
 */
using System;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>A cell's item was upgraded to another item.</summary>
    [Serializable, ProtoContract]
    public class UpgradeCellChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        [ProtoMember(1)]
        public CellChangeEventMessage cellChangeEventMessage;

        [ProtoMember(2)]
        public int upgradedItemId;

        public UpgradeCellChangeEventMessage()
        {
        }

        public UpgradeCellChangeEventMessage(ulong cellId, int upgradedItemId)
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.upgradedItemId = upgradedItemId;
        }

        public ChangeEventMessage ChangeEventMessage
        {
            get { return cellChangeEventMessage.ChangeEventMessage; }
        }
    }
}
