/*
 * Defines protobuf change-event messages for cooking and serving actions on a board cell. Each
 * class stores a CellChangeEventMessage built from a cell id as required field 1, plus its own
 * optional fields from tag 2 up. All of them implement IItemIdLootConditionChangeEvent by passing
 * ChangeEventMessage, DropPosition, ItemId and SecondaryItemId straight through to that inner cell
 * message. LootHashPrefix appends the runtime class name to the cell message's prefix, so two
 * event types on the same cell produce different prefixes. Each class also has a parameterless
 * constructor that protobuf-net uses when it creates instances during deserialization.
 */
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Loot;
using UnityEngine;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class DiscardServingCraftChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
	{
		/// <summary>
		/// IsRequired makes protobuf-net always write field 1 and treat a missing field 1 as an
		/// error on read. The members below dereference it with no null check.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage; 
		
		/// <summary>
		/// Leaves cellChangeEventMessage null until protobuf-net fills field 1.
		/// </summary>
		public DiscardServingCraftChangeEventMessage() {}
	
		/// <summary>
		/// Chains to the parameterless constructor, then builds the inner cell message from the
		/// cell id alone.
		/// </summary>
		public DiscardServingCraftChangeEventMessage(ulong cellId)
			: this()
		{
			 cellChangeEventMessage = new CellChangeEventMessage(cellId);
		}
		
		public ChangeEventMessage ChangeEventMessage { 
			get{ return cellChangeEventMessage.ChangeEventMessage; }
		}
		
		public string LootHashPrefix() {
			// If the cell prefix is P, the result is P followed by
			// "DiscardServingCraftChangeEventMessage". GetType gives the runtime type, so a
			// subclass would add its own name instead.
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

	    /// <summary>
	    /// The drop position comes entirely from the wrapped cell event.
	    /// </summary>
	    public Vector3 DropPosition() {
	        return cellChangeEventMessage.DropPosition();
	    }

        public int ItemId
        {
            get
            {
                // Item ids come from the cell event, not from any field of this class.
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
	}

    [ProtoContract]
    public class FertilizeCookingCraftChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage; 
		/// <summary>
		/// Optional field 2. It reads back as 0 when it is absent from the data.
		/// </summary>
		[ProtoMember(2)]
		public int favorCost;
		
		public FertilizeCookingCraftChangeEventMessage() {}
	
		/// <summary>
		/// Takes cellId first and favorCost second, unlike the sibling classes, which take cost
		/// first.
		/// </summary>
		public FertilizeCookingCraftChangeEventMessage(ulong cellId, int favorCost)
			: this()
		{
			this.favorCost = favorCost;
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
		}
		
		public ChangeEventMessage ChangeEventMessage { 
			get{ return cellChangeEventMessage.ChangeEventMessage; }
		}
		
		public string LootHashPrefix() {
			// Adds this class's name, which keeps its loot prefix apart from the serving-craft
			// variant on the same cell.
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

	    public Vector3 DropPosition() {
	        return cellChangeEventMessage.DropPosition();
	    }

        public int ItemId
        {
            get
            {
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
	}
	
	[ProtoContract]
    public class FertilizeServingCraftChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage; 
		/// <summary>
		/// Optional field 2, set from the first constructor argument.
		/// </summary>
		[ProtoMember(2)]
		public int cost;
		
		public FertilizeServingCraftChangeEventMessage() {}
	
		/// <summary>
		/// Takes cost first and cellId second; swapping these int and ulong arguments would not
		/// compile without a cast.
		/// </summary>
		public FertilizeServingCraftChangeEventMessage(int cost, ulong cellId)
			: this()
		{
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
			this.cost = cost;
		}
		
		public ChangeEventMessage ChangeEventMessage { 
			get{ return cellChangeEventMessage.ChangeEventMessage; }
		}
		
		public string LootHashPrefix() {
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

	    public Vector3 DropPosition() {
	        return cellChangeEventMessage.DropPosition();
	    }

        public int ItemId
        {
            get
            {
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
	}
	
	/// <summary>
	/// Has the same shape as FertilizeServingCraftChangeEventMessage. It is a separate type so that
	/// its class name, and therefore its loot prefix, differs.
	/// </summary>
	[ProtoContract]
    public class FertilizeSocialCookingCraftChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage; 
		[ProtoMember(2)]
		public int cost;
		
		public FertilizeSocialCookingCraftChangeEventMessage() {}
	
		public FertilizeSocialCookingCraftChangeEventMessage(int cost, ulong cellId)
			: this()
		{
			this.cost = cost;
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
		}
		
		public ChangeEventMessage ChangeEventMessage { 
			get{ return cellChangeEventMessage.ChangeEventMessage; }
		}
		
		public string LootHashPrefix() {
			// The result ends in "FertilizeSocialCookingCraftChangeEventMessage", so it differs
			// from the non-social variant.
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

	    public Vector3 DropPosition() {
	        return cellChangeEventMessage.DropPosition();
	    }

        public int ItemId
        {
            get
            {
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
	}

	[ProtoContract] 
    public class FertilizeSocialServingCraftChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage; 
		[ProtoMember(2)]
		public int cost;
		
		public FertilizeSocialServingCraftChangeEventMessage() {}
	
		/// <summary>
		/// Builds the cell message before storing cost; the two steps do not depend on each other.
		/// </summary>
		public FertilizeSocialServingCraftChangeEventMessage(int cost, ulong cellId)
			: this()
		{
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
			this.cost = cost;
		}
		
		public ChangeEventMessage ChangeEventMessage { 
			get{ return cellChangeEventMessage.ChangeEventMessage; }
		}
		
		public string LootHashPrefix() {
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

	    public Vector3 DropPosition() {
	        return cellChangeEventMessage.DropPosition();
	    }

        public int ItemId
        {
            get
            {
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
	}

    [ProtoContract]
    public class HarvestCookingCraftWithOrderBoardChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage; 
		/// <summary>
		/// Optional fields 2 and 3 hold the harvested product and a second cell id. Both are
		/// carried separately from the cell message's own ItemId.
		/// </summary>
		[ProtoMember(2)]
		public int productItemId;
        [ProtoMember(3)]
        public ulong counterCellId;
		
		public HarvestCookingCraftWithOrderBoardChangeEventMessage() {}
	
		/// <summary>
		/// Argument order is cellId, productItemId, counterCellId; the two cell ids share the ulong
		/// type, so the compiler will not catch them being swapped.
		/// </summary>
		public HarvestCookingCraftWithOrderBoardChangeEventMessage(ulong cellId, int productItemId, ulong counterCellId)
			: this()
		{
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
			this.productItemId = productItemId;
            this.counterCellId = counterCellId;
		}
		
		public ChangeEventMessage ChangeEventMessage { 
			get{ return cellChangeEventMessage.ChangeEventMessage; }
		}
		
		public string LootHashPrefix() {
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

	    public Vector3 DropPosition() {
	        return cellChangeEventMessage.DropPosition();
	    }

        public int ItemId
        {
            get
            {
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
	}

    [ProtoContract]
    public class HarvestIngredientCraftChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;
        /// <summary>
        /// Optional field 2. It stays null after deserialization when the field is absent.
        /// </summary>
        [ProtoMember(2)]
        public string lootString;
        public HarvestIngredientCraftChangeEventMessage() { }

        /// <summary>
        /// Stores lootString exactly as passed, including null.
        /// </summary>
        public HarvestIngredientCraftChangeEventMessage(ulong cellId, string lootString)
            : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.lootString = lootString;
        }

        public ChangeEventMessage ChangeEventMessage
        {
            get { return cellChangeEventMessage.ChangeEventMessage; }
        }

        public string LootHashPrefix()
        {
            return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
        }

        public Vector3 DropPosition()
        {
            return cellChangeEventMessage.DropPosition();
        }

        public int ItemId
        {
            get
            {
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
    }

	[ProtoContract]
    public class ServeFoodChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage; 
		/// <summary>
		/// Optional fields 2 to 4, each 0 when absent.
		/// </summary>
		[ProtoMember(2)]
		public int income;
		[ProtoMember(3)]
		public int quantity;
		[ProtoMember(4)]
		public int secondaryItemId;
		
		public ServeFoodChangeEventMessage() {}
	
		/// <summary>
		/// Takes cellId last, after three int values that the compiler cannot tell apart by type.
		/// </summary>
		public ServeFoodChangeEventMessage(int income, int quantity, int secondaryItemId, ulong cellId)
			: this()
		{
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
			this.income = income;
			this.quantity = quantity;
			this.secondaryItemId = secondaryItemId;
		}
		
		public ChangeEventMessage ChangeEventMessage { 
			get{ return cellChangeEventMessage.ChangeEventMessage; }
		}
		
		public string LootHashPrefix() {
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

	    public Vector3 DropPosition() {
	        return cellChangeEventMessage.DropPosition();
	    }

        public int ItemId
        {
            get
            {
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
	}

    [ProtoContract]
    public class StartCookingCraftChangeEventMessage : ProtobufMessage, IItemIdLootConditionChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage; 
		/// <summary>
		/// Optional field 2 records which craft was started on the cell.
		/// </summary>
		[ProtoMember(2)]
		public int craftId;
		
		public StartCookingCraftChangeEventMessage() {}
	
		/// <summary>
		/// Argument order is craftId, then cellId.
		/// </summary>
		public StartCookingCraftChangeEventMessage(int craftId, ulong cellId)
			: this()
		{
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
			this.craftId = craftId;
		}
		
		public ChangeEventMessage ChangeEventMessage { 
			get{ return cellChangeEventMessage.ChangeEventMessage; }
		}
		
		public string LootHashPrefix() {
			// Loot hashing for a started craft adds this class's name to the cell prefix in the
			// same way as the other events.
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

	    public Vector3 DropPosition() {
	        return cellChangeEventMessage.DropPosition();
	    }

        public int ItemId
        {
            get
            {
                return cellChangeEventMessage.ItemId;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return cellChangeEventMessage.SecondaryItemId;
            }
        }
	}
}
