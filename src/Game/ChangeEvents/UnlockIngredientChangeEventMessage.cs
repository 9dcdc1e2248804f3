/*
 * Represents an ingredient being unlocked at a grocer cell as a protobuf message. Field 1 wraps
 * the cell's change-event data and field 2 carries the ingredient id. Every change-event, item-id,
 * drop-position and loot query is forwarded to that wrapped cell message.
 */
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Loot;
using System;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.Game.ChangeEvents
{
    [ProtoContract]
    public class UnlockIngredientChangeEventMessage : ProtobufMessage, IChangeEvent, IItemIdLootConditionChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, IsRequired=true)]
        public CellChangeEventMessage cellChangeEventMessage;

        [ProtoMember(2)]
        public int ingredientId;

        /// <summary>
        /// Used by protobuf deserialization. The constructor leaves cellChangeEventMessage null, so
        /// the forwarding members throw until field 1 has been filled.
        /// </summary>
        public UnlockIngredientChangeEventMessage ()
            : base()
        {
            
        }

        public UnlockIngredientChangeEventMessage (ulong cellId, int ingredientId)
            : this()
        {
            this.cellChangeEventMessage = new CellChangeEventMessage (cellId);
            this.ingredientId = ingredientId;
        }

        public ChangeEventMessage ChangeEventMessage
        {
            get
            {
                return this.cellChangeEventMessage.ChangeEventMessage;
            }
        }

        public String LootHashPrefix()
        {
            // Appends this type's name to the cell's prefix so unlock loot hashes differ from
            // other events on the same cell. For example, a cell prefix "P" gives
            // "PUnlockIngredientChangeEventMessage".
            return this.cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
        }
        
        public Vector3 DropPosition()
        {
            return this.cellChangeEventMessage.DropPosition();
        }

        public int ItemId
        {
            get
            {
                return this.cellChangeEventMessage.ItemId;
            }
        }
        public int SecondaryItemId
        {
            get
            {
                return this.cellChangeEventMessage.SecondaryItemId;
            }
        }
    }
}
