/*
 * Turns two global game events into popups for as long as this object exists. A harvest of a
 * discovery craft presents the recipe-learned dialog, and each mastery level gained presents the
 * mastered dialog for the item. The handlers are attached to static events in Awake and removed in
 * OnDestroy, so a destroyed presenter never gets called.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.Game.Crafting;
using Belsavel.Crafting;
using Belsavel.Game.Mastery;
using Belsavel.UI;

namespace Belsavel.Game.Crafting {
	public class CookingEventPresenter : MonoBehaviour {
		void Awake() {
			HarvestCraftModel.CellHarvested += HandleCellHarvested;
			ItemMasteryManager.ItemMasteryLevelGained += HandleItemMasteryLevelGained;
		}
			
		void OnDestroy() {
			HarvestCraftModel.CellHarvested -= HandleCellHarvested;
			ItemMasteryManager.ItemMasteryLevelGained -= HandleItemMasteryLevelGained;
		}
			
		void HandleCellHarvested(ulong cellId, int craftId, int productItemId) {
			// Only crafts the discovery manager marks as discoveries produce a popup; other
			// harvests are ignored.
			if (Singleton<DiscoveryManager>.Instance.IsDiscoveryCraft(craftId) == true) {
				CookingRecipeLearnedViewController viewController = new CookingRecipeLearnedViewController(craftId);
				CookingRecipeLearnedViewController.Present(viewController, ViewPresentation.Immediate);
			}
		}
		
		void HandleItemMasteryLevelGained(int itemId, ItemMasteryInfo masteryInfo, System.Collections.Generic.List<Belsavel.Rewards.IReward> rewardsApplied) {
			// Only the item id is passed on; the mastered dialog loads its own mastery data from
			// that id.
			CookingMasteredViewController viewController = new CookingMasteredViewController(itemId);
			CookingMasteredViewController.Present(viewController, ViewPresentation.Immediate);
		}
	}
}
