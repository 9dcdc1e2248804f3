namespace Belsavel.GameModes
{
    /// <summary>Hears a game mode being entered, entered again and left.</summary>
    public interface IGameModeListener
    {
        void WillEnterGameMode();
        void DidEnterGameMode();
        void WillReenterGameMode();
        void DidReenterGameMode();
        void WillLeaveGameMode();
        void DidLeaveGameMode();
    }
}
