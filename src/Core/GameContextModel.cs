using Belsavel.Core.GameContext;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// A model over one part of the game context, named after the model class: the player's saved
    /// state when the server handed that key over at login, else the game data file
    /// Resources/GameContext/&lt;Model&gt;.json. It reloads when the context key is updated.
    /// </summary>
    public abstract class GameContextModel<TMessage, TSelf> : Singleton<TSelf>
        where TMessage : class
        where TSelf : MonoBehaviour
    {
        private TMessage _data;
        private int _version = -1;

        protected virtual string ContextKey
        {
            get { return typeof(TSelf).Name; }
        }

        protected TMessage Data
        {
            get
            {
                int version = GameContextController.Version(ContextKey);
                if (_version != version)
                {
                    _version = version;
                    _data = GameContextController.Load<TMessage>(ContextKey);
                }
                return _data;
            }
        }

        public bool HasData()
        {
            return Data != null;
        }
    }
}
