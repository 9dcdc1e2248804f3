using Belsavel.Core;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Market
{
    /// <summary>The shop's tabs from the game data, keyed by slot index.</summary>
    public abstract class BaseCategorySlotList<TMsg, TSelf> : GameContextModel<ProtobufDictionary<int, TMsg>, TSelf>
        where TMsg : class
        where TSelf : MonoBehaviour
    {
        /// <summary>The slot, or null when there is none at this index.</summary>
        public TMsg LoadByIndex(int index)
        {
            return ContainsKey(index) ? Data.data[index] : null;
        }

        public bool ContainsKey(int index)
        {
            return Data != null && Data.data != null && Data.data.ContainsKey(index);
        }

        /// <summary>Throws KeyNotFoundException for an unknown index; check ContainsKey first.</summary>
        public TMsg this[int index]
        {
            get { return Data.data[index]; }
        }
    }
}
