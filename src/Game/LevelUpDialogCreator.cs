/*
 * Listens for user level changes while this component exists and queues the level-up dialog in the
 * background, but only for levels at or above the configured minimum.
 */
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class LevelUpDialogCreator : MonoBehaviour
	{
		void Awake()
		{
			UserLevelManager.OnUserLevelChanged += PopLevelUpDialog;
		}
		
		void OnDestroy()
		{
			UserLevelManager.OnUserLevelChanged -= PopLevelUpDialog;
		}
	
		private void PopLevelUpDialog(int level)
		{
			if( level < AppConstants.Instance.LevelUpDialogMinLevel ) {
				return; 
			}
			
			LevelUpViewController.Present(new LevelUpViewController(), ViewPresentation.Background);
		}
	}
}
