/*
 * Protobuf record of an expansion the player started: a shared change event header, the expansion
 * id, and whether the build was skipped.
 */
using System;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard.ChangeEvents
{
    /// <summary>The player started an expansion; instant when its build was skipped.</summary>
    [Serializable, ProtoContract]
    public class AddExpansionChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        [ProtoMember(1)]
        public ChangeEventMessage changeEventMessage;

        [ProtoMember(2)]
        public int expansionId;

        [ProtoMember(3)]
        public bool instant;

        /// <summary>
        /// Leaves changeEventMessage null until field 1 is filled in.
        /// </summary>
        public AddExpansionChangeEventMessage()
        {
        }

        public AddExpansionChangeEventMessage(int expansionId, bool instant)
        {
            // Each event sent gets a new header; ExpansionModel.StartUserExpansion passes instant
            // as false.
            changeEventMessage = new ChangeEventMessage();
            this.expansionId = expansionId;
            this.instant = instant;
        }

        public ChangeEventMessage ChangeEventMessage
        {
            get { return changeEventMessage; }
        }
    }
}
