/*
 * Generic base for the game's expansion data, kept as a protobuf dictionary from expansion id to
 * message. On Awake it registers itself with BoardExpansionFeatureModel. Before the data has
 * loaded, its lookups return an empty sequence or null.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The game's expansions (game data named after the list class: "data", expansion id →
    /// message). The live list is the board's expansion list.
    /// </summary>
    public abstract class ExpansionList<TMessage, TSelf> : GameContextModel<ProtobufDictionary<int, TMessage>, TSelf>, IExpansionList
        where TMessage : class, IExpansionMessage
        where TSelf : MonoBehaviour
    {
        protected virtual void Awake()
        {
            // A derived class that overrides Awake must call this base to stay registered.
            BoardExpansionFeatureModel.ExpansionListModel = this;
        }

        public IEnumerable<TMessage> Expansions
        {
            get { return HasData() ? Data.data.Values : Enumerable.Empty<TMessage>(); }
        }

        public IEnumerable<IExpansionMessage> AllExpansions
        {
            get { return Expansions.Cast<IExpansionMessage>(); }
        }

        public TMessage GetExpansionById(int expansionId)
        {
            TMessage expansion;
            return HasData() && Data.data.TryGetValue(expansionId, out expansion) ? expansion : null;
        }

        /// <summary>
        /// Lets IExpansionList callers get the interface type, while the public method returns the
        /// concrete message type.
        /// </summary>
        IExpansionMessage IExpansionList.GetExpansionById(int expansionId)
        {
            return GetExpansionById(expansionId);
        }
    }
}
