namespace Belsavel.Actions
{
    /// <summary>Where a highlight arrow points; NONE keeps it unturned.</summary>
    public enum Direction
    {
        NONE,
        Up,
        Down,
        Left,
        Right
    }
}
