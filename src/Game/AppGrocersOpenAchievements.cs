/*
 * Unlocks grocer-open achievements based on how many grocer cells on the board are ready. Two
 * triggers run the same check: an UpdateHaveItemEvent for an item that the item list marks as a
 * grocer item, and the board manager's initial-cells-added callback. Both are attached in Awake
 * and detached in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using Belsavel.Core;
using Belsavel.Social;
using System.Collections.Generic;
using Belsavel.Events;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
public class AppGrocersOpenAchievements : MonoBehaviour, IEventListener
{
    /// <summary>
    /// Counts grocer cells whose base cell reports IsReady, so grocers that are placed but not
    /// ready add nothing, and a board with no grocers gives 0.
    /// </summary>
    int NumberOfAvailableShops
    { 
        get 
        {
            int numberOfAvailableShops = 0;
            foreach (var grocer in AppBoard.Instance.GetGrocerCells())
            {
                if (grocer.BaseCell.IsReady())
                {
                    numberOfAvailableShops++;
                }
            }   
            return numberOfAvailableShops;
        }
    }

    public void AttachToEvents()
    {
        EventManager.AttachListenerToEvent(UpdateHaveItemEvent.GetSharedEvent(), this);
        // Hooking the initial board load lets the achievements be checked once the starting cells
        // exist, not only after an item changes.
        BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;
    }

    public void OnEventReceived(IEvent eventReceived)
    {
        UpdateHaveItemEvent updateHaveItemEvent = eventReceived as UpdateHaveItemEvent;
        // Item ids missing from the item list are ignored, and so are items that are not grocer
        // items.
        if (Singleton<AppItemList>.Instance.ContainsKey(updateHaveItemEvent.ItemId))
        {
            AppItemMessage message = Singleton<AppItemList>.Instance[updateHaveItemEvent.ItemId];
            if (message.IsGrocerItem)
            {
                AchievementUnlock();
            }
        }
    }

    public void DetachFromEvents()
    {
        EventManager.DetachListenerForEvent(UpdateHaveItemEvent.GetSharedEvent(), this);
        BoardManager.OnInitialCellsAddedToBoard -= HandleOnInitialCellsAddedToBoard;
    }

    void HandleOnInitialCellsAddedToBoard(IEnumerable<Cell> cells)
    {
        AchievementUnlock();
    }

    void AchievementUnlock()
    {
        var numbersOfActiveGrocers = NumberOfAvailableShops;

		Dictionary<int, string> grocerOpenRules = AppPlatformAchievements.Instance.GrocerOpenAchievementIds;
		foreach (var rule in grocerOpenRules)
        {
			var achievementId = rule.Value;
			var achievementStateTriggerValue = rule.Key;

			if (numbersOfActiveGrocers >= achievementStateTriggerValue)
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
