using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Crafting
{
    /// <summary>The crafts of the game data, keyed by craft id.</summary>
    public abstract class BaseCraftList<TMsg, TSelf> : GameContextModel<ProtobufDictionary<int, TMsg>, TSelf>
        where TMsg : class
        where TSelf : MonoBehaviour
    {
        public IEnumerable<TMsg> Crafts
        {
            get { return HasCrafts ? Data.data.Values : Enumerable.Empty<TMsg>(); }
        }

        public bool ContainsKey(int craftId)
        {
            return HasCrafts && Data.data.ContainsKey(craftId);
        }

        /// <summary>Throws KeyNotFoundException for an unknown id; check ContainsKey first.</summary>
        public TMsg this[int craftId]
        {
            get { return Data.data[craftId]; }
        }

        /// <summary>The craft, or null when there is none with this id.</summary>
        public TMsg LoadById(int craftId)
        {
            TMsg craft;
            return HasCrafts && Data.data.TryGetValue(craftId, out craft) ? craft : null;
        }

        private bool HasCrafts
        {
            get { return Data != null && Data.data != null; }
        }
    }
}
