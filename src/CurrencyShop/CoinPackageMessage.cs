using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CurrencyShop
{
    /// <summary>A coin package (game data): its package item id and its price in gems.</summary>
    [ProtoContract, Serializable]
    public class CoinPackageMessage : ProtobufMessage
    {
        [ProtoMember(1, Name = "itemId")]
        private int _itemId;

        [ProtoMember(2, Name = "favorCost")]
        private int _favorCost;

        public int ItemId
        {
            get { return _itemId; }
        }

        public int FavorCost
        {
            get { return _favorCost; }
        }
    }
}
