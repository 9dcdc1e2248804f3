/*
 * Holds the user's saved grocer state as nested protobuf dictionaries: grocer id maps to a
 * UserGrocerMessage, which maps ingredient id to a UserGrocerItemMessage. UserGrocerItemDictionary
 * wraps that data as a game context model stored under the "UserGrocerItems" key. Its indexers
 * return null for unknown ids instead of throwing, and enumeration yields the per-grocer messages.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
    public class UserGrocerItemDictionary : GameContextModel<UserGrocerDictionaryMessage, UserGrocerItemDictionary>, System.Collections.IEnumerable, IEnumerable<UserGrocerMessage>
    {
        public UserGrocerItemDictionary ()
        {
            
        }

        /// <summary>The saved state's key, the one GrocerInventoryManager refreshes on.</summary>
        protected override string ContextKey
        {
            get { return "UserGrocerItems"; }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
        {
            return Data.data.Values.GetEnumerator();
        }

        /// <summary>
        /// The getter returns null for an unknown grocer id; the setter adds or replaces the entry.
        /// </summary>
        public UserGrocerMessage this[int grocerId]
        {
            set
            {
                Data.data[grocerId] = value;
            }
            get
            {
                if (!Data.data.ContainsKey(grocerId))
                    return null;

                return Data.data[grocerId];
            }
        }
        
        /// <summary>
        /// Read-only two-level lookup that returns null when either the grocer or the ingredient is
        /// missing.
        /// </summary>
        public UserGrocerItemMessage this[ int grocerId, int ingredientId]
        {
            get
            {
                var grocer = this[grocerId];
                if (grocer == null || !grocer.data.ContainsKey(ingredientId))
                    return null;

                return grocer.data[ingredientId];
            }
        }

        public bool ContainsKey( int grocerId)
        {
            return Data.data.ContainsKey(grocerId);
        }

        public IEnumerator<UserGrocerMessage> GetEnumerator ()
        {
            return Data.data.Values.GetEnumerator();
        }
    }

    [ProtoContractTemplate(false)]
    [Serializable]
    public class UserGrocerDictionaryMessage : ProtobufDictionary<int, UserGrocerMessage>
    {
        public UserGrocerDictionaryMessage()
        {
        }
    }

    /// <summary>
    /// The ProtoMember numbers identify fields in saved data and must stay fixed; fields 2 and 3
    /// are optional and default to zero.
    /// </summary>
    [ProtoContract]
    [Serializable]
    public class UserGrocerItemMessage : ProtobufMessage
    {
        [ProtoMember(1, Name = @"itemId")][UnityEngine.SerializeField]
        private int _itemId;

        [ProtoMember(2, IsRequired=false)]
        public int inventoryUsed = default(int);

        [ProtoMember(3, IsRequired=false)]
        public long lastRestockTime = default(long);

        /// <summary>
        /// The parameterless form is what serializers use; it starts with item id 0 until data is
        /// read.
        /// </summary>
        public UserGrocerItemMessage () : this(0)
        {
            
        }

        public UserGrocerItemMessage (int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get { return _itemId; } private set { _itemId = value; } }
    }
}
