namespace Belsavel.GameModes
{
    /// <summary>A listener that takes part in the mode TMode.</summary>
    public interface IGameModeListener<TMode> : IGameModeListener where TMode : GameMode
    {
    }
}
