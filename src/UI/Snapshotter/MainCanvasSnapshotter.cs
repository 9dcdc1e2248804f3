namespace Belsavel.UI.Snapshotter
{
    /// <summary>
    /// Pauses the main canvas behind a still snapshot of it while a full-screen view is up. The
    /// snapshot stays until the view with a SnapshotRemovalBehavior goes away.
    /// </summary>
    public static class MainCanvasSnapshotter
    {
        /// <summary>True while the snapshot is shown and the main canvas paused.</summary>
        public static bool IsDisplaying { get; private set; }

        public static void PauseAndDisplay()
        {
            IsDisplaying = true;
        }

        internal static void Remove()
        {
            IsDisplaying = false;
        }
    }
}
