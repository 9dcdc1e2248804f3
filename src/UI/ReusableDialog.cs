namespace Belsavel.UI
{
    /// <summary>A dialog kept hidden after its dismiss and handed out again by ReuseOrCreate.</summary>
    public class ReusableDialog : ReusableView
    {
    }
}
