/*
 * Protobuf record telling the server that a cell's build was finished at once, carrying the cell's
 * change event and the gem price paid.
 */
using System;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>A cell's build was finished at once for gems.</summary>
    [Serializable, ProtoContract]
    public class FertilizeBuildingChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        [ProtoMember(1)]
        public CellChangeEventMessage cellChangeEventMessage;

        [ProtoMember(2)]
        public int gemCost;

        public FertilizeBuildingChangeEventMessage()
        {
        }

        public FertilizeBuildingChangeEventMessage(ulong cellId, int gemCost)
        {
            // The shared header lives inside the cell change event built here from the cell id,
            // and the property below reads it from there.
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.gemCost = gemCost;
        }

        public ChangeEventMessage ChangeEventMessage
        {
            get { return cellChangeEventMessage.ChangeEventMessage; }
        }
    }
}
