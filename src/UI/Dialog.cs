namespace Belsavel.UI
{
    /// <summary>A view that is destroyed once it has been hidden and dismissed.</summary>
    public class Dialog : ReusableView
    {
        protected override bool DestroyOnDismiss
        {
            get { return true; }
        }
    }
}
