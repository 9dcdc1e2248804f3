using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Currency;
using ProtoBuf;

namespace Belsavel.Items
{
    /// <summary>
    /// The board part of an item's data: shop placement and prices, limits, the parts and time
    /// it takes to build, its storage, sale and release window, and the item it upgrades to.
    /// </summary>
    [ProtoContract, Serializable]
    public class CellBoardItemMessage : ProtobufMessage
    {
        /// <summary>Category numbers of the data that the framework tests for.</summary>
        public enum Category
        {
            CUSTOMER_NPC = 10,
            RECIPE = 100,
            KITCHEN_BUILD_PARTS = 110,
        }

        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public string thumbnail;

        [ProtoMember(3)]
        public int category;

        [ProtoMember(4)]
        public int subCategory;

        [ProtoMember(5)]
        public int minLevel;

        /// <summary>Cash price.</summary>
        [ProtoMember(6)]
        public int cost;

        /// <summary>Gem price; an item with one is bought with gems. Also the gem price of one missing part.</summary>
        [ProtoMember(7)]
        public int favorCost;

        /// <summary>The price before the sale; above the price while the item is on sale.</summary>
        [ProtoMember(8)]
        public int presaleCost;

        [ProtoMember(9)]
        public int sellingPrice;

        [ProtoMember(10, Name = "income")]
        private int _income;

        /// <summary>How many may be placed; 0 is no limit.</summary>
        [ProtoMember(11)]
        public int maxAllowed;

        [ProtoMember(12)]
        public ItemStorageMessage storage;

        [ProtoMember(13, Name = "parts")]
        private List<ItemMessage> _parts = new List<ItemMessage>();

        [ProtoMember(14)]
        public long buildMaturity;

        [ProtoMember(15)]
        public int buildFertilizeCost;

        [ProtoMember(16)]
        public bool isLimitedTimeItem;

        [ProtoMember(17)]
        public long releaseEndTime;

        [ProtoMember(18, Name = "isLoot")]
        private bool _isLoot;

        /// <summary>The next level of this item's upgrade chain; 0 at the top.</summary>
        [ProtoMember(19)]
        public int upgradeItemId;

        public int Income
        {
            get { return _income; }
        }

        public List<ItemMessage> Parts
        {
            get { return _parts; }
        }

        public bool IsLoot
        {
            get { return _isLoot; }
        }

        public bool IsOnSale
        {
            get { return presaleCost > GetCurrencyCost(); }
        }

        public bool IsCashItem
        {
            get { return GetCurrencyType() == CurrencyManager.CurrencyType.CASH; }
        }

        public CurrencyManager.CurrencyType GetCurrencyType()
        {
            return favorCost > 0 ? CurrencyManager.CurrencyType.FAVORPOINTS : CurrencyManager.CurrencyType.CASH;
        }

        public int GetCurrencyCost()
        {
            return favorCost > 0 ? favorCost : cost;
        }

        /// <summary>True once the release end (when set) has passed.</summary>
        public bool IsExpired()
        {
            return releaseEndTime != 0 && releaseEndTime < TimeUtils.Now;
        }
    }
}
