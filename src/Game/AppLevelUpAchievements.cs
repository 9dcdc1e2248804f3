/*
 * Unlocks level achievements when UserLevelManager reports a level change, subscribing in Awake
 * and unsubscribing in OnDestroy. The new level is compared with every threshold key, so reaching
 * level 10 unlocks each configured achievement keyed at or below 10, not only the one keyed 10.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Social;
using System.Collections.Generic;

namespace Belsavel.Game
{
public class AppLevelUpAchievements : MonoBehaviour
{
    void Awake()
    {
        UserLevelManager.OnUserLevelChanged += OnUserLevelChanged;
    }

    void OnDestroy()
    {
        UserLevelManager.OnUserLevelChanged -= OnUserLevelChanged;
    }

    void OnUserLevelChanged(int level)
    {
        AchievementUnlock(level);
    }

    void AchievementUnlock(int level)
    {
        Dictionary<int, string> levelRules = AppPlatformAchievements.Instance.LevelAchievementIds;
        foreach (var rule in levelRules)
        {
            var achievementId = rule.Value;
            var achievementStateTriggerValue = rule.Key;

            if (level >= achievementStateTriggerValue)
            {
                SocialPlatformUtils.Instance.UnlockAchievement (achievementId);
            }
        }
    }
}
}
