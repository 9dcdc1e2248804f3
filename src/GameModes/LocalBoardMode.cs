namespace Belsavel.GameModes
{
    /// <summary>Playing on the board: taps use the cells.</summary>
    public class LocalBoardMode : GameMode
    {
    }
}
