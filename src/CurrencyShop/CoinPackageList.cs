using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.CurrencyShop
{
    /// <summary>The coin packages of the game data, keyed by package item id.</summary>
    public abstract class CoinPackageList<TMsg, TSelf> : GameContextModel<ProtobufDictionary<int, TMsg>, TSelf>
        where TMsg : class
        where TSelf : MonoBehaviour
    {
        /// <summary>The package, or null when there is none with this id.</summary>
        public TMsg LoadById(int itemId)
        {
            TMsg package;
            return Data != null && Data.data != null && Data.data.TryGetValue(itemId, out package) ? package : null;
        }

        public IEnumerable<TMsg> CoinPackages
        {
            get { return Data != null && Data.data != null ? Data.data.Values : Enumerable.Empty<TMsg>(); }
        }

        public IEnumerator<TMsg> GetEnumerator()
        {
            return CoinPackages.GetEnumerator();
        }
    }
}
