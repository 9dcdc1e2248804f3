using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Items
{
    /// <summary>
    /// The item catalogue from the game data: item messages keyed by item id.
    /// </summary>
    public abstract class BaseItemList<TMsg, TSelf> : GameContextModel<ProtobufDictionary<int, TMsg>, TSelf>
        where TMsg : class
        where TSelf : MonoBehaviour
    {
        /// <summary>The item, or null when the catalogue has no such id.</summary>
        public TMsg LoadById(int itemId)
        {
            TMsg item;
            return HasItems && Data.data.TryGetValue(itemId, out item) ? item : null;
        }

        public bool ContainsKey(int itemId)
        {
            return HasItems && Data.data.ContainsKey(itemId);
        }

        /// <summary>Throws KeyNotFoundException for an unknown id; check ContainsKey first.</summary>
        public TMsg this[int itemId]
        {
            get { return Data.data[itemId]; }
        }

        public IEnumerable<TMsg> Items
        {
            get { return HasItems ? Data.data.Values : Enumerable.Empty<TMsg>(); }
        }

        private bool HasItems
        {
            get { return Data != null && Data.data != null; }
        }
    }
}
