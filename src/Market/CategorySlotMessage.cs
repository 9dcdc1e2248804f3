using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Market
{
    /// <summary>A shop tab: the item categories it shows, its icon and its name.</summary>
    [ProtoContract, Serializable]
    public class CategorySlotMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int[] category;

        /// <summary>Icon file; the selected icon is "name_selected.ext".</summary>
        [ProtoMember(2)]
        public string image;

        [ProtoMember(3)]
        public string name;
    }
}
