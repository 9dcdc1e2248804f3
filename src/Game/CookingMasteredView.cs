/*
 * Fills the mastery-reached dialog for one crafted item. The current mastery level picks a bronze,
 * silver or gold prefix for the item name, and it also picks the reward image and reward amount.
 * The item thumbnail and the level icon load asynchronously from the data source.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
	public class CookingMasteredView : MonoBehaviour, IConfigurable<ICraftMasteryViewData> {
		[SerializeField] private Image _craftItemImage;
		[SerializeField] private Image _masteryLevelIcon;
		
		[SerializeField] private FontController _craftItemName;

	    [SerializeField] private Image _rewardImage;
		[SerializeField] private FontController _rewardAmount;
		
		/// <summary>
		/// Static, so every instance shares one prefix table; the first Configure call fills it.
		/// </summary>
		private static string[] _masteryRewardItemPrefixNames;
				
		public void Configure(ICraftMasteryViewData data) {
			if (_masteryRewardItemPrefixNames == null) {
				_masteryRewardItemPrefixNames = new string[] { AppSharedStrings.MasteryRewardItemBronzePrefix,
					AppSharedStrings.MasteryRewardItemSilverPrefix,
					AppSharedStrings.MasteryRewardItemGoldPrefix
				};
			}
			
			// Mastery levels start at 1, so level 2 reads index 1 of the prefix, reward image and
			// reward amount arrays; the prefix table holds entries only for levels 1 to 3.
			int levelIndex = data.MasteryCurrentLevel - 1;
			_craftItemName.text = string.Format("{0} {1}", _masteryRewardItemPrefixNames[levelIndex], data.ItemName);
			
			_craftItemImage.AsyncLoadSprite(data.ItemThumbnail);
			_masteryLevelIcon.AsyncLoadSprite(data.MasteryCurrentLevelIcon);
			
			_rewardImage.AsyncLoadSprite(data.MasteryRewardImages[levelIndex]);
			_rewardAmount.text = data.MasteryRewardAmounts[levelIndex];
		}	
	}
}
