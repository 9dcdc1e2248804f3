using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Items
{
    /// <summary>An item and a quantity: the base part of an item's data, a part needed or a package bought.</summary>
    [ProtoContract, Serializable]
    public class ItemMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public string name;

        [ProtoMember(3, Name = "quantity")]
        private int _quantity = 1;

        public ItemMessage()
        {
        }

        public ItemMessage(int itemId, int quantity)
        {
            this.itemId = itemId;
            _quantity = quantity;
        }

        public int Quantity
        {
            get { return _quantity; }
        }
    }
}
