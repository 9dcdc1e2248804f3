namespace Belsavel.Game.Tutorials.Actions
{
    /// <summary>
    /// This should not be used when returning to the game after a long delay because
    /// a large amount of processing might be done. i.e. storewide promos cycling.
    /// </summary>
    public class TutorialActionDisableFastSimulation : Belsavel.Tutorials.TutorialAction
    {
        public TutorialActionDisableFastSimulation()
    	{}
    
        public override void OnActionStarted()
        {
            // This is a single static flag, not a count. Ending any such action turns fast
            // simulation back on.
            FastSimulationManager.disabled = true;
        }

        public override void OnActionEnded()
        {
            FastSimulationManager.disabled = false;
        }
    }
}
