// Stand-in for the platform's game services (Game Center, Google Play Games): sign-in and
// achievements. Reachable, but nobody signs in unless a test set AvailablePlayer; records what it
// is asked. Not the service.
using System.Collections.Generic;

namespace PlatformGames
{
    public static class PlatformGameServices
    {
        /// <summary>The platform account a sign-in uses (null: the player does not sign in).</summary>
        public static string AvailablePlayer;

        public static readonly List<string> UnlockedAchievements = new List<string>();

        /// <summary>What the game asked, in order ("Authenticate", "ReportAchievement id", "ShowAchievementsUI").</summary>
        public static readonly List<string> Asked = new List<string>();

        public static string SignedInPlayer { get; private set; }

        public static bool Authenticate()
        {
            Asked.Add("Authenticate");
            SignedInPlayer = AvailablePlayer;
            return SignedInPlayer != null;
        }

        /// <summary>Unlocks the achievement for the signed-in player; false when nobody is signed in.</summary>
        public static bool ReportAchievement(string achievementId)
        {
            Asked.Add("ReportAchievement " + achievementId);
            if (SignedInPlayer == null)
            {
                return false;
            }
            if (!UnlockedAchievements.Contains(achievementId))
            {
                UnlockedAchievements.Add(achievementId);
            }
            return true;
        }

        public static void ShowAchievementsUI()
        {
            Asked.Add("ShowAchievementsUI");
        }

        public static void Reset()
        {
            AvailablePlayer = null;
            SignedInPlayer = null;
            UnlockedAchievements.Clear();
            Asked.Clear();
        }
    }
}
