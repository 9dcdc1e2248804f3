using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// A store product: what the game data says it gives, and the price the store lists it at.
    /// </summary>
    [ProtoContract, Serializable]
    public class StoreProduct : ProtobufMessage, IStoreProduct
    {
        [ProtoMember(1, Name = "productId")]
        private string _productId;

        [ProtoMember(2, Name = "name")]
        private string _name;

        [ProtoMember(3, Name = "rewardAmount")]
        private int _rewardAmount;

        [ProtoMember(4, Name = "itemId")]
        private int _itemId;

        [ProtoMember(5, Name = "discount")]
        private int _discount;

        [ProtoMember(6, Name = "image")]
        private string _image;

        [ProtoMember(7, Name = "bannerType")]
        private StoreProductBannerType _bannerType;

        [ProtoMember(8, Name = "isFavorPackage")]
        private bool _isFavorPackage;

        public string ProductId { get { return _productId; } }
        public string Name { get { return _name; } }
        public int RewardAmount { get { return _rewardAmount; } }
        public int ItemId { get { return _itemId; } }
        public int Discount { get { return _discount; } }
        public string Image { get { return _image; } }
        public StoreProductBannerType BannerType { get { return _bannerType; } }
        public bool IsFavorPackage { get { return _isFavorPackage; } }

        /// <summary>The store's price in cents, set when the store lists the product.</summary>
        public int Price { get; set; }

        public string PriceString { get; set; }
    }
}
