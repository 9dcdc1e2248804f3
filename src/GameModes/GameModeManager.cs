using System;
using System.Linq;

namespace Belsavel.GameModes
{
    /// <summary>
    /// Switches the game mode: the listeners of the mode left hear it leave, those of the mode
    /// entered hear it come (or come again, when it is already on). Leaving a mode goes back to
    /// the local board mode.
    /// </summary>
    public class GameModeManager : Singleton<GameModeManager>
    {
        private IGameModeListener[] _listeners = new IGameModeListener[0];

        public Type CurrentMode { get; private set; }

        /// <summary>What input messages start with in the current mode: nothing in the local board mode, else the mode's name.</summary>
        public string MessagePrefix
        {
            get { return CurrentMode == typeof(LocalBoardMode) ? string.Empty : CurrentMode.Name; }
        }

        private void Awake()
        {
            CurrentMode = typeof(LocalBoardMode);
        }

        public void EnableGameMode<TMode>(IGameModeListener<TMode>[] listeners) where TMode : GameMode
        {
            if (CurrentMode == typeof(TMode) && CurrentMode != typeof(LocalBoardMode))
            {
                foreach (IGameModeListener<TMode> listener in listeners)
                {
                    Subscribe(listener, true);
                    listener.WillReenterGameMode();
                }
                _listeners = _listeners.Union(listeners).ToArray();
                foreach (IGameModeListener<TMode> listener in listeners)
                {
                    listener.DidReenterGameMode();
                }
                return;
            }
            DisableCurrentGameMode();
            foreach (IGameModeListener<TMode> listener in listeners)
            {
                Subscribe(listener, true);
                listener.WillEnterGameMode();
            }
            CurrentMode = typeof(TMode);
            _listeners = listeners;
            foreach (IGameModeListener<TMode> listener in listeners)
            {
                listener.DidEnterGameMode();
            }
        }

        public void DisableCurrentGameMode()
        {
            IGameModeListener[] leaving = _listeners;
            foreach (IGameModeListener listener in leaving)
            {
                listener.WillLeaveGameMode();
            }
            CurrentMode = typeof(LocalBoardMode);
            _listeners = new IGameModeListener[0];
            foreach (IGameModeListener listener in leaving)
            {
                listener.DidLeaveGameMode();
                Subscribe(listener, false);
            }
        }

        private static void Subscribe(IGameModeListener listener, bool subscribed)
        {
            IGameModeHandler handler = listener as IGameModeHandler;
            if (handler != null)
            {
                handler.IsSubscribed = subscribed;
            }
        }
    }
}
