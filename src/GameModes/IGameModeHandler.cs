using UnityEngine;

namespace Belsavel.GameModes
{
    /// <summary>
    /// A component that handles a mode on its object: subscribed while the mode it takes part in
    /// is on, and able to put a handler like itself on another object.
    /// </summary>
    public interface IGameModeHandler
    {
        bool IsSubscribed { get; set; }

        void AddHandler(GameObject obj);
    }
}
