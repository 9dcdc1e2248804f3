/*
 * Experience reward: it adds its amount to the player's experience, then raises the level when the
 * new total maps to a higher one.
 */
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Rewards
{
    /// <summary>Experience; reaching a level's threshold raises the player's level.</summary>
    public class ExperienceReward : Reward
    {
        public ExperienceReward(int amount) : base(amount, kExperiencePosition)
        {
        }

        public override void Apply()
        {
            UserInfo.Instance.Experience += Count();
            // The level is worked out from the whole total, so one large reward can skip levels: a
            // player at level 3 whose total maps to 5 goes straight to 5.
            int level = LevelScheduleManager.Instance.GetLevelForExperience(UserInfo.Instance.Experience);
            // The level is never lowered here.
            if (level > UserInfo.Instance.Level)
            {
                UserLevelManager.SetLevel(level);
            }
        }

        public override string DisplaySpriteName()
        {
            return "icon_xp_small.png";
        }

        public override string DisplayText()
        {
            return "XP";
        }
    }
}
