namespace Belsavel.GameModes
{
    /// <summary>Moving, turning and placing one item.</summary>
    public class EditableItemEditMode : GameMode
    {
    }
}
