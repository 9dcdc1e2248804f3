using PlatformGames;

namespace Belsavel.Social
{
    /// <summary>The platform's game services: sign-in, achievements and their screen.</summary>
    public class SocialPlatformUtils
    {
        private static readonly SocialPlatformUtils s_instance = new SocialPlatformUtils();

        public static SocialPlatformUtils Instance
        {
            get { return s_instance; }
        }

        public void Authenticate()
        {
            PlatformGameServices.Authenticate();
        }

        public bool Authenticated()
        {
            return PlatformGameServices.SignedInPlayer != null;
        }

        /// <summary>Unlocks the achievement for the signed-in player; nothing happens when nobody is signed in.</summary>
        public void UnlockAchievement(string achievementId)
        {
            PlatformGameServices.ReportAchievement(achievementId);
        }

        public void ShowAchievementUI()
        {
            PlatformGameServices.ShowAchievementsUI();
        }
    }
}
