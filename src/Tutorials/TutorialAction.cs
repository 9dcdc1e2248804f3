namespace Belsavel.Tutorials
{
    /// <summary>Something a tutorial step does while it runs: started with the step, ended with it.</summary>
    public abstract class TutorialAction
    {
        public abstract void OnActionStarted();

        public abstract void OnActionEnded();
    }
}
