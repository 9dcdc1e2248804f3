/*
 * Records an ingredient purchase at a board cell as a protobuf message: field 1 holds the nested
 * cell change event, and fields 2 and 3 hold the ingredient id and quantity. Every change-event,
 * loot and item-id query delegates to the nested cell message, so ingredientId and quantity travel
 * only as data and feed none of those queries.
 */
using ProtoBuf;
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Loot;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class PurchaseIngredientChangeEventMessage : ProtobufMessage, IChangeEvent, IItemIdLootConditionChangeEvent, ILootDropChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage = null;

		[ProtoMember(2)]
		public int ingredientId;

		[ProtoMember(3)]
		public int quantity;

		public PurchaseIngredientChangeEventMessage() {}

		public PurchaseIngredientChangeEventMessage(ulong cellId, int ingredientId, int quantity) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
			this.ingredientId = ingredientId;
			this.quantity = quantity;
		}

		public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }
		/// <summary>
		/// Appending GetType().Name keeps this event's loot prefix apart from other event classes
		/// raised on the same cell.
		/// </summary>
		public string LootHashPrefix() { return cellChangeEventMessage.LootHashPrefix() + GetType().Name; }
		public Vector3 DropPosition() { return cellChangeEventMessage.DropPosition(); }

		public int ItemId { get { return cellChangeEventMessage.ItemId; } }
		public int SecondaryItemId { get { return cellChangeEventMessage.SecondaryItemId; } }
	}
}
