namespace Belsavel.GameModes
{
    /// <summary>Editing the ground.</summary>
    public class GroundEditMode : GameMode
    {
    }
}
