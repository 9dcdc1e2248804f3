using Belsavel.Rewards;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// Extra servings on every harvest of a mastered recipe. Apply changes nothing at once: the
    /// bonus lasts and is read from Count.
    /// </summary>
    public class RecurringIncomeReward : IReward
    {
        private readonly int _extraServings;

        public RecurringIncomeReward(int extraServings)
        {
            _extraServings = extraServings;
        }

        public void Apply()
        {
        }

        public int Count()
        {
            return _extraServings;
        }

        public int RewardPositionCategory()
        {
            return 0;
        }

        public string DisplaySpriteName()
        {
            return "icon_serving_small.png";
        }

        public string DisplayInteractiveSpriteName()
        {
            return DisplaySpriteName();
        }

        public string DisplayText()
        {
            return "More servings";
        }

        public string InteractiveSoundName { get; set; }

        public string DisplaySpriteNameLarge { get; set; }
    }
}
