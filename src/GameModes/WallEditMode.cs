namespace Belsavel.GameModes
{
    /// <summary>Editing the walls.</summary>
    public class WallEditMode : GameMode
    {
    }
}
