/*
 * Fills the mastery info dialog for one item: the header name, the thumbnail, the level icon, a
 * progress bar with its count, and a row for each reward tier. Rows up to the current level are
 * marked as reached, and every row gets its reward description, image and amount from the data
 * arrays at the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
namespace Belsavel.Game {
	using Belsavel.Core;
	using Belsavel.UI;
	
	public class CraftMasteryInfoView : MonoBehaviour, IConfigurable<ICraftMasteryViewData> {
		
		private const string _normalBgImage   = "mastery_cell_backgr.png";
		private const string _selectedBgImage = "mastery_cell_backgr_selected.png";
		
		[SerializeField] private FontController _dialogHeaderText;
		
		[SerializeField] private Image _craftItemImage;
		
		[SerializeField] private Image _masteryLevelIcon;
		[SerializeField] private Slider _masteryProgressSlider;
		[SerializeField] private FontController _masteryProgressLabel;

		[SerializeField] private List<Image> _rewardItemImages;
		[SerializeField] private List<GameObject> _rewardCheckImages;
		[SerializeField] private List<FontController> _rewardNameLabels;
		[SerializeField] private List<FontController> _rewardAmountLabels;
		[SerializeField] private List<GameObject> _rowMasteredBg;
		
		
		public void Configure(ICraftMasteryViewData data) {
			_dialogHeaderText.text = data.ItemName;
			_craftItemImage.AsyncLoadSprite(data.ItemThumbnail);
			
			_masteryLevelIcon.AsyncLoadSprite(data.MasteryCurrentLevelIcon);	
			// The cast makes this a float division: 30 of 120 gives 0.25, while integer division
			// would give 0. A threshold of 0 does not throw here but yields Infinity or NaN.
			_masteryProgressSlider.value = (float) data.MasteryCurrentProgress / data.MasteryNextThreshold;
			_masteryProgressLabel.text = string.Format("{0}/{1}", data.MasteryCurrentProgress, data.MasteryNextThreshold);
			
			// The number of check images sets the row count; every other row list and each reward
			// array in the data must have at least that many entries.
			for(int i=0; i < _rewardCheckImages.Count; i++) {
				// Rows 0 to level minus 1 are marked as reached: level 2 marks rows 0 and 1 and
				// clears the rest, and level 0 marks none.
				if (i <= data.MasteryCurrentLevel - 1) {
					_rewardCheckImages[i].SetActive(true);
					_rowMasteredBg[i].SetActive(true);
				} else {
					_rewardCheckImages[i].SetActive(false);
					_rowMasteredBg[i].SetActive(false);
				}	
				_rewardNameLabels[i].text = data.MasteryRewardDescriptions[i];
				_rewardItemImages[i].AsyncLoadSprite(data.MasteryRewardImages[i]);
				_rewardAmountLabels[i].text = data.MasteryRewardAmounts[i];
			}	
		}
	}
}
