/*
 * Unlocks expansion achievements on the social platform whenever an ExpandBlockEvent fires. Awake
 * attaches to the shared event and OnDestroy detaches. Each event recounts the user's expansions
 * on the shared board and unlocks every achievement whose threshold key the adjusted count
 * reaches.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Social;
using System.Collections.Generic;
using Belsavel.Events;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
public class AppExpansionAchievements : MonoBehaviour, IEventListener
{
    public void AttachToEvents()
    {
        EventManager.AttachListenerToEvent(ExpandBlockEvent.GetSharedEvent(), this);
    }

    public void OnEventReceived(IEvent eventReceived)
    {
        AchievementUnlock();
    }

    public void DetachFromEvents()
    {
        EventManager.DetachListenerForEvent(ExpandBlockEvent.GetSharedEvent(), this);
    }

    void AchievementUnlock()
    {
        // Here the offset is subtracted: 7 expansions with an offset of 2 give 5, which meets
        // thresholds 1 through 5.
        var expansionCount = SharedBoard.Instance.UserExpansions.data.Count - AppConstants.Instance.AchievementExpansionCountOffset;

        Dictionary<int, string> expansionRules = AppPlatformAchievements.Instance.ExpansionAchievementIds;
        foreach (var rule in expansionRules)
        {
            var achievementId = rule.Value;
            var achievementStateTriggerValue = rule.Key;

            if (expansionCount >= achievementStateTriggerValue)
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
