/*
 * Holds cooking-stage data keyed by item id. CookingStageList is a game context model whose data
 * is a protobuf dictionary of CookingStageMessage values. Lookups go through its indexer,
 * ContainsKey or LoadById, and CookingStageMessage.LoadById reaches them through the singleton.
 * Each message stores an item id, a description and four stage prefab names. Unity and
 * protobuf-net both serialize these, using the same fields.
 */
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.Game
{
	[System.Serializable]
	[ProtoContractTemplate]
    public class CookingStageDictionaryMessage : ProtobufDictionary<int, CookingStageMessage>
	{
		public CookingStageDictionaryMessage() { }
    }
	
	public class CookingStageList : GameContextModel<CookingStageDictionaryMessage, CookingStageList>
	{
		public CookingStageList()
        {

		}

        /// <summary>
        /// Does no presence check. Use ContainsKey or LoadById when the id may be missing.
        /// </summary>
        public CookingStageMessage this[int itemId] {
            get {
                return Data.data[itemId];
            }
        }

        public bool ContainsKey(int itemId) {
            return Data.data.ContainsKey(itemId);
        }

        /// <summary>
        /// Checks for the key before indexing, so an unknown id returns null.
        /// </summary>
        public CookingStageMessage LoadById(int itemId) {
            if (!Data.data.ContainsKey(itemId)) {
                return null;
            }
            return this[itemId];
        }

        /// <summary>
        /// Returns the values as a non-generic ICollection, so callers must cast each element to
        /// CookingStageMessage.
        /// </summary>
        public ICollection CookingStages {
            get {
                return Data.data.Values;
            }
        }

	}

    [System.Serializable]
    [ProtoContract]
    public class CookingStageMessage : ProtobufMessage {
        /// <summary>
        /// Each field has a fixed protobuf tag and name from 1 to 6. Changing a tag would break
        /// reading data that is already stored.
        /// </summary>
        [SerializeField, ProtoMember(1, Name = @"itemId")]
        private int _itemId;

        [ProtoMember(2, Name = @"description")]
        [SerializeField]
        private string _description;

        [ProtoMember(3, Name = @"stage1")]
        [SerializeField]
        private string _stage1;

        [SerializeField, ProtoMember(4, Name = @"stage2")]
        private string _stage2;

        [ProtoMember(5, Name = @"stage3")]
        [SerializeField]
        private string _stage3;

        [SerializeField, ProtoMember(6, Name = @"stage4")]
        private string _stage4;

        public CookingStageMessage() {
        }

	    /// <summary>
	    /// A static shortcut to the singleton list that returns null for an unknown id.
	    /// </summary>
	    public static CookingStageMessage LoadById(int itemId)
		{
			return Singleton<CookingStageList>.Instance.LoadById(itemId);
        }
        
        public int ItemId{
           get{
			    return _itemId;
		   }
        }
           
        public string Description{
           get{
			    return _description;
		   }
        }

        /// <summary>
        /// The four stage names are returned as stored. Any of them is null when its field was
        /// absent.
        /// </summary>
        public string PrefabNameStage1{
           get{
			    return _stage1;
		   }
        }
           
        public string PrefabNameStage2{
           get{
			    return _stage2;
		   }
        }
           
        public string PrefabNameStage3{
           get{
			    return _stage3;
		   }
        }
           
        public string PrefabNameStage4{
           get{
			    return _stage4;
		   }
        }  
    }
}
