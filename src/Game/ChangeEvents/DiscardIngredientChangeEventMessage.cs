/*
 * Protobuf change event that records a discarded ingredient id and its quantity. The parameterless
 * constructor is there for deserialization, and the other constructor creates the fresh
 * ChangeEventMessage header that field 1 requires.
 */
using ProtoBuf;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
    public class DiscardIngredientChangeEventMessage : ProtobufMessage, IChangeEvent
	{
    	[ProtoMember(1, IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; set; }
      
        [ProtoMember(2)]
        public int ingredientId;
        
        [ProtoMember(3)]
        public int quantity;
        
        /// <summary>
        /// Leaves ChangeEventMessage null until deserialized data fills it.
        /// </summary>
        public DiscardIngredientChangeEventMessage() {}
    
        public DiscardIngredientChangeEventMessage(int ingredientId, int quantity) : this()
        {
            this.ChangeEventMessage = new ChangeEventMessage();
            this.ingredientId = ingredientId;
            this.quantity = quantity;
        }
	}
}
