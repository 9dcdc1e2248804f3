namespace Belsavel.UI
{
    /// <summary>
    /// How a view is pushed to the ViewPresentationManager: shown at once, or queued until nothing
    /// else is presented.
    /// </summary>
    public enum ViewPresentation
    {
        Immediate,
        Background
    }
}
