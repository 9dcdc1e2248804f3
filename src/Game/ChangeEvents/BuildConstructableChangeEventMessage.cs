/*
 * Serializes a build event for one board cell as a protobuf message whose only field is a nested
 * cell change event. Every change-event, loot-prefix, drop-position and item-id query forwards to
 * that nested message, which the parameterless constructor leaves null for deserialization to
 * fill.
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
	public class BuildConstructableChangeEventMessage : ProtobufMessage, IChangeEvent, IItemIdLootConditionChangeEvent, ILootDropChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage = null;

		public BuildConstructableChangeEventMessage() {}

		public BuildConstructableChangeEventMessage(ulong cellId) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
		}

		public ChangeEventMessage ChangeEventMessage { get { return cellChangeEventMessage.ChangeEventMessage; } }
		/// <summary>
		/// The prefix is the cell message's prefix plus this class's runtime type name, so
		/// different event classes on the same cell give different loot prefixes.
		/// </summary>
		public string LootHashPrefix() { return cellChangeEventMessage.LootHashPrefix() + GetType().Name; }
		public Vector3 DropPosition() { return cellChangeEventMessage.DropPosition(); }

		public int ItemId { get { return cellChangeEventMessage.ItemId; } }
		public int SecondaryItemId { get { return cellChangeEventMessage.SecondaryItemId; } }
	}
}
