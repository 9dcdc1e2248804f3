namespace Belsavel.UI
{
    /// <summary>A controller of one view in a ViewControllerPool.</summary>
    public interface IPoolableViewController
    {
        /// <summary>Makes and shows the view.</summary>
        void Present();

        /// <summary>Shows the controller's current data on its view.</summary>
        void Refresh();

        /// <summary>Takes the view away.</summary>
        void Dismiss();
    }
}
