namespace Belsavel.UI
{
    /// <summary>A small dialog (slider or tooltip) over the current view; destroyed after its dismiss.</summary>
    public class Popup : Dialog
    {
    }
}
