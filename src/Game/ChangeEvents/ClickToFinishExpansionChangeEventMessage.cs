/*
 * A protobuf change-event message that records which expansion the player tapped to finish.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// The player tapped a mature expansion to finish it.
    /// </summary>
    [ProtoContract]
    public class ClickToFinishExpansionChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }

        [ProtoMember(2)]
        public int expansionId;

        /// <summary>
        /// protobuf-net uses this parameterless constructor when deserializing.
        /// </summary>
        public ClickToFinishExpansionChangeEventMessage() {}

        public ClickToFinishExpansionChangeEventMessage(int expansionId) : this()
        {
            // A message built with this constructor has its required base message set.
            ChangeEventMessage = new ChangeEventMessage();
            this.expansionId = expansionId;
        }
    }
}
