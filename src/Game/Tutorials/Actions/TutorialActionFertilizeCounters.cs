/*
 * Tutorial action that, when started, calls Fertilize on each counter the CookingProductManager
 * reports as holding food; ending the action changes nothing.
 */
namespace Belsavel.Game.Tutorials.Actions
{
    /// <summary>
    /// Grows all counters immediately. 
    /// </summary>
    public class TutorialActionFertilizeCounters : Belsavel.Tutorials.TutorialAction
    {
        public TutorialActionFertilizeCounters()
        {
        }

        public override void OnActionStarted()
        {
            foreach (var counter in Singleton<CookingProductManager>.Instance.CountersWithFood())
            {
                counter.Fertilize();
            }
        }

        public override void OnActionEnded()
        {
        }
    }
}
