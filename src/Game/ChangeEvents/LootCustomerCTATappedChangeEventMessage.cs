/*
 * Protobuf message for a change event recording that a loot customer was tapped. It carries the
 * customer's item id and a drop position, and serves as both a loot-condition event and a
 * loot-drop event. Its hash prefix joins the event's version, time, item id and type name.
 */
using Belsavel.Core.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Loot;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.Game.ChangeEvents
{
    [ProtoContract]
    public class LootCustomerCTATappedChangeEventMessage: ProtobufMessage, IChangeEvent, IItemIdLootConditionChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, Name = "changeEventMessage", IsRequired=true)]
        public ChangeEventMessage ChangeEventMessage { get; private set; }

        [ProtoMember(2)]
        public int lootCustomerItemId;
        
        /// <summary>
        /// This field has no ProtoMember attribute, so protobuf-net leaves it out of the serialized
        /// form.
        /// </summary>
        public Vector3 dropPosition;
        
        public LootCustomerCTATappedChangeEventMessage() : base()
        {
            
        }
        /// <summary>
        /// Only this constructor creates ChangeEventMessage; the parameterless one leaves it unset.
        /// </summary>
        public LootCustomerCTATappedChangeEventMessage(int lootCustomerItemId) : this()
        {
             this.lootCustomerItemId = lootCustomerItemId;
             
             ChangeEventMessage = new ChangeEventMessage();
        }
        
        /// <summary>
        /// The parts are joined with no separators: version 3, time 250 and item 42 give "325042"
        /// followed by the type name.
        /// </summary>
        public string LootHashPrefix()
        {
             return ChangeEventMessage.version.ToString()
                    + ChangeEventMessage.time.ToString()
                    + lootCustomerItemId.ToString()
                    + this.GetType().Name;
        }
        
        public Vector3 DropPosition() { return dropPosition; }
        public int ItemId { get { return lootCustomerItemId; } }
        public int SecondaryItemId { get { return 0; } }        
    }
}
