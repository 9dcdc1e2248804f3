using System;
using Belsavel.CellBoard;
using Belsavel.Core.Protobuf;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// The cell part of a cell's change event: the cell id, and the cell's item ids and position
    /// read from the board when the event is made.
    /// </summary>
    [Serializable, ProtoContract]
    public class CellChangeEventMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public ChangeEventMessage changeEventMessage;

        [ProtoMember(2)]
        public ulong cellId;

        [ProtoMember(3)]
        public int itemId;

        [ProtoMember(4)]
        public int secondaryItemId;

        [ProtoMember(5)]
        public float x;

        [ProtoMember(6)]
        public float y;

        [ProtoMember(7)]
        public float z;

        public CellChangeEventMessage()
        {
        }

        public CellChangeEventMessage(ulong cellId)
        {
            changeEventMessage = new ChangeEventMessage();
            this.cellId = cellId;
            ICellMessage cell = SharedBoard.Instance.GetCellById(cellId);
            if (cell != null)
            {
                itemId = cell.BaseCell.itemId;
                secondaryItemId = cell.BaseCell.secondaryItemId;
            }
            Cell cellObject = Cell.GetCellWithCellId(cellId);
            Vector3 position = cellObject != null ? cellObject.transform.position
                : (cell != null ? cell.BaseCell.Position : Vector3.zero);
            x = position.x;
            y = position.y;
            z = position.z;
        }

        public ChangeEventMessage ChangeEventMessage
        {
            get { return changeEventMessage; }
        }

        public int ItemId
        {
            get { return itemId; }
        }

        public int SecondaryItemId
        {
            get { return secondaryItemId; }
        }

        /// <summary>The cell and the event's sequence number: unique per event.</summary>
        public string LootHashPrefix()
        {
            return cellId + ":" + changeEventMessage.version + ":";
        }

        /// <summary>Where loot from this event drops: the cell's position.</summary>
        public Vector3 DropPosition()
        {
            return new Vector3(x, y, z);
        }
    }
}
