using System;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>Sets the player's level and tells the listeners when it changes.</summary>
    public static class UserLevelManager
    {
        public static event Action<int> OnUserLevelChanged;

        public static void SetLevel(int level)
        {
            if (UserInfo.Instance.Level == level)
            {
                return;
            }
            UserInfo.Instance.Level = level;
            if (OnUserLevelChanged != null)
            {
                OnUserLevelChanged(level);
            }
        }
    }
}
