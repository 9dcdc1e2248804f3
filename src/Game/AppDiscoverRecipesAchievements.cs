/*
 * Unlocks recipe-discovery achievements on the social platform each time a DiscoveryEvent fires.
 * Awake attaches this component to the shared event and OnDestroy detaches it. Every event,
 * whatever it carries, recounts the unique discovered crafts and unlocks each achievement whose
 * threshold key that count meets.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Social;
using System.Collections.Generic;
using Belsavel.Events;

namespace Belsavel.Game
{
public class AppDiscoverRecipesAchievements : MonoBehaviour, IEventListener
{
    public void AttachToEvents()
    {
        EventManager.AttachListenerToEvent(DiscoveryEvent.GetSharedEvent(), this);
    }

    public void OnEventReceived(IEvent eventReceived)
    {
        AchievementUnlock();
    }

    public void DetachFromEvents()
    {
        EventManager.DetachListenerForEvent(DiscoveryEvent.GetSharedEvent(), this);
    }

    void AchievementUnlock()
    {
        // The configured offset is added to the count, so 3 discoveries with an offset of 2 meet a
        // threshold of 5.
        var uniqueDiscoveredCraftsCount = DiscoveryManager.Instance.UniqueDiscoveredCraftsCount + AppConstants.Instance.AchievementDiscoverReciptCountOffset;

        Dictionary<int, string> discoverRecipesUnlockRules = AppPlatformAchievements.Instance.DiscoverRecipesAchievementIds;
        foreach (var rule in discoverRecipesUnlockRules)
        {
            var achievementId = rule.Value;
            var achievementStateTriggerValue = rule.Key;

            if (uniqueDiscoveredCraftsCount >= achievementStateTriggerValue)
            {
                SocialPlatformUtils.Instance.UnlockAchievement (achievementId);
            }
        }
    }

    void Awake()
    {
        AttachToEvents();
    }

    void OnDestroy()
    {
        DetachFromEvents();
    }
}
}
